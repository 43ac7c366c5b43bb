// Stand-in for the vision platform that loads the tools (Garretor.VisionCore, Garretor.VisionandPlc):
// plain, only the members the LineAgCheck module and the example call. The real host runs flows of tools,
// shows their windows and saves their results; here flows are in-memory and messages go to the console.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Controls;
using Garretor.VisionandPlc;
using Newtonsoft.Json.Linq;

namespace Garretor.VisionCore
{
    public enum Language { Chinese, English, Japanese }

    public enum DataType { HImage, HRegion, HObject, Boolean, Int, String }

    public static class Machine
    {
        public static Language language = Language.Chinese;

        public static string TranslationStr(string text) => text;
    }

    [Serializable]
    public class ModuleParam
    {
        public string ModuleName;
        public int ProjectID;
        public string tooltype;
    }

    /// <summary>A tool of a flow.</summary>
    [Serializable]
    public abstract class ToolBase
    {
        public ModuleParam ModuleParam = new ModuleParam();
        public bool RunStatic;
        public bool Operatoolrun;
        public double Scalepix = 1;
        public string Imgid;
        public string Operatname;
        [NonSerialized]
        private List<KeyValuePair<string, object>> outputParams;
        private static ImageWindowControl imageWindowControl;

        /// <summary>The outputs of the last run, in the order they were added.</summary>
        public List<KeyValuePair<string, object>> OutputParams => outputParams ?? (outputParams = new List<KeyValuePair<string, object>>());

        public abstract bool ExeModule();

        public virtual bool Clearmemory() => true;

        public void AddOutPutParam(string name, string type, object value) => OutputParams.Add(new KeyValuePair<string, object>(name, value));

        public void DelectOutput() => OutputParams.Clear();

        /// <summary>The flow selected in the flow tree.</summary>
        public Cthread GetJoeName() => Cthread.FindJobByName(UI_Tool.M_instance.jobView.SelectedNode.Text);

        public ImageWindowControl GetImageWindowControl() => imageWindowControl ?? (imageWindowControl = new ImageWindowControl());
    }

    /// <summary>The host's image window.</summary>
    public class ImageWindowControl
    {
        public HWindow_Final hwc_imageWindow = new HWindow_Final();
    }

    /// <summary>A flow: its outputs by link ("Tool.output") and its tools' results.</summary>
    public class Cthread
    {
        private static readonly Dictionary<string, Cthread> jobs = new Dictionary<string, Cthread>();
        public string jobName;
        public Dictionary<string, List<CommonResult>> ResultsDic = new Dictionary<string, List<CommonResult>>();
        public Dictionary<string, object> Outputs = new Dictionary<string, object>();

        public Cthread(string name)
        {
            jobName = name;
            jobs[name] = this;
        }

        public static Cthread FindJobByName(string name) => jobs.TryGetValue(name, out var job) ? job : null;

        public object GeOutPutParamByName(string link, DataType type) => Outputs.TryGetValue(link, out var value) ? value : null;

        /// <summary>The link of the flow's first image output.</summary>
        public string GetoneImage() => Outputs.FirstOrDefault(o => o.Value is HalconDotNet.HImage).Key;
    }

    public class UI_Tool
    {
        public static UI_Tool M_instance = new UI_Tool();
        public TreeView jobView = new TreeView();
    }

    public class UI_Out
    {
        public static UI_Out M_instance = new UI_Out();

        public void Output(string text, Color color) => Console.WriteLine(text);

        public void OutputMsg(string text, Color color) => Console.WriteLine(text);
    }

    public static class Log
    {
        public static void SaveError(Exception ex) => Console.WriteLine("Error: " + ex.Message);

        public static void SaveLog(string title, string message, string detail) => Console.WriteLine(title + ": " + message);
    }

    /// <summary>A settings file beside the program; a missing key reads as -1.</summary>
    public class MoudelJson
    {
        private readonly JObject json;

        public MoudelJson(string fileName) => json = JObject.Parse(File.ReadAllText(Path.Combine(Configuration.Systempath, fileName)));

        private JToken Get(string section, string key) => json[section]?[key] ?? new JValue(-1);

        public string GetText(string section, string key) => Get(section, key).ToString();

        public double GetDouble(string section, string key) => (double)Get(section, key);

        public int GetInt(string section, string key) => (int)Get(section, key);
    }

    /// <summary>A position: Point.X row, Point.Y column, U angle in radians.</summary>
    [Serializable]
    public class XYU
    {
        public PointF Point;
        public double U;
    }

    public class CommonResult
    {
        public string str;
        public bool ResuleCheck;
        public double Q_COL, Q_ROW, Distance, Q_Width, Q_Height;
        public int ProjectId;
        public string Tooltype;
    }
}

namespace Garretor.VisionandPlc
{
    public class Project
    {
        public static Project Instance = new Project();
        /// <summary>Called with the project ID and the two NG image paths joined by '^'.</summary>
        public static Action<int, string> AgLine;
        public Configuration configuration = new Configuration();
    }

    public class Configuration
    {
        public static string Systempath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        public string ProgramTitle0;
    }
}
