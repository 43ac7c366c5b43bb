/*
 * Runs the LineAgCheck tool once from the command line, without the vision platform. Main parses
 * the image path, three boxes, an optional position and an optional solution file. CreateFlow puts
 * the image into a new flow and selects a node for it in the job tree, and PutPosition adds the
 * position. The tool is then loaded with BinaryFormatter or created new, given its boxes and
 * executed, inside the settings form when --show is given. The verdict, the module's message from
 * the flow's results and every output value are printed, WaitForSave waits for the images, and the
 * tool is written back to the solution file. The exit code is 0 for OK, 1 for NG and 2 for bad
 * arguments or any exception.
 */
using Garretor.VisionCore;
using Garretor.VisionandPlc;
using HalconDotNet;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using ZenviNo;
namespace LineAgCheckHost
{
    /// <summary>
    /// 示例宿主：代替视觉平台，建流程、放入相机图像、运行拉线银胶工具并打印结果
    /// </summary>
    public static class Program
    {
        #region 常量
        /// <summary>
        /// Printed to standard error, with exit code 2, whenever the arguments are rejected.
        /// </summary>
        private const string Usage = "usage: LineAgCheckHost IMAGE [MAXBOX CFTOPBOX CFBOTTOMBOX] [--pos row,col,angle] [--solution FILE] [--show]\n"
            + "  each box: row1,col1,row2,col2 (boxes may be left out when FILE exists)";
        /// <summary>
        /// 定位结果的链接
        /// </summary>
        public const string PositionLink = "定位.坐标";
        #endregion
        /// <summary>
        /// 入口
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            try
            {
                // Positional arguments go into plain, and the values of --solution and --pos are
                // consumed with ++i so they never reach it. --show is only skipped here and is
                // looked up again later with args.Contains.
                var plain = new System.Collections.Generic.List<string>();
                string solution = null, pos = null;
                for (int i = 0; i < args.Length; i++)
                {
                    // A trailing --solution or --pos with no value falls through to plain.Add, so
                    // the StartsWith("--") test below rejects it.
                    if (args[i] == "--solution" && i + 1 < args.Length) solution = args[++i];
                    else if (args[i] == "--pos" && i + 1 < args.Length) pos = args[++i];
                    else if (args[i] != "--show") plain.Add(args[i]);
                }
                // A solution file that is named but does not exist yet makes the three boxes
                // required, and the tool is still saved to that file at the end.
                bool load = solution != null && File.Exists(solution);
                // Two forms are accepted: image plus three boxes, or the image alone when a
                // solution loads. With an empty list the first test is already true, so the
                // short-circuit keeps plain[0] from being read.
                if ((plain.Count != 4 && !(load && plain.Count == 1)) || !File.Exists(plain[0]) || plain.Any(a => a.StartsWith("--")))
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
                // Empty when only the image was given. A box that does not parse throws
                // FormatException, which the catch turns into exit code 2.
                double[][] boxes = plain.Skip(1).Select(Numbers).ToArray();
                double[] position = pos == null ? null : Numbers(pos);
                // A box needs exactly four numbers, e.g. "10,20,110,220", and --pos exactly three,
                // e.g. "512.5,300,0.1".
                if (boxes.Any(b => b.Length != 4) || (position != null && position.Length != 3))
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }

                Cthread flow = CreateFlow("流程0", new HImage(plain[0]));
                if (position != null) PutPosition(flow, position[0], position[1], position[2]);
                // A loaded tool keeps its saved boxes unless three boxes are also given on the
                // command line.
                LineAgCheck tool = load ? Load(solution) : new LineAgCheck();
                // The name is forced so that the ResultsDic lookup below finds this module's
                // entry.
                tool.ModuleParam.ModuleName = "拉线银胶";
                if (boxes.Length == 3) SetBoxes(tool, boxes[0], boxes[1], boxes[2]);
                // Points the tool's link at the same key that PutPosition wrote into the flow's
                // outputs.
                if (position != null) tool.Linkstring1 = PositionLink;
                string agLine = null;
                // Replaces the platform's hand-off of NG image paths with a closure that stores
                // the paths string in agLine, so WaitForSave can see when it arrives.
                Project.AgLine = (id, paths) => agLine = paths;
                // WaitForSave counts only JPEG files written from one second before this moment,
                // so images from earlier runs are ignored.
                DateTime start = DateTime.Now;

                bool ok;
                // The form is shown before the tool runs, so its Load handler reads the tool
                // first. Application.Run then blocks until the form is closed, and only after that
                // are results printed.
                if (args.Contains("--show"))
                {
                    UI_LineAGcheck form = UI_LineAGcheck.Instance;
                    form.lineAgCheck = tool;
                    form.Show();
                    ok = tool.ExeModule();
                    Application.Run(form);
                }
                else
                {
                    ok = tool.ExeModule();
                }

