using System;
using System.Drawing;
using System.IO;
using Garretor.VisionCore;
using HalconDotNet;
using LineAgCheckHost;
using Xunit;
using ZenviNo;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LineAgCheck.Tests
{
    /// <summary>Runs the tool as the platform joins it: a selected flow holding the camera image, the boxes of a saved tool.</summary>
    public class LineAgCheckTests
    {
        internal static readonly double[] MaxBox = { 150, 120, 320, 520 }, TopBox = { 190, 80, 230, 560 }, BottomBox = { 230, 80, 280, 560 };
        private static int flows;

        /// <summary>640×480, background 200; glue 20 at rows top..bottom, columns 100..540, then whatever draw adds in glue gray.</summary>
        internal static HImage Image(int top = 200, int bottom = 260, Action<Graphics, Brush> draw = null)
        {
            string file = Path.Combine(Path.GetTempPath(), "lineag-" + Guid.NewGuid() + ".png");
            using (var bmp = new Bitmap(640, 480))
            using (var g = Graphics.FromImage(bmp))
            using (var glue = new SolidBrush(Color.FromArgb(20, 20, 20)))
            {
                g.Clear(Color.FromArgb(200, 200, 200));
                if (bottom >= top) g.FillRectangle(glue, 100, top, 441, bottom - top + 1);
                draw?.Invoke(g, glue);
                bmp.Save(file);
            }
            var image = new HImage(file);
            File.Delete(file);
            return image;
        }

        internal static ZenviNo.LineAgCheck NewTool(HImage image, out Cthread flow)
        {
            flow = Program.CreateFlow("流程" + flows++, image);
            var tool = new ZenviNo.LineAgCheck();
            tool.ModuleParam.ModuleName = "拉线银胶";
            tool.imageSavePath = Path.Combine(Path.GetTempPath(), "lineag-images");
            Program.SetBoxes(tool, MaxBox, TopBox, BottomBox);
            return tool;
        }

        internal static string Result(Cthread flow) => flow.ResultsDic["拉线银胶"][0].str;

        [Fact]
        public void CleanGlueLineIsOk()
        {
            var tool = NewTool(Image(), out var flow);
            Assert.True(tool.ExeModule());
            Assert.Equal("OK", Result(flow));
        }

        [Fact]
        public void NoGlueIsNg()
        {
            var tool = NewTool(Image(bottom: 0), out var flow);
            Assert.False(tool.ExeModule());
            Assert.Equal("No glue", Result(flow));
        }
    }
}
