// Stand-in for the platform's control library (Controls): plain Windows Forms controls with the
// members the LineAgCheck module calls, and HWindow_Final, the HALCON image window, as a control that
// shows an image, draws regions over it and lets the user drag a rectangle.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using Garretor.VisionCore;
using HalconDotNet;

namespace Controls
{
    public class CTextBox : TextBox
    {
        public string TextStr { get => Text; set => Text = value; }
    }

    public class CNumericUpDown : NumericUpDown
    {
        public CNumericUpDown()
        {
            Minimum = -1000000;
            Maximum = 1000000;
            DecimalPlaces = 2;
        }

        public new double Value { get => (double)base.Value; set => base.Value = (decimal)value; }
    }

    public class CCheckBox : CheckBox { }

    public class CComboBox : ComboBox { }

    /// <summary>Shows the link ("Tool.output") an input of the tool reads.</summary>
    public class LinkControls : TextBox
    {
        public DataType DataType { get; set; }
    }

    public class HWindow_Final : Control
    {
        /// <summary>The image with the regions drawn over it.</summary>
        private Bitmap view;

        public HWindow_Final()
        {
            BackColor = Color.Black;
        }

        private float Zoom => view == null ? 1 : Math.Min((float)Width / view.Width, (float)Height / view.Height);

        public void HobjectToHimage(HImage image)
        {
            view?.Dispose();
            view = image.ToBitmap();
            Invalidate();
        }

        public void DispObj(HRegion region, string color)
        {
            if (view == null) return;
            region.GetRegionPoints(out HTuple rows, out HTuple cols);
            var colour = Color.FromName(color);
            for (int i = 0; i < rows.Length; i++)
                if (rows[i] >= 0 && cols[i] >= 0 && rows[i] < view.Height && cols[i] < view.Width)
                    view.SetPixel((int)cols[i], (int)rows[i], colour);
            Invalidate();
        }

        /// <summary>Waits for the user to drag a rectangle on the image; returns the region united with it.</summary>
        public HRegion SetROI(HRegion region)
        {
            Point? start = null, end = null;
            MouseEventHandler down = (s, e) => start = new Point((int)(e.X / Zoom), (int)(e.Y / Zoom));
            MouseEventHandler up = (s, e) => { if (start != null) end = new Point((int)(e.X / Zoom), (int)(e.Y / Zoom)); };
            MouseDown += down;
            MouseUp += up;
            try
            {
                while (end == null && Visible && !IsDisposed)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }
            finally
            {
                MouseDown -= down;
                MouseUp -= up;
            }
            if (start == null || end == null) return region;
            var rect = new HRegion();
            rect.GenRectangle1(Math.Min(start.Value.Y, end.Value.Y), Math.Min(start.Value.X, end.Value.X),
                Math.Max(start.Value.Y, end.Value.Y), Math.Max(start.Value.X, end.Value.X));
            DispObj(rect, "green");
            return region.IsInitialized() ? region.Union2(rect) : rect;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (view == null) return;
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.DrawImage(view, 0, 0, view.Width * Zoom, view.Height * Zoom);
        }
    }
}
