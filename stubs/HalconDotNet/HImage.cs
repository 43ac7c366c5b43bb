// Stand-in for HALCON's HImage: byte images of 1 or 3 channels with a domain,
// read and written through System.Drawing. Only the members the LineAgCheck module calls,
// and ToBitmap, which the display stand-in (Controls.HWindow_Final) reads the pixels through.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace HalconDotNet
{
    [Serializable]
    internal sealed class Img
    {
        internal readonly int W, H;
        internal readonly byte[][] Ch;
        internal readonly Rgn Domain;

        internal Img(int w, int h, byte[][] channels, Rgn domain)
        {
            W = w; H = h; Ch = channels; Domain = domain ?? Rgn.Rect(0, 0, h - 1, w - 1);
        }
    }

    public class HImage : HObject
    {
        public HImage() { }

        public HImage(HObject obj) : base(obj) { }

        private HImage(Img img) : base(new object[] { img }) { }

        /// <summary>Reads a PNG, JPEG or BMP file; all-gray pixels give one channel, else three.</summary>
        public HImage(string fileName)
        {
            using (var bmp = new Bitmap(fileName))
            {
                int w = bmp.Width, h = bmp.Height;
                var ch = new[] { new byte[w * h], new byte[w * h], new byte[w * h] };
                var data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                var row = new byte[data.Stride];
                for (int r = 0; r < h; r++)
                {
                    System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + r * data.Stride, row, 0, data.Stride);
                    for (int c = 0; c < w; c++)
                    {
                        ch[0][r * w + c] = row[3 * c + 2];
                        ch[1][r * w + c] = row[3 * c + 1];
                        ch[2][r * w + c] = row[3 * c];
                    }
                }
                bmp.UnlockBits(data);
                bool gray = ch[0].SequenceEqual(ch[1]) && ch[0].SequenceEqual(ch[2]);
                items = new List<object> { new Img(w, h, gray ? new[] { ch[0] } : ch, null) };
            }
        }

        private Img I => (Img)Objs[0];

        public HImage Clone() => new HImage(this);

        public HTuple CountChannels() => I.Ch.Length;

        public HImage ReduceDomain(HRegion region)
        {
            var u = region.Union;
            return new HImage(new Img(I.W, I.H, I.Ch, I.Domain.Keep(u.Has)));
        }

        /// <summary>One region: the domain pixels of channel 1 with min ≤ gray ≤ max.</summary>
        public HRegion Threshold(HTuple minGray, HTuple maxGray)
        {
            var img = I;
            double min = minGray, max = maxGray;
            return new HRegion(new[] { img.Domain.Keep((r, c) =>
            {
                byte g = img.Ch[0][r * img.W + c];
                return g >= min && g <= max;
            }) });
        }

        /// <summary>A copy with the region painted: "fill" all its pixels, "margin" its border pixels.</summary>
        public HImage PaintRegion(HRegion region, HTuple grayval, string type)
        {
            var img = I;
            var u = region.Union;
            var paint = type == "margin"
                ? u.Keep((r, c) => !(u.Has(r - 1, c) && u.Has(r + 1, c) && u.Has(r, c - 1) && u.Has(r, c + 1)))
                : u;
            var ch = img.Ch.Select(x => (byte[])x.Clone()).ToArray();
            foreach (var (r, c) in paint.Points())
            {
                if (r < 0 || c < 0 || r >= img.H || c >= img.W) continue;
                for (int k = 0; k < ch.Length; k++)
                    ch[k][r * img.W + c] = (byte)Math.Max(0, Math.Min(255, grayval[grayval.Length > 1 ? k : 0]));
            }
            return new HImage(new Img(img.W, img.H, ch, img.Domain));
        }

        public HImage Compose3(HImage image2, HImage image3) =>
            new HImage(new Img(I.W, I.H, new[] { I.Ch[0], image2.I.Ch[0], image3.I.Ch[0] }, I.Domain));

        /// <summary>The image read through a map from each target pixel to its source pixel (outside: 0).</summary>
        internal HImage Map(Func<int, int, (int r, int c)> source)
        {
            var img = I;
            var ch = img.Ch.Select(x => new byte[x.Length]).ToArray();
            for (int r = 0; r < img.H; r++)
                for (int c = 0; c < img.W; c++)
                {
                    var (sr, sc) = source(r, c);
                    if (sr < 0 || sc < 0 || sr >= img.H || sc >= img.W) continue;
                    for (int k = 0; k < ch.Length; k++) ch[k][r * img.W + c] = img.Ch[k][sr * img.W + sc];
                }
            return new HImage(new Img(img.W, img.H, ch, null));
        }

        /// <summary>
        /// fillColor is ignored and every pixel is written, whether it is in the domain or not,
        /// whereas HALCON's write_image fills pixels outside the domain with that value. Any format
        /// other than "png" or "bmp", such as "tiff", is saved as JPEG in this stub.
        /// </summary>
        public void WriteImage(string format, HTuple fillColor, string fileName)
        {
            var kind = format == "png" ? ImageFormat.Png : format == "bmp" ? ImageFormat.Bmp : ImageFormat.Jpeg;
            using (var bmp = ToBitmap())
            using (var file = System.IO.File.Create(fileName)) bmp.Save(file, kind);
        }

        /// <summary>The pixels as a 24-bit bitmap (one channel shown as gray).</summary>
        public Bitmap ToBitmap()
        {
            var img = I;
            var bmp = new Bitmap(img.W, img.H, PixelFormat.Format24bppRgb);
            var data = bmp.LockBits(new Rectangle(0, 0, img.W, img.H), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            var row = new byte[data.Stride];
            for (int r = 0; r < img.H; r++)
            {
                for (int c = 0; c < img.W; c++)
                    for (int k = 0; k < 3; k++)
                        row[3 * c + 2 - k] = img.Ch[Math.Min(k, img.Ch.Length - 1)][r * img.W + c];
                System.Runtime.InteropServices.Marshal.Copy(row, 0, data.Scan0 + r * data.Stride, data.Stride);
            }
            bmp.UnlockBits(data);
            return bmp;
        }
    }
}