                // A missing entry gives null, so an NG verdict without a result message prints
                // "module error".
                CommonResult result = flow.ResultsDic.TryGetValue(tool.ModuleParam.ModuleName, out var list) ? list.FirstOrDefault() : null;
                Console.WriteLine(ok ? "OK" : "NG: " + (result?.str ?? "module error"));
                foreach (var output in tool.OutputParams)
                {
                    Console.WriteLine("  " + output.Key + " = " + Describe(output.Value));
                }
                // agLine is passed as a function so that each poll reads the value the callback
                // may have set in the meantime.
                WaitForSave(tool, ok, start, () => agLine);
                // Runs whether the tool was loaded or created new, and overwrites the file.
                if (solution != null) Save(tool, solution);
                return ok ? 0 : 1;
            }
            catch (Exception ex)
            {
                // Catches bad numbers, unreadable images, a failed deserialisation or cast, and
                // module exceptions alike; only the message is printed.
                Console.Error.WriteLine(ex.Message);
                return 2;
            }
        }
        #region 宿主部分
        /// <summary>
        /// 建流程并在流程树中选中，放入相机图像
        /// </summary>
        public static Cthread CreateFlow(string name, HImage image)
        {
            // The image is stored under the key "Camer.图像" in the flow's outputs.
            var flow = new Cthread(name);
            flow.Outputs["Camer.图像"] = image;
            // Adds a node named after the flow to the shared job tree of UI_Tool.M_instance and
            // makes it the selected node.
            TreeView jobView = UI_Tool.M_instance.jobView;
            jobView.SelectedNode = jobView.Nodes.Add(name);
            return flow;
        }
        /// <summary>
        /// 把定位结果放入流程
        /// </summary>
        public static void PutPosition(Cthread flow, double row, double col, double angle)
        {
            // Row goes into Point.X and column into Point.Y, both narrowed to float. For example,
            // 512.25, 300 and 0.1 give Point (512.25, 300) with U 0.1.
            flow.Outputs[PositionLink] = new XYU { Point = new PointF((float)row, (float)col), U = angle };
        }
        /// <summary>
        /// 设置三个框（最大框、CF上台阶、CF下台阶；各为 row1,col1,row2,col2），如已保存的方案
        /// </summary>
        public static void SetBoxes(LineAgCheck tool, double[] max, double[] top, double[] bottom)
        {
            // Each value is written to both the plain field and its R-prefixed twin. Suffix 0
            // holds the maximum box, 3 the CF top step and 4 the CF bottom step, each as row1,
            // col1, row2, col2.
            tool.rowBegin0 = tool.RrowBegin0 = max[0];
            tool.colBegion0 = tool.RcolBegion0 = max[1];
            tool.rowEnd0 = tool.RrowEnd0 = max[2];
            tool.colEnd0 = tool.RcolEnd0 = max[3];
            tool.rowBegin3 = tool.RrowBegin3 = top[0];
            tool.colBegion3 = tool.RcolBegion3 = top[1];
            tool.rowEnd3 = tool.RrowEnd3 = top[2];
            tool.colEnd3 = tool.RcolEnd3 = top[3];
            tool.rowBegin4 = tool.RrowBegin4 = bottom[0];
            tool.colBegion4 = tool.RcolBegion4 = bottom[1];
            tool.rowEnd4 = tool.RrowEnd4 = bottom[2];
            tool.colEnd4 = tool.RcolEnd4 = bottom[3];
        }
        /// <summary>
        /// 读取方案（平台以 BinaryFormatter 保存工具）
        /// </summary>
        public static LineAgCheck Load(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                // A file holding some other type fails the cast with InvalidCastException, which
                // Main reports with exit code 2.
                return (LineAgCheck)new BinaryFormatter().Deserialize(stream);
            }
        }
        /// <summary>
        /// 保存方案
        /// </summary>
        public static void Save(LineAgCheck tool, string file)
        {
            using (var stream = File.Create(file))
            {
                new BinaryFormatter().Serialize(stream, tool);
            }
        }
        #endregion
        #region 辅助
        /// <summary>
        /// Splits on commas and parses with the invariant culture, so "10,20.5,110,220" gives {10,
        /// 20.5, 110, 220} on any locale; a decimal comma cannot be used.
        /// </summary>
        private static double[] Numbers(string text) =>
            text.Split(',').Select(s => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();

        /// <summary>
        /// 输出值的文字：区域以面积表示
        /// </summary>
        private static string Describe(object value)
        {
            // Non-region values go through Convert.ToString, which turns null into an empty
            // string.
            if (!(value is HRegion region)) return Convert.ToString(value);
            // An uninitialized region is reported instead of read, because reading its area would
            // raise an error.
            if (!region.IsInitialized()) return "region (disposed by the module)";
            HTuple area = region.Area;
            // The areas of all objects are summed: two regions of 120 and 30 pixels print "region,
            // area 150".
            return "region, area " + Enumerable.Range(0, area.Length).Sum(i => area[i]);
        }

        /// <summary>
        /// 等待后台存图（至多 10 秒）并打印图片去向
        /// </summary>
        private static void WaitForSave(LineAgCheck tool, bool ok, DateTime start, Func<string> agLine)
        {
            // Polls every 100 ms for at most 10 seconds. On timeout it falls through and prints
            // whatever the last poll found.
            var clock = Stopwatch.StartNew();
            string[] written = new string[0];
            while (clock.ElapsedMilliseconds < 10000)
            {
                Thread.Sleep(100);
                // On NG, waiting ends as soon as the Project.AgLine callback has delivered paths.
                if (!ok && agLine() != null) break;
                if (ok && Directory.Exists(tool.imageSavePath))
                {
                    // On OK, the save folder is searched recursively for non-empty JPEG files
                    // written since one second before the run started; waiting ends once two are
                    // found.
                    written = Directory.GetFiles(tool.imageSavePath, "*.jpg", SearchOption.AllDirectories)
                        .Where(f => File.GetLastWriteTime(f) >= start.AddSeconds(-1) && new FileInfo(f).Length > 0).ToArray();
                    if (written.Length >= 2) break;
                }
            }
            // The NG path list is joined with "^"; spaces are added around each "^" for reading.
            if (!ok)
                Console.WriteLine(agLine() == null ? "no NG image paths were handed on" : "NG images (Project.AgLine): " + agLine().Replace("^", " ^ "));
            else
                foreach (string file in written) Console.WriteLine("saved " + Path.GetFullPath(file));
        }
        #endregion
    }
}
