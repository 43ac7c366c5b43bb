/*
 * Tests for the LineAgCheck tool, driven the way the platform drives it. Each test paints a
 * 640×480 gray image with a dark glue band through System.Drawing and loads it as an HImage into a
 * new flow made by Program.CreateFlow. It gives the tool fixed boxes through Program.SetBoxes.
 * Most tests then run ExeModule and read the verdict string from the flow's results. Some tests
 * also open the settings form, link a positioning result, save and reload the tool, or watch image
 * files on disk. The form instance, the flow registry and Project's fields are static and shared,
 * so the assembly attribute runs tests one at a time, and the archive test resets the statics it
 * changes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Garretor.VisionandPlc;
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
        /// <summary>
        /// Boxes are {row1, col1, row2, col2} with both corners inclusive: MaxBox covers rows
        /// 150..320 and columns 120..520, which is 171×401 as the reload test checks. TopBox and
        /// BottomBox meet on row 230.
        /// </summary>
        private static readonly double[] MaxBox = { 150, 120, 320, 520 }, TopBox = { 190, 80, 230, 560 }, BottomBox = { 230, 80, 280, 560 };
        /// <summary>
        /// Glue is gray 20 on a background of 200, so the brushes can paint holes (Background) or
        /// extra glue (Glue) into an image.
        /// </summary>
        private static readonly Brush Glue = new SolidBrush(Color.FromArgb(20, 20, 20)), Background = new SolidBrush(Color.FromArgb(200, 200, 200));
        /// <summary>
        /// Numbers each new flow, because a Cthread registers itself by name and a repeated name
        /// would replace the earlier flow.
        /// </summary>
        private static int flows;

        /// <summary>640×480, background 200, glue 20 at rows top..bottom and columns left..right, then what draw adds.</summary>
        private static HImage Image(int top = 200, int bottom = 260, int left = 100, int right = 540, Action<Graphics> draw = null)
        {
            // The bitmap goes through a uniquely named temp PNG because HImage is built from a
            // file. The file is deleted once loaded.
            string file = Path.Combine(Path.GetTempPath(), "lineag-" + Guid.NewGuid() + ".png");
            using (var bmp = new Bitmap(640, 480))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(200, 200, 200));
                // Width and height get +1 so that right and bottom are inclusive: the defaults
                // give 441×61 pixels. With bottom below top, as in Image(bottom: 0), no glue is
                // painted at all.
                if (bottom >= top) g.FillRectangle(Glue, left, top, right - left + 1, bottom - top + 1);
                draw?.Invoke(g);
                bmp.Save(file);
            }
            var image = new HImage(file);
            File.Delete(file);
            return image;
        }

        private static ZenviNo.LineAgCheck NewTool(HImage image, out Cthread flow, double[] maxBox = null)
        {
            // The image sits in the flow's Outputs under "Camer.图像". Tests later swap that entry
            // to feed the same tool a new image.
            flow = Program.CreateFlow("流程" + flows++, image);
            var tool = new ZenviNo.LineAgCheck();
            tool.ModuleParam.ModuleName = "拉线银胶";
            // Archived images go under the temp folder, so runs don't write beside the program.
            tool.imageSavePath = Path.Combine(Path.GetTempPath(), "lineag-images");
            Program.SetBoxes(tool, maxBox ?? MaxBox, TopBox, BottomBox);
            return tool;
        }

        /// <summary>
        /// Reads the first result filed under the tool's ModuleName, which NewTool sets to "拉线银胶".
        /// </summary>
        private static string Result(Cthread flow) => flow.ResultsDic["拉线银胶"][0].str;

        /// <summary>
        /// Polls every 50 ms for up to 10 s, because the archive files and the AgLine call come
        /// after ExeModule returns.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 10000) Thread.Sleep(50);
            // Calls done once more, so a condition met just at the deadline still passes.
            Assert.True(done());
        }

        /// <summary>Opens the settings form for the tool, as the platform does, clicks the given buttons and closes it.</summary>
        private static UI_LineAGcheck OpenForm(ZenviNo.LineAgCheck tool, Action<UI_LineAGcheck> use)
        {
            // The form is one shared instance. Binding the tool before Show lets the form load
            // that tool's settings, and Close in finally runs even when an assertion fails.
            var form = UI_LineAGcheck.Instance;
            form.lineAgCheck = tool;
            form.Show();
            try { use(form); }
            finally { form.Close(); }
            return form;
        }

        [Fact]
        public void CleanGlueLineIsOk()
        {
            var tool = NewTool(Image(), out var flow);
            Assert.True(tool.ExeModule());
            Assert.Equal("OK", Result(flow));
        }

        [Fact]
        public void BoxesFollowThePositioningResult()
        {
            var tool = NewTool(Image(), out var flow);
            Program.PutPosition(flow, 230, 320, 0);
            tool.Linkstring1 = Program.PositionLink;
            // Clicking btn_DataUp with the position at (230, 320) sets the reference that later
            // positions are compared with.
            OpenForm(tool, form => form.btn_DataUp.PerformClick());
            Assert.True(tool.ExeModule());

            HImage shifted = Image(230, 290, 120, 560);
            flow.Outputs["Camer.图像"] = shifted;
            Program.PutPosition(flow, 260, 340, 0);
            Assert.True(tool.ExeModule());
            Assert.Equal("OK", Result(flow));

            // The same shifted image without a position link leaves the boxes where they were, and
            // the glue is then reported outside them.
            var unlinked = NewTool(shifted, out var flow2);
            Assert.False(unlinked.ExeModule());
            Assert.Contains("Outting of glue", Result(flow2));
        }

        [Fact]
        public void MaskHidesAGlueDefectOutsideTheDispensingArea()
        {
            // The extra block covers rows 140..200 and columns 300..320, so it starts above the
            // glue band and the top of MaxBox.
            var tool = NewTool(Image(draw: g => g.FillRectangle(Glue, 300, 140, 21, 61)), out var flow);
            Assert.False(tool.ExeModule());
            Assert.Contains("Outting of glue", Result(flow));

            // The mask over rows 130..199 and columns 290..330 covers the block's part above the
            // band, and the run then passes.
            tool.final_region.GenRectangle1(130, 290, 199, 330);
            Assert.True(tool.ExeModule());
            Assert.Equal("OK", Result(flow));
        }

        [Fact]
        public void SettingsFormShowsTheToolsSettings()
        {
            var tool = NewTool(Image(), out _);
            tool.Minthron = 10;
            tool.Maxthron = 60;
            tool.Sanbool = false;
            tool.Colidcheck = true;
            tool.cfmaxareaR = 120;
            tool.imageSavePath = "/data/images";
            tool.savetype = savetype.month;
            OpenForm(tool, form =>
            {
                Assert.Equal(10, form.cNumericUpDown1.Value);
                Assert.Equal(60, form.cNumericUpDown2.Value);
                Assert.False(form.checkBox1.Checked);
                Assert.True(form.cCheckBox2.Checked);
                Assert.Equal(120, form.cfmax.Value);
                Assert.Equal("/data/images", form.tbx_imageSavePath.TextStr);
                // The test expects savetype.month to show as the combo's second entry.
                Assert.Equal(1, form.cComboBox1.SelectedIndex);
            });
        }

        [Fact]
        public void ArchivesOkImagesHandsOnNgPathsAndRemovesOldFolders()
        {
            var tool = NewTool(Image(), out var flow);
            string root = Path.Combine(Path.GetTempPath(), "lineag-archive-" + Guid.NewGuid());
            string old = Path.Combine(root, "old");
            Directory.CreateDirectory(old);
            // The folder is dated one day past the tool's daynum, so the archive step should
            // delete it.
            Directory.SetLastWriteTime(old, DateTime.Now.AddDays(-tool.daynum - 1));
            tool.imageSavePath = root;
            tool.Operatname = "银胶AOI";
            tool.Imgid = "7";
            Project.Instance.configuration.ProgramTitle0 = "P1";
            // The test expects archives under root, then the long date, then ProgramTitle0, then
            // Operatname, each image named Imgid plus ".jpg".
            string dir = Path.Combine(root, DateTime.Now.ToLongDateString(), "P1", "银胶AOI");
            string agLine = null;
            Project.AgLine = (id, paths) => agLine = paths;
            try
            {
                Assert.True(tool.ExeModule());
                WaitFor(() => File.Exists(Path.Combine(dir, "Origin", "OK", "7.jpg")) && File.Exists(Path.Combine(dir, "Result", "OK", "7.jpg")));
                WaitFor(() => !Directory.Exists(old));

                // An image with no glue makes the run NG. AgLine then gets the Origin and Result
                // NG paths joined by '^', with backslash separators.
                flow.Outputs["Camer.图像"] = Image(bottom: 0);
                Assert.False(tool.ExeModule());
                WaitFor(() => agLine != null);
                Assert.Equal(Path.Combine(dir, "Origin", "NG") + "\\7.jpg^" + Path.Combine(dir, "Result", "NG") + "\\7.jpg", agLine);
            }
            finally
            {
                // Resets the statics so later tests don't archive under P1 or call this handler.
                Project.Instance.configuration.ProgramTitle0 = null;
                Project.AgLine = null;
            }
        }

        [Fact]
        public void SavedToolReloadsBoxesMaskAndSettings()
        {
            var tool = NewTool(Image(), out var flow);
            tool.final_region.GenRectangle1(10, 10, 20, 20);
            tool.CheckOk = true;
            string file = Path.GetTempFileName();
            Program.Save(tool, file);
            var loaded = Program.Load(file);
            File.Delete(file);

            // The reloaded regions match the boxes: BottomBox rows 230..280 and columns 80..560
            // give 51×481, and the 10..20 mask gives 11×11.
            Assert.Equal(171 * 401, loaded.region0.Area[0]);
            Assert.Equal(51 * 481, loaded.region4.Area[0]);
            Assert.Equal(11 * 11, loaded.final_region.Area[0]);
            Assert.Equal(1000, loaded.Minacear1);
            // CheckOk was true when saved but reads false after reload.
            Assert.False(loaded.CheckOk);
            Assert.True(loaded.ExeModule());
            Assert.Equal("OK", Result(flow));
        }

        [Fact]
        public void CheckOkReportsOkWithoutInspecting()
        {
            // With no glue at all, CheckOk still makes the run pass.
            var tool = NewTool(Image(bottom: 0), out var flow);
            tool.CheckOk = true;
            Assert.True(tool.ExeModule());
            Assert.Equal("OK", Result(flow));
        }

        /// <summary>
        /// Rows: the expected reason, the glue's top and bottom rows, and extra drawing. With glue
        /// on rows 200..230, the bottom box sees only its shared first row. The hole is a
        /// background disc at columns 300..340, rows 215..255.
        /// </summary>
        public static readonly TheoryData<string, int, int, Action<Graphics>> Defects = new TheoryData<string, int, int, Action<Graphics>>
        {
            { "No glue", 200, 0, null },
            { "/Hole", 190, 290, g => g.FillEllipse(Background, 300, 215, 41, 41) },
            { "/CF bottom no glue", 200, 230, null },
        };

        [Theory]
        [MemberData(nameof(Defects))]
        public void DefectIsNgWithItsReason(string reason, int top, int bottom, Action<Graphics> draw)
        {
            var tool = NewTool(Image(top, bottom, draw: draw), out var flow);
            // LoadFrom is called before the run, as in the other learning tests.
            tool.LoadFrom();
            Assert.False(tool.ExeModule());
            Assert.Contains(reason, Result(flow));
        }

        /// <summary>Glue in pieces: all but the largest piece are marked as defects (胶体缺陷).</summary>
        public static readonly TheoryData<string, Action<Graphics>, double> Breaks = new TheoryData<string, Action<Graphics>, double>
        {
            // a thin bridge at the CF bottom's top row joins two blocks; the max box cuts it: left block 181×61 in the box
            { "Breaking of glue", g => { g.FillRectangle(Background, 301, 200, 20, 61); g.FillRectangle(Glue, 300, 228, 22, 5); }, 181 * 61 },
            // a gap in the CF top step: left piece 200×31, right piece 220×31
            { "/CF top breaking of glue", g => g.FillRectangle(Background, 300, 200, 21, 31), 200 * 31 },
            // a blob left of the glue, in the middle rows of the CF bottom: 91×20
            { "/CF bottom breaking of glue", g => { g.FillRectangle(Background, 100, 200, 100, 61); g.FillRectangle(Glue, 90, 241, 91, 20); }, 91 * 20 },
        };

        [Theory]
        [MemberData(nameof(Breaks))]
        public void BrokenGlueMarksAllButTheLargestPiece(string reason, Action<Graphics> draw, double defect)
        {
            var tool = NewTool(Image(draw: draw), out var flow);
            tool.LoadFrom();
            Assert.False(tool.ExeModule());
            Assert.Contains(reason, Result(flow));
            // Exactly one defect output is expected, and its area must equal the smaller pieces'
            // total.
            var marked = Assert.Single(tool.OutputParams, p => p.Key == "胶体缺陷");
            Assert.Equal(defect, ((HRegion)marked.Value).Area[0]);
        }

        [Fact]
        public void EdgeLineOnTheCfBottomIsLeftOut()
        {
            // a dark line as wide as the CF bottom box at its top, then a bright gap, then the glue
            var tool = NewTool(Image(200, 278, draw: g => { g.FillRectangle(Background, 100, 231, 441, 48); g.FillRectangle(Glue, 80, 231, 481, 20); g.FillRectangle(Glue, 100, 259, 441, 20); }), out var flow);
            Assert.True(tool.ExeModule());
            Assert.Equal("OK", Result(flow));
        }

        [Fact]
        public void StepLengthsAreMeasuredOnTheLongestPieceOfEachSlice()
        {
            // notches split slices: from the top in the CF top step (rows 200-215), from the left in the CF bottom (rows 255-265)
            var tool = NewTool(Image(200, 300, draw: g => { g.FillRectangle(Background, 300, 200, 21, 16); g.FillRectangle(Background, 100, 255, 101, 11); }), out _);
            // The larger max and bottom boxes take in the taller glue, which runs to row 300.
            Program.SetBoxes(tool, new double[] { 150, 120, 360, 520 }, TopBox, new double[] { 230, 80, 340, 560 });
            Assert.True(tool.ExeModule());
            // The tool writes its measured lengths into the shared form's text boxes, so the test
            // reads them there without opening the form.
            var form = UI_LineAGcheck.Instance;
            Assert.Equal("329", form.cTextBox13.TextStr); // CF top: (4·219 + 4·440) / 8 rows
            Assert.Equal("58", form.cTextBox4.TextStr); // CF bottom: (25·33 + 75·67) / 100 columns, the lower piece where split

            // a CF top narrower than CheckLength: its slices stay on one row, the last one gives the column reference
            tool = NewTool(Image(231, 270, draw: g => g.FillRectangle(Glue, 320, 200, 81, 31)), out _);
            Assert.True(tool.ExeModule());
            Assert.Equal("177", form.cTextBox7.TextStr); // CF bottom's last slice (column 497) less the CF top's column 320
        }

        [Fact]
        public void LearntTotalAreaFlagsAThinnerBand()
        {
            var tool = NewTool(Image(), out var flow);
            // LoadFrom before the first run lets the clean 61-row band set the total-area
            // reference. The 41-row band that follows (rows 200..240) is then too small.
            tool.LoadFrom();
            Assert.True(tool.ExeModule());

            flow.Outputs["Camer.图像"] = Image(200, 240);
            Assert.False(tool.ExeModule());
            Assert.Contains("/Total area is below the minimum value", Result(flow));
        }

        [Fact]
        public void ReversedBoxIsABoxError()
        {
            // The first corner's row 320 is below the second's row 150. The run fails, files no
            // result and sets 模块运行状态 to false.
            var tool = NewTool(Image(), out var flow, new double[] { 320, 120, 150, 520 });
            Assert.False(tool.ExeModule());
            Assert.Empty(flow.ResultsDic["拉线银胶"]);
            Assert.Contains(tool.OutputParams, p => p.Key == "模块运行状态" && Equals(p.Value, false));
        }
    }
}
