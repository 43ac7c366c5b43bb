/*
 * Inspects a dispensed glue line in a camera image with HALCON region operations and reports pass
 * or fail. ExeModule drives each run. Getdata fetches the linked image and optional pose. The
 * taught R-prefixed rectangle corners are mapped by a rigid transform into working corners, and
 * region0, region3 and region4 are rebuilt and optionally masked by final_region. Each region is
 * thresholded and tested for missing, broken, overflowing, holed, scattered or out-of-range glue.
 * Defects collect in temprengion, are painted onto ResultImage, emitted as outputs and stored as a
 * CommonResult in the job's ResultsDic; tuning comes from Moudel.json.
 */
using Garretor.VisionandPlc;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Garretor.VisionCore;
using System.Drawing;
using System.Windows.Forms;
using System;
using HalconDotNet;
using System.Threading;
using Controls;
using System.IO;
using System.Linq;
namespace ZenviNo
{
    /// <summary>
    /// Serializable tool module. Fields marked NonSerialized come back null or empty after loading
    /// and are recreated in OnDeserializedMethod. Plain fields, such as the rectangle corners,
    /// thresholds, percentages and final_region, are stored with the project.
    /// </summary>
    [Serializable]
    [Category("模块列表")]
    [DisplayName("拉线银胶")]
    public class LineAgCheck : ToolBase
    {
        /// <summary>
        /// Job thread that owns this module. It is not serialized, so Getdata and ExeModule resolve
        /// it lazily through GetJoeName. It is used both to look up linked outputs and to store
        /// results in ResultsDic.
        /// </summary>
        [NonSerialized]
        Cthread unitCell = null;
        /// <summary>
        /// When true, ExeModule skips all image work and records a fixed OK result. It is read from
        /// the settings file as an integer flag and forced to false at deserialization before the
        /// file is read, so a failed read leaves inspections enabled.
        /// </summary>
        internal Boolean CheckOk = false;   
        #region 图片句柄
        /// <summary>
        /// Image named by Linkstring. ExeModule clones it into ResultImage and restricts it to each
        /// rectangle for thresholding.
        /// </summary>
        [NonSerialized]
        internal HImage inputImage;
        /// <summary>
        /// Camera image fetched by an output name that depends on Machine.language. It is used for
        /// the hole search and written to disk by SaveImg.
        /// </summary>
        [NonSerialized]
        internal HImage OriginImage;
        /// <summary>
        /// Annotated copy of inputImage. PaintRgb replaces it with a three-channel image carrying
        /// defect outlines, and SaveImg writes it on a pass.
        /// </summary>
        [NonSerialized]
        internal HImage ResultImage;
        /// <summary>
        /// Scratch images holding inputImage restricted to the max region (or the step band), the
        /// upper step and the lower step.
        /// </summary>
        [NonSerialized]
        private HImage reducedImage0;
        [NonSerialized]
        private HImage reducedImage3;
        [NonSerialized]
        private HImage reducedImage4;
        #endregion
        #region 变量
        /// <summary>
        /// Working corners of the inspection rectangles for the current run, paired with the colEnd
        /// fields further down. Set 0 builds region0 (the max region), set 3 builds region3 (the
        /// upper step) and set 4 builds region4 (the lower step). ExeModule overwrites them on
        /// every run from the R-prefixed taught corners, either copied or moved by the pose
        /// transform.
        /// </summary>
        internal double rowBegin0;
        internal double colBegion0;
        internal double rowEnd0;
        internal double rowBegin1;
        internal double colBegion1;
        internal double rowEnd1;
        internal double rowBegin2;
        internal double colBegion2;
        internal double rowEnd2;
        internal double rowBegin3;
        internal double colBegion3;
        internal double rowEnd3;
        internal double rowBegin4;
        internal double colBegion4;
        internal double rowEnd4;

        /// <summary>
        /// Taught corners in the frame of templatePose. ExeModule only reads and transforms them.
        /// LoadFrom rewrites them when a pose is present so that they match the current pose, which
        /// it then takes as the new template.
        /// </summary>
        internal double RrowBegin0;
        internal double RcolBegion0;
        internal double RrowEnd0;
        internal double RrowBegin1;
        internal double RcolBegion1;
        internal double RrowEnd1;
        internal double RrowBegin2;
        internal double RcolBegion2;
        internal double RrowEnd2;
        internal double RrowBegin3;
        internal double RcolBegion3;
        internal double RrowEnd3;
        internal double RrowBegin4;
        internal double RcolBegion4;
        internal double RrowEnd4;

        /// <summary>
        /// Static, so one save thread is shared by every instance of this module. ExeModule starts
        /// a new save only when the previous thread has finished, so a run that ends while a save
        /// is still running stores no images.
        /// </summary>
        private static Thread saveThread;
        /// <summary>
        /// Bounding box of the last glue region measured by CheckColid or by the lower-step blob
        /// filter. These are shared instance fields, so each of those steps overwrites what the
        /// other left.
        /// </summary>
        private int row;
        private int col;
        private int row1;
        private int col1;
        #endregion
        #region 配置参数
        /// <summary>
        /// Divisor that turns scaled pixel measures into the displayed millimetre values. ExeModule
        /// resets 0 or -1 to 1000 before the length checks, and deserialization resets any value
        /// below 100 to 1000.
        /// </summary>
        internal double Scalenum = 100.0;
        internal double topdistance = 100.0;
        internal double downdistance = 100.0;

        /// <summary>
        /// Gray-value window for glue pixels in the max, upper-step and lower-step thresholds. Glue
        /// is the inclusive band from Minthron to Maxthron, so the defaults select dark pixels from
        /// 0 to 50.
        /// </summary>
        internal double Minthron = 0.0;
        internal double Maxthron = 50.0;

        /// <summary>
        /// Measured results. tolAear is the max-region glue area, Aear0 the blob count in the max
        /// region, Aear1 the upper-step area, Aear2 the lower-step area and Aear3 the scatter blob
        /// count. They are fields, so a value not set in a run keeps the last run's figure, except
        /// where ExeModule or CheckPic zeroes it first.
        /// </summary>
        internal double tolAear = 0.0;
        internal double Aear0 = 0;
        internal double Aear1 = 0.0;
        internal double Aear2 = 0.0;
        internal double Aear3 = 0.0;
        internal double HAear1 = 0.0;
        internal double HAear2 = 0.0;

        /// <summary>
        /// Centre of the max-region glue as returned by AreaCenter. ExeModule reports it relative
        /// to point1 in the result record.
        /// </summary>
        internal HTuple H_Col = 0;
        internal HTuple H_Row = 0;

        /// <summary>
        /// Scatter filter. Blobs of pixels between Min_Threshold and Max_Threshold count as
        /// scattered glue when they have at least Min_area pixels and an inner radius between
        /// Min_inner_radius and Max_inner_radius.
        /// </summary>
        internal HTuple Min_inner_radius = 0;
        internal HTuple Max_inner_radius = 30;
        internal HTuple Min_area = 0;
        internal HTuple Min_Threshold = 0;
        internal HTuple Max_Threshold = 80;
        #endregion
        #region 暂存数据
        /// <summary>
        /// Height, width and ratio returned by HeightWidthRatio for the max-region glue. heigh
        /// holds the vertical extent and with the horizontal one. ExeModule zeroes both at the
        /// start of each max-region check, so the result record shows 0 when nothing was measured.
        /// </summary>
        HTuple heigh = new HTuple();
        HTuple with = new HTuple();
        HTuple radiu = new HTuple();
        #endregion
        #region 输入参数
        /// <summary>
        /// Name of the linked image output. Getdata passes it through Machine.TranslationStr and
        /// then looks it up on unitCell with the data type chosen in the editor's first link
        /// control.
        /// </summary>
        internal string Linkstring;
        /// <summary>
        /// Raw objects returned by the job lookups, cast afterwards to an image or pose type.
        /// Getdata reassigns them on every call.
        /// </summary>
        [NonSerialized]
        private object cameraOutput = new object();
        [NonSerialized]
        private object imageOutput = new object();
        [NonSerialized]
        private object positionOutput = new object();
        /// <summary>
        /// Name of the linked pose output. While it is null no pose is read, and point1 keeps
        /// whatever it held.
        /// </summary>
        internal string Linkstring1 = null;
        #endregion
        #region 点集合
        /// <summary>
        /// Poses read from the linked output. Getdata either replaces this list with the linked
        /// list or, when the output is a single XYU, appends that pose to it. DataUp and LoadFrom
        /// copy point1 into templatePose only when this list is not empty.
        /// </summary>
        internal List<XYU> L_result0 = new List<XYU>();
        internal XYU L_result1 = new XYU();
        /// <summary>
        /// lenpane and boolR are read from the settings file. lenpane equal to 1 turns on the
        /// length and width checks and their display strings. boolR equal to 1 turns on area-limit
        /// learning and, for the max-region and lower-step areas, the limit checks themselves.
        /// </summary>
        private double lenpane = 0.0;
        private double areapane = 0.0;
        private double boolR = 0.0;
        #endregion
        /// <summary>
        /// point1 is the current pose, copied from the first linked entry. In the rigid transform
        /// Point.X is taken as the row, Point.Y as the column and U as the angle. A zero X turns
        /// following off. templatePose holds the taught pose, and templatePose[0] must exist
        /// whenever X is non-zero, or the transform throws and the run fails.
        /// </summary>
        internal XYU point1 = new XYU();
        internal List<XYU> templatePose = new List<XYU>();
        /// <summary>
        /// Per-run result record and the list that carries it into unitCell.ResultsDic under the
        /// module name. Both come back null after deserialization, and ExeModule recreates them
        /// before use.
        /// </summary>
        [NonSerialized]
        private CommonResult commonResult = new CommonResult();
        [NonSerialized]
        private List<CommonResult> ResultsList = new List<CommonResult>();
        #region 检测变量

        /// <summary>
        /// Scratch regions for threshold results: threshold0 for the max region and the scatter
        /// search, threshold1 and threshold2 for the step band, threshold3 for the upper step and
        /// threshold4 for the lower step.
        /// </summary>
        [NonSerialized]
        private HRegion threshold0 = new HRegion();
        [NonSerialized]
        private HRegion threshold1 = new HRegion();
        [NonSerialized]
        private HRegion threshold2 = new HRegion();
        [NonSerialized]
        private HRegion threshold3 = new HRegion();
        [NonSerialized]
        private HRegion threshold4 = new HRegion();



        /// <summary>
        /// Area limits for blob selection. Minacear0 is the lower bound on the upper step and
        /// Minacear1 on the lower step. tolMinacear to tolMaxacear is the window for the max
        /// region, and tolMaxacear is also the upper bound everywhere else. Being NonSerialized,
        /// their working values come from the settings file or from the fallbacks in LoadFrom and
        /// OnDeserializedMethod.
        /// </summary>
        [NonSerialized]
        internal double Minacear0 = 500.0;
        [NonSerialized]
        internal double Minacear1 = 5000.0;
        [NonSerialized]
        internal double tolMinacear = 5000.00;
        [NonSerialized]
        internal double tolMaxacear = 500000.00;

        /// <summary>
        /// Hole search parameters. A bright blob inside the glue counts as a hole when its gray
        /// values reach Kminthron, its area is at least Kminacear and its circularity is at least
        /// KminCir. ExeModule replaces a value of -1 for Kminthron or Kminacear with 150 or 200.
        /// </summary>
        [NonSerialized]
        internal double KminCir = 0.5;
        [NonSerialized]

        internal double Kminthron = 1000.00;
        [NonSerialized]
        internal double Kminacear = 1000.00;
        /// <summary>
        /// Row tolerance used by CheckPic. Glue crossing a lower-step side passes only when the
        /// centre of the crossing lies within this many rows of rowBegin4.
        /// </summary>
        [NonSerialized]
        internal double Polarizerds = 5.00;


        /// <summary>
        /// Number of slices that CheckColid0 and CheckColid take across a glue region, and also the
        /// divisor that sets the slice step. It is read from settings after deserialization, with
        /// -1 mapped to 50 and a failed read to 100.
        /// </summary>
        internal int CheckLength = 100;
        /// <summary>
        /// checkregion is the first measuring strip and Transregion each shifted copy. Both are
        /// overwritten on every CheckColid0 or CheckColid call.
        /// </summary>
        [NonSerialized]
        private HRegion checkregion = new HRegion();
        [NonSerialized]
        private HRegion Transregion =  new HRegion();
        /// <summary>
        /// Scatter blobs found by the last scatter search between the steps.
        /// </summary>
        [NonSerialized]
        internal HRegion Cholidsan = new HRegion();

        /// <summary>
        /// Glue regions found in the max region, the upper step and the lower step. Cholidregion3
        /// is subtracted from the lower-step threshold, so it must be computed earlier in the same
        /// run. When the upper-step check is off, the previous run's region, if any, is used
        /// instead.
        /// </summary>
        [NonSerialized]
        internal HRegion Cholidregion0 = new HRegion();
        [NonSerialized]
        private HRegion Cholidregion3 = new HRegion();
        [NonSerialized]
        private HRegion Cholidregion4 = new HRegion();


        [NonSerialized]
        private HXLDCont hXLD = new HXLDCont();
        [NonSerialized]
        private HXLDCont hXLD1 = new HXLDCont();

        /// <summary>
        /// Per-slice lengths from the last slice measurement. Mincollid and MaxCollid are running
        /// extremes updated only by CheckColid0. They are never reset in this class, so they span
        /// every run since the object was created or loaded.
        /// </summary>
        internal List<Double> Listcolid = new List<Double>();
        internal double Mincollid = 100000;
        internal double MaxCollid =0;
        internal double upCollid = 0.6;
        internal double downCollid = 0.6;
        internal double colidwidth0 = 0.6;
        /// <summary>
        /// Target glue length and width in millimetres, with tolerances affheigh and affwidth. The
        /// length check passes when the scaled horizontal extent stays within colidheigh ±
        /// affheigh. The width check passes when the scaled vertical extent stays within colidwidth
        /// ± affwidth.
        /// </summary>
        internal double colidheigh = 15.0;
        internal double colidwidth = 2.0;
        internal double affheigh = 0.1;
        internal double affwidth = 0.1;
        internal double colidheigh0 = 0.6;
        internal double colidwidth1 = 0.6;
        internal double colidlen = 0.6;
        /// <summary>
        /// Percentages used to learn area limits. Each learned minimum is the measured area times
        /// cfminareaR/100 for the upper step, cdminareaR/100 for the lower step or cminareaR/100
        /// for the max region, and maxima work the same way. Example: a measured area of 20000 with
        /// 70 and 130 gives limits of 14000 and 26000.
        /// </summary>
        internal double cfminareaR = 70;
        internal double cfmaxareaR = 130;
        internal double cdminareaR = 70;
        internal double cdmaxareaR = 130;
        internal double cminareaR = 70;
        internal double cmaxareaR = 130;
        /// <summary>
        /// Learned area limits in pixels. They are filled from a measurement when setdata is set
        /// or, with boolR equal to 1, while their product is not positive. A limit pair is checked
        /// only once that product is positive.
        /// </summary>
        internal double cfminarea = 0;
        internal double cfmaxarea = 0;
        internal double cdminarea = 0;
        internal double cdmaxarea = 0;
        internal double cminarea = 0;
        internal double cmaxarea = 0;
        /// <summary>
        /// Defect regions collected during a run. They are cleared at the start of each image run,
        /// emitted one per output parameter, and drawn in red.
        /// </summary>
        [NonSerialized]
        internal List<HRegion> temprengion = new List<HRegion>();
        /// <summary>
        /// Mask region drawn by the user in Drawregionm. With Colidcheck off it is cut out of the
        /// three rectangles; with Colidcheck on it is cut out of each threshold result instead.
        /// ColidFollow moves it with the pose transform.
        /// </summary>
        internal HRegion final_region = new HRegion();
        /// <summary>
        /// Rectangles rebuilt from the working corners on every run. ExeModule transforms a corner
        /// set only when its rectangle already exists, which after deserialization is always the
        /// case.
        /// </summary>
        [NonSerialized]
        internal HRegion region0 = new HRegion();
        [NonSerialized]
        internal HRegion region3 = new HRegion();
        [NonSerialized]
        internal HRegion region4 = new HRegion();
        /// <summary>
        /// Root folder for saved images. SaveImg creates dated sub-folders beneath it, and
        /// ClearFile deletes the old ones.
        /// </summary>
        internal string imageSavePath = Configuration.Systempath+"\\Config\\Image";
        /// <summary>
        /// Right-hand column of each working rectangle, pairing with the rowBegin, colBegion and
        /// rowEnd fields above.
        /// </summary>
        internal double colEnd0 = 0.0;
        internal double colEnd1 = 0.0;
        internal double colEnd2 = 0.0;
        internal double colEnd3 = 0.0;
        internal double colEnd4 = 0.0;

        /// <summary>
        /// Right-hand column of each taught rectangle, pairing with the R-prefixed fields above.
        /// </summary>
        internal double RcolEnd0 = 0.0;
        internal double RcolEnd1 = 0.0;
        internal double RcolEnd2 = 0.0;
        internal double RcolEnd3 = 0.0;
        internal double RcolEnd4 = 0.0;
        #endregion
        #region 检测开关
        /// <summary>
        /// Inspection switches set in the editor. checkregion3 and checkregion4 gate the upper- and
        /// lower-step inspections, and the lower-step area limits are checked only when both are
        /// on.
        /// </summary>
        internal bool checkregion0 = true;
        internal bool checkregion1 = true;
        internal bool checkregion2 = true;
        internal bool checkregion3 = true;
        internal bool checkregion4 = true;

        internal bool checkbutton0 = false;
        internal bool checkbutton1 = false;
        internal bool checkbutton2 = false;
        internal bool checkbutton3 = false;
        internal bool checkbutton4 = false;

        internal double colex0 = 0.0;
        internal double colex1 = 0.0;
        internal double colex2 = 0.0;
        internal double colex3 = 0.0;


        /// <summary>
        /// Colidcheck chooses where final_region is applied: to the rectangles when off, to the
        /// threshold results when on. ColidFollow makes final_region follow the pose.
        /// </summary>
        internal bool Colidcheck = false;
        internal bool ColidFollow = false;
        [NonSerialized]
        internal double minCF = 70;
        [NonSerialized]
        internal double maxCF = 130;
        [NonSerialized]
        internal double minCD = 70;
        [NonSerialized]
        internal double maxCD = 130;
        [NonSerialized]
        internal double minCM = 70;
        [NonSerialized]
        internal double maxCM = 130;
        /// <summary>
        /// Sanbool enables the scatter search between the steps, and Kongbool enables the hole
        /// search inside the max-region glue.
        /// </summary>
        internal bool Sanbool = true;
        internal bool Kongbool = true;
        #endregion

        #region 参数设置
        /// <summary>
        /// Image retention for ClearFile. Depending on savetype, folders older than daynum days,
        /// daynum 30-day months or daynum 365-day years are deleted.
        /// </summary>
        internal savetype savetype = savetype.day;
        internal int daynum = 7;

        /// <summary>
        /// Projectname comes from the settings file and selects which editor panels LoadFrom shows.
        /// While setdata is true, runs learn their area limits from the current measurements. It is
        /// reset to false only at the end of a run whose max-region checks passed.
        /// </summary>
        internal string Projectname=string.Empty;
        internal bool setdata = false;
        #endregion
        [NonSerialized]
        private DateTime now = System.DateTime.Now;
        /// <summary>
        /// Strips generated by the last CheckColid0 or CheckColid call, starting with checkregion.
        /// </summary>
        [NonSerialized]
        private List<HRegion> Listregion = new List<HRegion>();
        /// <summary>
        /// Slice averages and positions. ArgCollid0 is the mean upper-step slice length and
        /// Collid0col the column of the first pixel in its last slice, both from CheckColid0.
        /// ArgCollid1 is the mean lower-step slice length and Arglen1 the lower-step extent, both
        /// from CheckColid. CheckColid reads ArgCollid0 and Collid0col, so it depends on
        /// CheckColid0 having run earlier.
        /// </summary>
        private double ArgCollid0 = 0;
        private double ArgCollid1 = 0;
        private double Collid0col = 0;
        private double Argwlen0 = 0;
        private double Arglen1 = 0;
        /// <summary>
        /// Four side contours of a rectangle built by Genxld. The list is shared and overwritten on
        /// every Genxld call.
        /// </summary>
        [NonSerialized]
        private List<HXLDCont> hRConts = new List<HXLDCont>();
        /// <summary>
        /// tempregion starts as the largest max-region blob and is later replaced by the last
        /// lower-step side crossing that passed in CheckPic. CheckColid draws it when it fails.
        /// tempreg is the gap rectangle between the two steps.
        /// </summary>
        [NonSerialized]
        HRegion tempregion = new HRegion();
        [NonSerialized]
        HRegion tempreg = new HRegion();
        /// <summary>
        /// 构造线程对象
        /// </summary>     
        public LineAgCheck()  
        {

            // Starts from the job selected in the tool tree. It takes that job's image output as
            // the default link, shows it in the editor, fetches data once and starts with an empty
            // mask. Any exception, such as no selected node, is only logged.
            try
            {
                Linkstring = Cthread.FindJobByName(UI_Tool.M_instance.jobView.SelectedNode.Text).GetoneImage();
                UI_LineAGcheck.Instance.linkControls1.Text = Linkstring;
                Getdata();
                final_region.GenEmptyObj();
            }
            catch (Exception ex)
            {

                Log.SaveError(ex);
            }
        }
        #region 方法 
        /// <summary>
        /// 获取链接数据
        /// </summary>
        internal bool Getdata()
        {

            // Returns true only when an input image was fetched. The camera, image and pose
            // lookups run in that order. A camera failure is reported but does not stop the rest,
            // while any other exception is reported and returns false.
            try
            {
                // unitCell is not serialized, so the first call after loading resolves it here.
                if (unitCell == null)
                {
                    unitCell = GetJoeName();
                }
                try
                {
                    // The camera output is looked up under a name chosen by Machine.language. For
                    // any other language cameraOutput keeps its previous object.
                    switch (Machine.language)
                    {
                        case Language.Chinese:
                            cameraOutput = unitCell.GeOutPutParamByName(@"Camer.图像", DataType.HImage);
                            break;
                        case Language.English:
                            cameraOutput = unitCell.GeOutPutParamByName(@"采集图像.图像", DataType.HImage);
                            break;
                        case Language.Japanese:
                            cameraOutput = unitCell.GeOutPutParamByName(@"画像を収集する.图像", DataType.HImage);
                            break;
                    }
                    // If the lookup returns something that is not an HImage, the cast throws. Only
                    // the message below is shown, and OriginImage keeps its previous value.
                    OriginImage = (HImage)cameraOutput;
                }
                catch (Exception)
                {
                    switch (Machine.language)
                    {
                        case Language.Chinese:
                            UI_Out.M_instance.Output("Error to get image！", Color.Red);
                            break;
                        case Language.English:
                            UI_Out.M_instance.Output("获取原图失败！", Color.Red);
                            break;
                        case Language.Japanese:
                            UI_Out.M_instance.Output("原図取得失敗！", Color.Red);
                            break;
                    }
                }

                // The image link is translated and looked up with the data type chosen in the
                // editor, so the editor instance must exist for this step to succeed.
                if (Linkstring != null)
                {
                    Linkstring = Machine.TranslationStr(Linkstring);
                    DataType dataType = UI_LineAGcheck.Instance.linkControls1.DataType;
                    imageOutput = unitCell.GeOutPutParamByName(Linkstring, dataType);
                    inputImage = (HImage)imageOutput;
                }
                if (Linkstring1 != null)
                {
                    Linkstring1 = Machine.TranslationStr(Linkstring1);
                    DataType dataType1 = UI_LineAGcheck.Instance.linkControls2.DataType;
                    positionOutput = unitCell.GeOutPutParamByName(Linkstring1, dataType1);
                    // A missing pose output clears the editor's pose link text but does not fail
                    // the call.
                    if (positionOutput == null)
                    {
                        switch (Machine.language)
                        {
                            case Language.Chinese:
                                UI_Out.M_instance.Output("No Link moudel", Color.Red);
                                break;
                            case Language.English:
                                UI_Out.M_instance.Output("链接模块不存在", Color.Red);
                                break;
                            case Language.Japanese:
                                UI_Out.M_instance.Output("リンクモジュール存在せず", Color.Red);
                                break;
                        }
                        UI_LineAGcheck.Instance.linkControls2.Text = "";
                    }
                    else
                    {
                        try
                        {
                            // The output is first treated as a list of poses, and its first entry
                            // becomes point1. An empty list leaves point1 unchanged.
                            L_result0 = (List<XYU>)positionOutput;
                            if (L_result0.Count > 0)
                            {
                                point1.Point.X = L_result0[0].Point.X;
                                point1.Point.Y = L_result0[0].Point.Y;
                                point1.U = L_result0[0].U;
                            }
                        }
                        catch
                        {
                            // If the list cast fails, the output is taken as a single pose,
                            // appended to L_result0 and copied to point1, so the list grows by one
                            // on each such call. If this cast also fails, the outer catch returns
                            // false.
                            L_result1 = (XYU)positionOutput;
                            L_result0.Add(L_result1);
                            point1.Point.X = L_result1.Point.X;
                            point1.Point.Y = L_result1.Point.Y;
                            point1.U = L_result1.U;
                        }
                    }
                }
                // The image is shown in the editor only when the editor is open and this module
                // belongs to the job selected in the tree.
                if (inputImage != null)
                {
                    if (UI_LineAGcheck.Instance.Visible)
                    {
                        if (unitCell.jobName == Cthread.FindJobByName(UI_Tool.M_instance.jobView.SelectedNode.Text).jobName)
                        {
                            UI_LineAGcheck.Instance.hWindow_Final1.HobjectToHimage(inputImage);
                        }
                    }
                }
                else
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                switch (Machine.language)
                {
                    case Language.Chinese:
                        UI_Out.M_instance.Output("Error to get data", Color.Red);
                        break;
                    case Language.English:
                        UI_Out.M_instance.Output("获取对象失败", Color.Red);
                        break;
                    case Language.Japanese:
                        UI_Out.M_instance.Output("対象取得失敗", Color.Red);
                        break;
                }
            }
            return false;
        }
        /// <summary>
        /// 数据更新
        /// </summary>
        internal void DataUp()
        {
            // Captures the current pose as the taught pose; later runs transform the R-prefixed
            // corners from templatePose to point1. Nothing happens when no pose has been read.
            if (L_result0.Count != 0)
            {
                templatePose.Clear();
                XYU xYU = new XYU();
                xYU.Point.X = point1.Point.X;
                xYU.Point.Y = point1.Point.Y;
                xYU.U = point1.U;
                templatePose.Add(xYU);
            }
        }
        /// <summary>
        /// Replaces inputImage with the copy produced by the rigid matrix built from the constant
        /// arguments below. Pixels outside the source are set to a constant.
        /// </summary>
        internal void AffineImg()
        {
            HTuple homMat2D = new HTuple();
            HOperatorSet.VectorAngleToRigid(0, 0, 0, 0, 0, homMat2D, out HTuple homMat2DAffine);
            HOperatorSet.AffineTransImage(inputImage, out HObject hObject, homMat2DAffine, "constant", "false");
            inputImage = new HImage(hObject);
        }
      
        #endregion
        #region 文件写入
        /// <summary>
        /// Deletes sub-folders of imageSavePath by their age in whole days since creation. Day mode
        /// removes a folder once its age reaches daynum, month mode once it exceeds daynum*30 and
        /// year mode once it exceeds daynum*365. Example with daynum 7: day mode deletes a folder
        /// created 7 days ago, while month mode deletes only one older than 210 days. The first
        /// exception, such as a missing root or a locked file, is logged and ends the sweep.
        /// </summary>
        private void ClearFile()
        {
            try
            {
                now = DateTime.Now;

                string[] folders = Directory.GetDirectories(imageSavePath);

                // 遍历每个文件夹
                foreach (var folder in folders)
                {
                    // 获取文件夹的创建时间
                    DirectoryInfo dirInfo = new DirectoryInfo(folder);
                    DateTime creationTime = dirInfo.CreationTime;
                    // TimeSpan.Days truncates, so a folder aged 6 days and 23 hours counts as 6.
                    int diff = (now - creationTime).Days;
                    switch (savetype)
                    {
                        case savetype.day:
                            if (diff >= daynum)
                            {
                                Directory.Delete(folder, true);  // true 表示递归删除文件夹及其内容
                            }
                            break;
                        case savetype.month:
                            if (diff > daynum * 30)
                            {
                                Directory.Delete(folder, true); 
                            }
                            break;
                        case savetype.year:
                            if (diff > daynum * 365)
                            {
                                Directory.Delete(folder, true);
                            }
                            break;
                    }
                }
            }
            catch(Exception ex)
            {
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// 图片存储
        /// </summary>
        internal void SaveImg(bool Runstate)
        {

            // Builds the folder set and queues the actual writing on a thread-pool task, then
            // sweeps old folders without waiting for that task. Runstate selects between writing
            // images to the OK folders and handing NG paths to Project.AgLine.
            try
            {
                string Productstring = string.Empty;
                string Operatorstring = string.Empty;
                string Imgindex = string.Empty;
                // An Imgid of the form product,operator,index is split into three parts. A null id
                // first becomes "None".
                if (Imgid == null)
                {
                    Imgid = "None";
                }
                if (Imgid.Contains(","))
                {
                    var result = this.Imgid.Split(',');
                    // With a comma but not exactly three parts, all three strings stay empty.
                    // Path.Combine then skips them, and the file is named ".jpg" directly under
                    // each OK or NG folder.
                    if (result.Length == 3)
                    {
                        Productstring = result[0];
                        Operatorstring = result[1];
                        Imgindex = result[2];
                    }
                }
                else
                {
                    // Without a comma, the product comes from the configured program title, the
                    // operator from Operatname and the index is the whole id. A null title sets
                    // all three to "None".
                    Productstring = Project.Instance.configuration.ProgramTitle0;
                    Operatorstring = this.Operatname;
                    Imgindex = this.Imgid;
                    if (Productstring == null )
                    {
                        Productstring = "None";
                        Operatorstring = "None";
                        Imgindex = "None";
                    }
                }
                // ToLongDateString follows the current culture, so the date folder name depends on
                // the machine's regional settings.
                string nowtime = DateTime.Now.ToLongDateString();
                // Four folders are prepared: Origin and Result, each split into OK and NG.
                string directoryPath0 = Path.Combine(this.imageSavePath, nowtime, Productstring, Operatorstring, "Origin", "OK");
                string directoryPath1 = Path.Combine(this.imageSavePath, nowtime, Productstring, Operatorstring, "Origin", "NG");
                string directoryPath2 = Path.Combine(this.imageSavePath, nowtime, Productstring, Operatorstring, "Result", "OK");
                string directoryPath3 = Path.Combine(this.imageSavePath, nowtime, Productstring, Operatorstring, "Result", "NG");
                if (!Directory.Exists(directoryPath0))
                {
                    Directory.CreateDirectory(directoryPath0);
                }
                if (!Directory.Exists(directoryPath1))
                {
                    Directory.CreateDirectory(directoryPath1);
                }
                if (!Directory.Exists(directoryPath2))
                {
                    Directory.CreateDirectory(directoryPath2);
                }
                if (!Directory.Exists(directoryPath3))
                {
                    Directory.CreateDirectory(directoryPath3);
                }

                // The task reads the OriginImage and ResultImage fields at the moment it runs, not
                // when it is queued.
                System.Threading.Tasks.Task.Run(() =>
                {
                    if ((OriginImage != null) && OriginImage.IsInitialized())
                    {
                        // On a pass, both images are saved as JPEG into the OK folders, and
                        // ResultImage is skipped if it was never set. On a fail nothing is written
                        // here.
                        if(Runstate)
                        {
                            OriginImage.WriteImage("jpg", 0, directoryPath0+"\\"+Imgindex+".jpg");
                            if ((ResultImage != null) && ResultImage.IsInitialized())
                                ResultImage.WriteImage("jpg", 0, directoryPath2 + "\\" + Imgindex + ".jpg");
                           
                        }
                        else
                        {
                            // On a fail, Project.AgLine, if it has subscribers, receives the
                            // project id and the two NG file paths joined by a caret.
                            Project.AgLine?.Invoke(base.ModuleParam.ProjectID, directoryPath1 + "\\" + Imgindex + ".jpg^" + directoryPath3 + "\\" + Imgindex + ".jpg");
                        }
                    }
                });
                // The sweep runs right after queuing, on the calling thread.
                ClearFile();
            }
            catch (Exception ex)
            {
                UI_Out.M_instance.Output("存储照片失败！", Color.Red);
                Log.SaveError(ex);
            }

        }
        #endregion
        #region  胶体检测

        /// <summary>
        /// 上台阶检测
        /// </summary>
        /// <param name="Cholidregion"></param>
        /// <param name="sts"></param>
        /// <returns></returns>
        private bool CheckColid0(HRegion Cholidregion,out string sts)
        {
            // Measures the upper-step glue by slicing. A 3-row strip across the top of the
            // region's bounding box is shifted CheckLength times. Each copy is thinned to a line,
            // intersected with the glue and cut down to its largest piece, and the distance
            // between that piece's first and last pixels is one slice length. The method records
            // the mean as ArgCollid0, the first column of the last slice as Collid0col and the
            // running extremes. It shows the scaled height and mean length in the editor and
            // returns true unless an exception occurs.
            HHomMat2D hHomMat2D = new HHomMat2D();
            try
            {
                Boolean CheckIN = true;
                sts = string.Empty;
                int row;
                int col;
                int row1;
                int col1;
                Cholidregion.SmallestRectangle1(out row, out col, out row1, out col1);
                checkregion.GenRectangle1(row, col, row + 2, col1);
               
                if (Listregion == null)  Listregion=new List<HRegion>();else Listregion.Clear();
                hHomMat2D.HomMat2dIdentity();
                // The step between slices comes from integer division. Example: columns 100 to 600
                // with CheckLength 100 give a step of 5, so slice i sits 5*i from the first strip.
                // When the region is narrower than CheckLength the step is 0, and every slice
                // lands on the first strip.
                int num = (col1 - col) / CheckLength;
                if (Listcolid==null) Listcolid=new List<double>();else Listcolid.Clear();
               
                Listregion.Add(checkregion);
                #region 高宽
                HTuple height = Cholidregion.HeightWidthRatio(out HTuple width, out HTuple ratio);
                int ColidLen = 0;
                int ColidLen0 = 0;
                // Each translation is composed onto the same matrix, so offsets accumulate.
                // Listregion ends with CheckLength+1 strips, but only indices 0 to CheckLength-1
                // are measured.
                for (int i = 0; i < CheckLength; i++)
                {
                    // The first translation component of a HALCON matrix moves regions along the
                    // row axis.
                    hHomMat2D = hHomMat2D.HomMat2dTranslate(num, 0);
                    Transregion = checkregion.AffineTransRegion(hHomMat2D, "false");
                    Listregion.Add(Transregion);

                    HTuple HRow, HCol;
                    HRegion slice = Listregion[i];
                    HRegion sliceLine = slice.Skeleton();
                    HRegion crossing = sliceLine.Intersection(Cholidregion);
                    crossing = crossing.Connection();
                    // When the line crosses several glue pieces, only the piece with the largest
                    // area is kept; on a tie the first one stays.
                    if (crossing.CountObj() > 1)
                    {
                        int maxarea=0;
                        int k=0;
                        for (int j = 0; j < crossing.CountObj(); j++)
                        {

                            if (maxarea < crossing.SelectObj(j + 1).Area) { maxarea = (int)crossing.SelectObj(j + 1).Area; k=j; }
                        }
                        crossing = crossing.SelectObj(k + 1);
                    }
                    // GetRegionPoints lists pixels row by row, so the first and last points are
                    // the two ends of the crossing. Slices that miss the glue add nothing to the
                    // list.
                    crossing.GetRegionPoints(out HRow, out HCol);
                    if (HRow.Length > 0)
                    {
                        if (i == CheckLength - 1)
                        {
                            Collid0col = HCol[0];
                        }
                        ColidLen = (int)HMisc.DistancePp(HRow[0], HCol[0], HRow[HRow.Length - 1], HCol[HCol.Length - 1]);
                        if (Mincollid > ColidLen) Mincollid = ColidLen;
                        if (MaxCollid < ColidLen) MaxCollid = ColidLen;
                        ColidLen0 = ColidLen0 + ColidLen;
                        Listcolid.Add(ColidLen);

                    }
                }
                // Integer mean of the recorded lengths. With no hits the count is zero, the
                // integer division throws, and the catch returns false with the redraw message.
                ArgCollid0 = ColidLen0 / Listcolid.Count;

                // Scalepix converts the pixel height and mean length to the scaled values shown in
                // the editor.
                UI_LineAGcheck.Instance.cTextBox12.TextStr = (height * Scalepix).ToString();
                UI_LineAGcheck.Instance.cTextBox13.TextStr = (ArgCollid0 * Scalepix).ToString();
                #endregion
                hHomMat2D = null;
                return CheckIN;
            } catch (Exception ex)
            {
                Log.SaveError(ex);
                sts = "CF台阶上表面检测异常，请重新绘制，并调整参数";
                hHomMat2D = null;
                return false;
            }
            
        }
        /// <summary>
        /// 下台阶检测
        /// </summary>
        /// <param name="Cholidregion"></param>
        /// <param name="sts"></param>
        /// <returns></returns>
        private bool CheckColid(HRegion Cholidregion,out string sts)
        {
           // Applies the same slicing to the lower-step glue, but with 3-column strips spanning
           // the bounding-box height, shifted along the column axis. Besides the mean length
           // ArgCollid1 it derives Arglen1 and counts slices whose first pixel sits within 2 rows
           // of the taught RrowBegin4. Too many such slices, together with a large gap between
           // MaxCollid and Arglen1, fail the check: tempregion is outlined in red and a message is
           // added.
           try
            {
                Boolean CheckIN = true;
                sts = string.Empty;
                // The bounding box goes into the shared row and col fields, overwriting the box
                // left by the lower-step blob filter.
                Cholidregion.SmallestRectangle1(out row, out col, out row1, out col1);
                checkregion.GenRectangle1(row, col, row1, col + 2);
                if (Listregion == null) Listregion = new List<HRegion>(); else Listregion.Clear();
                HHomMat2D hHomMat2D = new HHomMat2D();
                hHomMat2D.HomMat2dIdentity();
                int num = (col1 - col) / CheckLength;
                // Unlike CheckColid0, the step is forced to at least 1, which also keeps the next
                // division defined.
                if (num == 0) num = 1;
                // Expected number of slices spanned by the upper-step mean length at this step,
                // used as the limit below. It relies on ArgCollid0 from CheckColid0 earlier in the
                // same run, or on the previous run's value.
                double Commlength = ArgCollid0 /  num;
                if (Listcolid == null) Listcolid = new List<double>(); else Listcolid.Clear();
                Listregion.Add(checkregion);
                #region 高宽
                HTuple height = Cholidregion.HeightWidthRatio(out HTuple width, out HTuple ratio);
                // Arglen1 starts as the region's width. Below, it is replaced by the column
                // distance from the upper step's last slice to this step's last slice when both
                // columns are non-zero.
                Arglen1 = width;
                double Collid4Y = 0;
                int ColidLen4 = 0;
                int ColidLen40 = 0;
                int Indexnum = 0;
                for (int i = 0; i < CheckLength; i++)
                {
                    hHomMat2D = hHomMat2D.HomMat2dTranslate(0, num);
                    Transregion = checkregion.AffineTransRegion(hHomMat2D, "false");
                    Listregion.Add(Transregion);

                    HTuple HRow, HCol;
                    HRegion slice = Listregion[i];
                    HRegion sliceLine = slice.Skeleton();
                    HRegion crossing = sliceLine.Intersection(Cholidregion);
                    crossing = crossing.Connection();
                    if (crossing.CountObj() >1)
                    {
                        int maxarea = 0;
                        int k = 0;
                        for (int j = 0; j < crossing.CountObj(); j++)
                        {

                            if (maxarea < crossing.SelectObj(j + 1).Area) { maxarea = (int)crossing.SelectObj(j + 1).Area; k = j; }
                        }
                        crossing = crossing.SelectObj(k + 1);
                    }
                    crossing.GetRegionPoints(out HRow, out HCol);
                    if (HRow.Length > 0)
                    {
                        if (CheckLength - 1 == i)
                        {
                            Collid4Y = HCol[0];
                        }
                        // This compares against the taught row RrowBegin4, not the transformed
                        // rowBegin4.
                        if (Math.Abs(HRow[0] - RrowBegin4) < 2)
                        {
                            Indexnum++;
                        }
                        ColidLen4=(int)HMisc.DistancePp(HRow[0],HCol[0],HRow[HRow.Length-1],HCol[HCol.Length-1]);
                        ColidLen40 = ColidLen40 + ColidLen4;
                        Listcolid.Add(ColidLen4);
                    }
                }
                if(Collid0col != 0)
                {
                    if(Collid4Y != 0)
                    {
                        Arglen1 = Collid4Y - Collid0col;
                    }
                }
                // Integer mean, falling back to the plain sum, which is zero, when no slice hit
                // the glue.
                if (Listcolid.Count > 0) ArgCollid1 = ColidLen40 / Listcolid.Count;
                else ArgCollid1 = ColidLen40;
                UI_LineAGcheck.Instance.cTextBox4.TextStr = (ArgCollid1 * Scalepix).ToString();
                UI_LineAGcheck.Instance.cTextBox7.TextStr = (Arglen1 * Scalepix).ToString();

                // Worked example: ArgCollid0 300 and a step of 5 give Commlength 60. More than 75
                // slices must then start on the top row, and MaxCollid must differ from Arglen1 by
                // over 120 pixels, before the check fails.
                if (Indexnum > Commlength + 15 && Math.Abs(MaxCollid - Arglen1) > 120)
                {
                    if (UI_LineAGcheck.Instance.Visible)
                        UI_LineAGcheck.Instance.hWindow_Final1.DispObj(tempregion, "red");
                    else
                    {
                        if (!Operatoolrun)
                        {
                            if (tempregion != null && tempregion.IsInitialized())
                                GetImageWindowControl().hwc_imageWindow.DispObj(tempregion, "red");
                        }
                       
                    }
                    // The failing region is published and painted on ResultImage, while the text
                    // goes both to the log window and to sts.
                    AddOutPutParam("CF下台阶上边沿超出检测范围", DataType.HRegion.ToString(), tempregion);
                    UI_Out.M_instance.Output("CF下台阶上边沿超出检测范围", Color.Red);

                    sts += "/CF下台阶上边沿超出检测范围";
                    PaintRgb(tempregion, 255, 0, 0);
                    CheckIN = false;
                }
                #endregion
                hHomMat2D = null;
                return CheckIN;

            }
            catch (Exception ex)
            {
                
                sts = "CF台阶下表面检测异常，请重新绘制，并调整参数";
                Log.SaveError(ex);
                return false;
            }
        }
        #region 偏移检测
        private List<HXLDCont> Genxld(double rowBegin0, double colBegion0, double rowEnd0, double colEnd0)
        {
            // Returns the four sides of the rectangle as two-point contours, in the order left,
            // bottom, right, top. The list returned is the shared hRConts, which is cleared on
            // every call, so a caller must finish with it before calling again. On error it comes
            // back empty.
            try
            {
                if (hRConts == null) hRConts = new List<HXLDCont>(); else hRConts.Clear();
                HXLDCont hXLD = new HXLDCont();

                hXLD.GenContourPolygonXld(new HTuple(rowBegin0, rowEnd0), new HTuple(colBegion0, colBegion0));
                hRConts.Add(hXLD);
                HXLDCont hXLD1 = new HXLDCont();
                hXLD1.GenContourPolygonXld(new HTuple(rowEnd0, rowEnd0), new HTuple(colBegion0, colEnd0));
                hRConts.Add(hXLD1);
                HXLDCont hXLD2 = new HXLDCont();
                hXLD2.GenContourPolygonXld(new HTuple(rowEnd0, rowBegin0), new HTuple(colEnd0, colEnd0));
                hRConts.Add(hXLD2);
                HXLDCont hXLD3 = new HXLDCont();
                hXLD3.GenContourPolygonXld(new HTuple(rowBegin0, rowBegin0), new HTuple(colEnd0, colBegion0));
                hRConts.Add(hXLD3);
                return hRConts;
            }
            catch (Exception ex)
            {
                if (hRConts == null) hRConts = new List<HXLDCont>(); else hRConts.Clear();
                Log.SaveError(ex);
                return hRConts;
            }

        }
        private bool CheckPic1(out string strshow)
        {
            // Same side test as CheckPic, written with an index loop and declared locals instead
            // of inline out variables.
            try
            {
                strshow = string.Empty;
                bool Runexstate = true;
                Aear2 = 0;
                int Icount = 0;
                double p0Area, p0Row;
                double p0Column = 0;
                double p0Area2, p0Row2;
                HRegion threshold3 = new HRegion();
                #region 测距检测
                hRConts = Genxld(rowBegin4, colBegion4, rowEnd4, colEnd4);
                for (int i = 0; i < hRConts.Count; i++)
                {
                    threshold3 = Cholidregion4.Intersection((HRegion)hRConts[i]);

                    p0Area = threshold3.AreaCenter(out p0Row, out p0Column);
                    if (p0Area > 0 && (Math.Abs(p0Row - rowBegin4) > Polarizerds))
                    {
                        if (UI_LineAGcheck.Instance.Visible)
                            UI_LineAGcheck.Instance.hWindow_Final1.DispObj(threshold3, "red");
                        else
                        {
                            if (!Operatoolrun)
                            {
                                if (threshold3 != null && threshold3.IsInitialized())
                                    GetImageWindowControl().hwc_imageWindow.DispObj(threshold3, "red");
                            }
                        }
                        AddOutPutParam("CF台阶下表面超出点胶区域", DataType.HRegion.ToString(), threshold3);
                        PaintRgb(threshold3, 255, 0, 0);
                        Icount++;
                    }
                    else
                    {
                        tempregion = threshold3;
                    }
                }
                if (Icount > 0)
                {
                    strshow += "/CF台阶下表面超出点胶区域";
                    UI_Out.M_instance.Output("CF台阶下表面超出点胶区域", Color.Red);
                    Runexstate = false;
                }

                else
                {
                    Aear2 = Cholidregion4.AreaCenter(out p0Area2, out p0Row2);
                }
                #endregion
                return Runexstate;
            }
            catch (Exception ex)
            {
                strshow = "CF台阶下表面检测异常，请重新绘制，并调整参数";
                Log.SaveError(ex);
                return false;
            }
        }
        private bool CheckPic(out string strshow)
        {
            // Tests whether the lower-step glue crosses the lower rectangle's border. Each side
            // from Genxld is intersected with Cholidregion4. A non-empty crossing whose centre row
            // is more than Polarizerds from rowBegin4 is shown, painted red, output and counted.
            // Example with rowBegin4 500 and Polarizerds 5: a top-side crossing centred at row 500
            // passes, while a crossing centred at row 560 fails. Aear2 receives the glue area only
            // when nothing failed; otherwise it stays 0.
            strshow = string.Empty;
            HRegion threshold3 = new HRegion();
            try
            {
                bool Runexstate = true;
                Aear2 = 0;
                int Icount = 0;
                #region 测距检测
                hRConts = Genxld(rowBegin4, colBegion4, rowEnd4, colEnd4);
                foreach (HXLDCont item in hRConts)
                {
                    // Each contour is converted to a region, so the intersection keeps only glue
                    // pixels lying on that side line.
                    HRegion edge = (HRegion)item;
                    threshold3 = Cholidregion4.Intersection(edge);

                    double p0Area = threshold3.AreaCenter(out double p0Row, out double p0Column);

                    if (p0Area > 0 && Math.Abs(p0Row - rowBegin4) > Polarizerds)
                    {
                        if (UI_LineAGcheck.Instance.Visible)
                            UI_LineAGcheck.Instance.hWindow_Final1.DispObj(threshold3, "red");
                        else
                        {
                            if (!Operatoolrun)
                            {
                                if (threshold3 != null && threshold3.IsInitialized())
                                    GetImageWindowControl().hwc_imageWindow.DispObj(threshold3, "red");
                            }
                        }
                        AddOutPutParam("CF台阶下表面超出点胶区域", DataType.HRegion.ToString(), threshold3);
                        PaintRgb(threshold3, 255, 0, 0);
                        Icount++;
                    }
                    else
                    {
                        // Passing crossings are kept in tempregion for CheckColid to draw, and the
                        // last one wins.
                        tempregion = threshold3;
                    }
                }
                if (Icount > 0)
                {
                    strshow += "/CF台阶下表面超出点胶区域";
                    UI_Out.M_instance.Output("CF台阶下表面超出点胶区域", Color.Red);
                    Runexstate = false;
                }

                else
                {
                    Aear2 = Cholidregion4.AreaCenter(out double p0Area2, out double p0Row2);
                }
                #endregion
                return Runexstate;
            }
            catch (Exception ex)
            {
                strshow = "CF台阶下表面检测异常，请重新绘制，并调整参数";
                Log.SaveError(ex);
                return false;
            }
            finally
            {
                threshold3.Dispose();
            }
        }
        #endregion

        internal void PaintRgb(HRegion paintRegion,double r,double g,double b)
        {
            // Draws the outline of paintRegion onto ResultImage in the given colour. A
            // single-channel image is painted once per channel value and recombined into three
            // channels, so the first call turns a gray result into colour. A three-channel image
            // is painted with all three values at once. Any other channel count is left unchanged,
            // and errors such as a null ResultImage are logged.
            HImage hImagered = new HImage();
            HImage hImagegreen= new HImage();
            HImage hImageblue = new HImage();
            try
            {
                if ((int)ResultImage.CountChannels() == 1)
                {
                    // The "margin" mode paints only the region's border, not its interior.
                    hImagered = ResultImage.PaintRegion(paintRegion, r, "margin");
                    hImagegreen = ResultImage.PaintRegion(paintRegion, g, "margin");
                    hImageblue = ResultImage.PaintRegion(paintRegion, b, "margin");
                    ResultImage = hImagered.Compose3(hImagegreen, hImageblue);
                }
                else
                {
                    if((int)ResultImage.CountChannels() == 3)
                    {
                        ResultImage = ResultImage.PaintRegion(paintRegion, new HTuple(r, g, b), "margin");
                    }
                }
            }
            catch(Exception e)
            {
                Log.SaveError(e);
            }
            finally
            {
                hImagered.Dispose();
                hImagegreen.Dispose();
                hImageblue.Dispose();
            }
        }
        #endregion
        #region 模块执行  
        /// <summary>
        /// 图像执行
        /// </summary>
        /// <returns>返回结果</returns>
        public override Boolean ExeModule()
        {
            // Runs one inspection and returns the pass state, which is also published as the
            // run-state output and as RunStatic. strshow collects every failure message, and any
            // non-empty text fails the run at the end, so a check that only appends a message
            // still counts as a failure.
            string strshow;
            try
            {
                RunStatic = true;
                DelectOutput();
                bool Runexstate = true;
                if (UI_LineAGcheck.Instance.Visible) UI_LineAGcheck.Instance.label29.Text = "- - -";
                strshow = string.Empty;
                commonResult = new CommonResult();
                // With CheckOk set, the module writes a fixed OK result with zero offsets into
                // ResultsDic and returns before any image is touched.
                if (CheckOk)
                {
                    if (unitCell == null)
                    {
                        unitCell = GetJoeName();
                    }
                    if (ResultsList == null) ResultsList = new List<CommonResult>();
                    if (ResultsList.Count > 0) ResultsList.Clear();
                    // ResultsDic maps module names to result lists. This module's entry is created
                    // once, then cleared and pointed at ResultsList on each run.
                    if (unitCell.ResultsDic == null) unitCell.ResultsDic = new Dictionary<string, List<CommonResult>>();
                    if (!unitCell.ResultsDic.ContainsKey(ModuleParam.ModuleName))
                    {
                        unitCell.ResultsDic.Add(ModuleParam.ModuleName, this.ResultsList);
                    }
                    else
                    {
                        unitCell.ResultsDic[ModuleParam.ModuleName].Clear();
                    }
                    commonResult.str = "OK";
                    commonResult.ResuleCheck = true;
                    commonResult.Q_COL = 0;
                    commonResult.Q_ROW = 0;

                    ResultsList.Add(commonResult);
                    unitCell.ResultsDic[ModuleParam.ModuleName] = this.ResultsList;

                    RunStatic = true;
                    return true;
                }
                // Without the editor instance, the run fails before any data is read.
                if (UI_LineAGcheck.Instance == null)
                {
                    switch (Machine.language)
                    {
                        case Language.Chinese:
                            UI_Out.M_instance.OutputMsg("No Instance", Color.Red);
                            break;
                        case Language.English:
                            UI_Out.M_instance.OutputMsg("未实例，需要重新配置参数", Color.Red);
                            break;
                        case Language.Japanese:
                            UI_Out.M_instance.OutputMsg("未インスタンス、パラメータ再設定必要", Color.Red);
                            break;
                    }
                    AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                    RunStatic = false;
                    return false;
                }               
                // Getdata returns false when no input image was fetched, so the later null check
                // on inputImage does not normally trigger.
                if (!Getdata())
                {
                    switch (Machine.language)
                    {
                        case Language.Chinese:
                            UI_Out.M_instance.OutputMsg("Get data error", Color.Red);
                            break;
                        case Language.English:
                            UI_Out.M_instance.OutputMsg("获取数据异常", Color.Red);
                            break;
                        case Language.Japanese:
                            UI_Out.M_instance.OutputMsg("データ取得異常", Color.Red);
                            break;
                    }
                    AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                    RunStatic = false;
                    return false;
                }                 
                // ResultImage starts as a copy of the input, so painting never alters inputImage.
                ResultImage = inputImage.Clone();
                if (ResultsList == null) ResultsList = new List<CommonResult>();
                if (ResultsList.Count > 0) ResultsList.Clear();
                if (unitCell.ResultsDic == null) unitCell.ResultsDic = new Dictionary<string, List<CommonResult>>();
                if (!unitCell.ResultsDic.ContainsKey(ModuleParam.ModuleName))
                {
                    unitCell.ResultsDic.Add(ModuleParam.ModuleName, this.ResultsList);
                }
                else
                {
                    unitCell.ResultsDic[ModuleParam.ModuleName].Clear();
                }
                // Defects from the previous run are dropped here.
                temprengion.Clear();
                if (inputImage == null)
                {
                    switch (Machine.language)
                    {
                        case Language.Chinese:
                            UI_Out.M_instance.Output("Image error", Color.Red);
                            break;
                        case Language.English:
                            UI_Out.M_instance.Output("输入图像有误", Color.Red);
                            break;
                        case Language.Japanese:
                            UI_Out.M_instance.Output("入力画像エラー", Color.Red);
                            break;
                    }
                    AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                    RunStatic = false;
                    return false;
                }
                #region 定位仿射
                // A non-zero pose row means following is on, and a rigid transform from
                // templatePose[0] to point1 moves the taught corners. Only the two corner points
                // are mapped, and GenRectangle1 later rebuilds an axis-parallel box from them, so
                // a rotation shifts and resizes the box but never tilts it. Example: a pure shift
                // of 10 rows and 5 columns moves taught corners (100,200)-(300,400) to
                // (110,205)-(310,405).
                if (point1.Point.X != 0)
                {
                    HOperatorSet.VectorAngleToRigid(templatePose[0].Point.X, templatePose[0].Point.Y, templatePose[0].U, point1.Point.X, point1.Point.Y, point1.U, out HTuple homMat2D);
                    // Each corner set is transformed only if its rectangle already exists. An
                    // error reports which rectangle failed and ends the run.
                    if (region0 != null && region0.IsInitialized())
                    {

                        try
                        {
                            HOperatorSet.AffineTransPixel(homMat2D, RrowBegin0, RcolBegion0, out HTuple beginRow, out HTuple beginColumn);
                            HOperatorSet.AffineTransPixel(homMat2D, RrowEnd0, RcolEnd0, out HTuple endRow, out HTuple endColumn);
                            rowBegin0 = beginRow;
                            colBegion0 = beginColumn;
                            rowEnd0 = endRow;
                            colEnd0 = endColumn;
                        }
                        catch (Exception ex)
                        {
                            Log.SaveError(ex);
                            if (UI_LineAGcheck.Instance.Visible)
                            {
                                switch (Machine.language)
                                {
                                    case Language.Chinese:
                                        UI_LineAGcheck.Instance.label29.Text = "Max affine region error ,please check it";
                                        break;
                                    case Language.English:
                                        UI_LineAGcheck.Instance.label29.Text = "最大框仿射异常，可重新绘制最大框或者确认跟随坐标是否正确";
                                        break;
                                    case Language.Japanese:
                                        UI_LineAGcheck.Instance.label29.Text = "最大枠アフィン異常、再描画または座標確認を推奨";
                                        break;
                                }
                            }
                            AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);

                            switch (Machine.language)
                            {
                                case Language.Chinese:
                                    UI_Out.M_instance.Output("Max affine region error ,please check it", Color.Red);
                                    break;
                                case Language.English:
                                    UI_Out.M_instance.Output("最大框仿射异常，可重新绘制最大框或者确认跟随坐标是否正确", Color.Red);
                                    break;
                                case Language.Japanese:
                                    UI_Out.M_instance.Output("最大枠アフィン異常、再描画または座標確認を推奨", Color.Red);
                                    break;
                            }
                            homMat2D.Dispose();
                            homMat2D = null;
                            RunStatic = false;
                            return false;
                        }

                    }
                    if (region3 != null && region3.IsInitialized())
                    {
                        try
                        {
                            HOperatorSet.AffineTransPixel(homMat2D, RrowBegin3, RcolBegion3, out HTuple beginRow, out HTuple beginColumn);
                            HOperatorSet.AffineTransPixel(homMat2D, RrowEnd3, RcolEnd3, out HTuple endRow, out HTuple endColumn);
                            rowBegin3 = beginRow;
                            colBegion3 = beginColumn;
                            rowEnd3 = endRow;
                            colEnd3 = endColumn;
                        }
                        catch (Exception ex)
                        {
                            Log.SaveError(ex);
                            if (UI_LineAGcheck.Instance.Visible)
                            {
                                switch (Machine.language)
                                {
                                    case Language.Chinese:
                                        UI_LineAGcheck.Instance.label29.Text = "CF top affine error,please check it";
                                        break;
                                    case Language.English:
                                        UI_LineAGcheck.Instance.label29.Text = "CF上台阶仿射异常，可重新绘制检测框或者确认跟随坐标是否正确";
                                        break;
                                    case Language.Japanese:
                                        UI_LineAGcheck.Instance.label29.Text = "CF段差アフィン異常、最大枠再描画または座標確認を推奨";
                                        break;
                                }
                            }
                            AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                            switch (Machine.language)
                            {
                                case Language.Chinese:
                                    UI_Out.M_instance.Output("CF top affine error,please check it", Color.Red);
                                    break;
                                case Language.English:
                                    UI_Out.M_instance.Output("CF上台阶仿射异常，可重新绘制最大框或者确认跟随坐标是否正确", Color.Red);
                                    break;
                                case Language.Japanese:
                                    UI_Out.M_instance.Output("CF段差アフィン異常、検出枠再描画または座標確認を推奨", Color.Red);
                                    break;
                            }
                            homMat2D.Dispose();
                            homMat2D = null;
                            RunStatic = false;
                            return false;
                        }

                    }
                    if (region4 != null && region4.IsInitialized())
                    {
                        try
                        {
                            HOperatorSet.AffineTransPixel(homMat2D, RrowBegin4, RcolBegion4, out HTuple beginRow, out HTuple beginColumn);
                            HOperatorSet.AffineTransPixel(homMat2D, RrowEnd4, RcolEnd4, out HTuple endRow, out HTuple endColumn);
                            rowBegin4 = beginRow;
                            colBegion4 = beginColumn;
                            rowEnd4 = endRow;
                            colEnd4 = endColumn;
                        }
                        catch (Exception ex)
                        {
                            Log.SaveError(ex);
                            if (UI_LineAGcheck.Instance.Visible)
                            {
                                switch (Machine.language)
                                {
                                    case Language.Chinese:
                                        UI_LineAGcheck.Instance.label29.Text = "CF bottom affine error,please check it";
                                        break;
                                    case Language.English:
                                        UI_LineAGcheck.Instance.label29.Text = "CF下台阶仿射异常，可重新绘制检测框或者确认跟随坐标是否正确";
                                        break;
                                    case Language.Japanese:
                                        UI_LineAGcheck.Instance.label29.Text = "CF段差下りアフィン異常、検出枠再描画または座標確認を推奨";
                                        break;
                                }
                            }
                            AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                            switch (Machine.language)
                            {
                                case Language.Chinese:
                                    UI_Out.M_instance.Output("CF bottom affine error,please check it", Color.Red);
                                    break;
                                case Language.English:
                                    UI_Out.M_instance.Output("CF下台阶仿射异常，可重新绘制最大框或者确认跟随坐标是否正确", Color.Red);
                                    break;
                                case Language.Japanese:
                                    UI_Out.M_instance.Output("CF段差下りアフィン異常、検出枠再描画または座標確認を推奨", Color.Red);
                                    break;
                            }
                            homMat2D.Dispose();
                            homMat2D = null;
                            RunStatic = false;
                            return false;
                        }

                    }
                    if (final_region != null && final_region.IsInitialized())
                    {
                        try
                        {
                            // With ColidFollow, the mask is replaced by its copy moved with the
                            // same transform.
                            if (ColidFollow)
                            {
                                HOperatorSet.AffineTransRegion(this.final_region, out HObject affineRegion, homMat2D, "nearest_neighbor");
                                final_region = new HRegion(affineRegion);
                                affineRegion.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.SaveError(ex);
                            if (UI_LineAGcheck.Instance.Visible)
                            {
                                switch (Machine.language)
                                {
                                    case Language.Chinese:
                                        UI_LineAGcheck.Instance.label29.Text = "Shielded region error,please check it";
                                        break;
                                    case Language.English:
                                        UI_LineAGcheck.Instance.label29.Text = "屏蔽区域异常，请确保屏蔽区域有效";
                                        break;
                                    case Language.Japanese:
                                        UI_LineAGcheck.Instance.label29.Text = "マスク領域異常、有効性を確認してください";
                                        break;
                                }
                            }
                            AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                            switch (Machine.language)
                            {
                                case Language.Chinese:
                                    UI_Out.M_instance.Output("Shielded region error,please check it", Color.Red);
                                    break;
                                case Language.English:
                                    UI_Out.M_instance.Output("屏蔽区域异常，请确保屏蔽区域有效", Color.Red);
                                    break;
                                case Language.Japanese:
                                    UI_Out.M_instance.Output("マスク領域異常、有効性を確認してください", Color.Red);
                                    break;
                            }
                            homMat2D.Dispose();
                            homMat2D = null;
                            RunStatic = false;
                            return false;
                        }

                    }
                    // The matrix is released once all corner sets and the mask have been handled.
                    homMat2D.Dispose();
                    homMat2D = null;
                }
                else
                {
                    // Without a pose, the working corners are plain copies of the taught ones.
                    if (region0 != null && region0.IsInitialized())
                    {

                        rowBegin0 = RrowBegin0;
                        colBegion0 = RcolBegion0;
                        rowEnd0 = RrowEnd0;
                        colEnd0 = RcolEnd0;

                    }
                    if (region3 != null && region3.IsInitialized())
                    {

                        rowBegin3 = RrowBegin3;
                        colBegion3 = RcolBegion3;
                        rowEnd3 = RrowEnd3;
                        colEnd3 = RcolEnd3;

                    }
                    if (region4 != null && region4.IsInitialized())
                    {

                        rowBegin4 = RrowBegin4;
                        colBegion4 = RcolBegion4;
                        rowEnd4 = RrowEnd4;
                        colEnd4 = RcolEnd4;

                    }
                }
                #endregion
                #region 框合成
                try
                {
                    // The rectangles are rebuilt from the working corners, and a failure for any
                    // of them ends the run with a message.
                    region0.GenRectangle1(rowBegin0, colBegion0, rowEnd0, colEnd0);
                }
                catch (Exception ex)
                {
                    Log.SaveError(ex);

                    switch (Machine.language)
                    {
                        case Language.Chinese:
                            UI_Out.M_instance.Output("Error to draw max region", Color.Red);
                            break;
                        case Language.English:
                            UI_Out.M_instance.Output("绘制最大检测框异常", Color.Red);
                            break;
                        case Language.Japanese:
                            UI_Out.M_instance.Output("最大検出枠描画異常", Color.Red);
                          
                            break;
                    }
                    AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                    if (UI_LineAGcheck.Instance.Visible)
                    {
                        switch (Machine.language)
                        {
                            case Language.Chinese:
                                UI_LineAGcheck.Instance.label29.Text = "Error to draw max region";
                                break;
                            case Language.English:
                                UI_LineAGcheck.Instance.label29.Text = "绘制最大检测框异常，可重新绘制";
                                break;
                            case Language.Japanese:
                                UI_LineAGcheck.Instance.label29.Text = "最大検出枠描画異常、再描画を推奨";
                                break;
                        }
                    }
                    RunStatic = false;
                    return false;
                }

                try
                {
                    region3.GenRectangle1(rowBegin3, colBegion3, rowEnd3, colEnd3);
                }
                catch (Exception ex)
                {
                    Log.SaveError(ex);
                    switch (Machine.language)
                    {
                        case Language.Chinese:
                            UI_Out.M_instance.Output("CF top region error", Color.Red);
                            break;
                        case Language.English:
                            UI_Out.M_instance.Output("绘制CF上台阶检测框异常", Color.Red);
                            break;
                        case Language.Japanese:
                            UI_Out.M_instance.Output("CF段差上り検出枠描画異常", Color.Red);
                            break;
                    }
                    AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                    if (UI_LineAGcheck.Instance.Visible)
                    {
                        switch (Machine.language)
                        {
                            case Language.Chinese:
                                UI_LineAGcheck.Instance.label29.Text = "CF top region error";
                                break;
                            case Language.English:
                                UI_LineAGcheck.Instance.label29.Text = "绘制绘制CF上台阶检测框异常，可重新绘制";
                                break;
                            case Language.Japanese:
                                UI_LineAGcheck.Instance.label29.Text = "CF段差上り検出枠描画異常、再描画を推奨";
                                break;
                        }
                    }
                    return false;
                }

                try
                {
                    region4.GenRectangle1(rowBegin4, colBegion4, rowEnd4, colEnd4);
                }
                catch (Exception ex)
                {
                    Log.SaveError(ex);
                    switch (Machine.language)
                    {
                        case Language.Chinese:
                            UI_LineAGcheck.Instance.label29.Text = "CF top region error";
                            break;
                        case Language.English:
                            UI_Out.M_instance.Output("绘制CF下台阶检测框异常", Color.Red);
                            break;
                        case Language.Japanese:
                            UI_Out.M_instance.Output("CF段差下り検出枠描画異常", Color.Red);
                            break;
                    }
                    AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                    if (UI_LineAGcheck.Instance.Visible)
                    {
                        switch (Machine.language)
                        {
                            case Language.Chinese:
                                UI_LineAGcheck.Instance.label29.Text = "CF bottom region error";
                                break;
                            case Language.English:
                                UI_LineAGcheck.Instance.label29.Text = "绘制绘制CF下台阶检测框异常，可重新绘制";
                                break;
                            case Language.Japanese:
                                UI_LineAGcheck.Instance.label29.Text = "CF段差下り検出枠描画異常、再描画を推奨";
                                break;
                        }
                    }
                    RunStatic = false;
                    return false;
                }

                try
                {
                    // With Colidcheck off, the mask is removed from all three rectangles before
                    // thresholding. With it on, the mask is removed from each threshold result
                    // further down. An empty mask area tuple skips both.
                    if (final_region != null && final_region.IsInitialized() && final_region.Area.Length > 0)
                    {
                        if (!Colidcheck)
                        {
                            region0 = region0.Difference(final_region);
                            region3 = region3.Difference(final_region);
                            region4 = region4.Difference(final_region);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.SaveError(ex);
                    AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                    RunStatic = false;
                    switch (Machine.language)
                    {
                        case Language.Chinese:
                            UI_Out.M_instance.Output("Mask region error", Color.Red);
                            UI_LineAGcheck.Instance.label29.Text = "Mask region error";
                            break;
                        case Language.English:
                            UI_Out.M_instance.Output("屏蔽区域异常，请确保屏蔽区域是否有效", Color.Red);
                            UI_LineAGcheck.Instance.label29.Text = "屏蔽区域异常，请确保屏蔽区域是否有效";
                            break;
                        case Language.Japanese:
                            UI_Out.M_instance.Output("マスク領域異常、有効性を確認してください", Color.Red);
                            UI_LineAGcheck.Instance.label29.Text = "マスク領域異常、有効性を確認してください";
                            break;
                    }
                    return false;
                }


                #endregion
                #region 检测
                #region 胶体检测上Max
                if (region0 != null && region0.IsInitialized())
                {
                    try
                    {
                        HRegion differenceregion = new HRegion();
                        try
                        {
                            // When the max rectangle reaches below the lower step's top row, the
                            // part below that row is cut off, so the max-region glue search stops
                            // at rowEnd4. Example: rowEnd0 800 and rowEnd4 700 leave rows up to
                            // 700. Otherwise differenceregion stays unbuilt, and if ReduceDomain
                            // rejects it, the catch falls back to the whole of region0.
                            if (rowEnd0 - rowEnd4 > 0)
                            {
                                differenceregion.GenRectangle1(rowEnd4, colBegion0, rowEnd0, colEnd0);
                                differenceregion = region0.Difference(differenceregion);
                            }
                            reducedImage0 = inputImage.ReduceDomain(differenceregion);
                            differenceregion.Dispose();
                        }
                        catch
                        {
                            reducedImage0 = inputImage.ReduceDomain(region0);
                            differenceregion.Dispose();
                        }

                        threshold0 = reducedImage0.Threshold(Minthron, Maxthron);
                        if (final_region != null && final_region.IsInitialized() && final_region.Area.Length > 0)
                        {
                            if (Colidcheck)
                            {
                                threshold0 = threshold0.Difference(final_region);
                            }
                        }
                        threshold0 = threshold0.Connection();
                        // Glue blobs are the connected components whose area lies in the
                        // tolMinacear to tolMaxacear window. Their count chooses between missing
                        // glue (0), breakage (more than 1) and the side tests (exactly 1).
                        Cholidregion0 = threshold0.SelectShape("area", "and", tolMinacear, tolMaxacear);
                        Aear0 = Cholidregion0.CountObj();
                        tolAear = 0;
                        with = heigh = 0;

                        if (Aear0 == 0)
                        {
                            switch (Machine.language)
                            {
                                case Language.Chinese:
                                    strshow += "No glue";

                                    UI_Out.M_instance.Output("No glue", Color.Red);
                                    break;
                                case Language.English:
                                    strshow += "未涂胶";

                                    UI_Out.M_instance.Output("未涂胶", Color.Red);
                                    break;
                                case Language.Japanese:
                                    strshow += "未塗布";

                                    UI_Out.M_instance.Output("未塗布", Color.Red);
                                    break;
                            }


                            RunStatic = false;
                            Runexstate = false;
                        }
                        else
                        {
                            HRegion stepBand = new HRegion();
                            HRegion leftExit = new HRegion();
                            HRegion rightExit = new HRegion();
                            // When a lower-step rectangle exists, the largest blob is re-examined
                            // around the step. An 11-row band centred on rowBegin4 across the max
                            // rectangle is thresholded. Erosion by a 1x11 rectangle then dilation
                            // by 11x11 marks the pieces spanning the band's full height, and the
                            // difference keeps the thinner pieces. Those are cut out of the
                            // largest blob, which is re-thresholded, closed with radius 3, opened
                            // with 1x20 and split into components, so glue separated along the
                            // step shows up as several blobs.
                            if (region4 != null && region4.IsInitialized())
                            {
                                double maxarea0 = 0;
                                for (int i = 0; i < Aear0; i++)
                                {
                                    double area0 = Cholidregion0.SelectObj(i + 1).AreaCenter(out double areaRow0, out double areaCol0);
                                    if (maxarea0 < area0)
                                    {
                                        maxarea0 = area0;
                                        tempregion = Cholidregion0.SelectObj(i + 1);
                                    }
                                }
                                stepBand.GenRectangle1(rowBegin4 - 5, colBegion0, rowBegin4 + 5, colEnd0);
                                // The exit windows are 51 rows by 11 columns at the left and right
                                // ends of the max rectangle, centred on the step row. Glue may
                                // leave the rectangle only through them.
                                leftExit.GenRectangle1(rowBegin4 - 25, colBegion0, rowBegin4 + 25, colBegion0 + 10);
                                rightExit.GenRectangle1(rowBegin4 - 25, colEnd0 - 10, rowBegin4 + 25, colEnd0);
                                reducedImage0 = inputImage.ReduceDomain(stepBand);
                                threshold1 = reducedImage0.Threshold(Minthron, Maxthron);
                                threshold2 = threshold1.ErosionRectangle1(1, 11);
                                threshold2 = threshold2.DilationRectangle1(11, 11);
                                threshold1 = threshold1.Difference(threshold2);
                                threshold0 = tempregion.Difference(threshold1);
                                reducedImage0 = inputImage.ReduceDomain(threshold0);
                                threshold0 = reducedImage0.Threshold(Minthron, Maxthron);
                                threshold0 = threshold0.ClosingCircle(3);
                                threshold0 = threshold0.OpeningRectangle1(1, 20);
                                threshold0 = threshold0.Connection();
                                Cholidregion0 = threshold0.SelectShape("area", "and", tolMinacear, tolMaxacear);
                                Aear0 = Cholidregion0.CountObj();
                            }
                            // On breakage, every blob whose area differs from the largest becomes
                            // a defect, so two equally large pieces are both left out.
                            if (Aear0 > 1)
                            {
                                switch (Machine.language)
                                {
                                    case Language.Chinese:
                                        strshow += "Breaking of glue";
                                        UI_Out.M_instance.Output("Breaking of glue", Color.Red);
                                        break;
                                    case Language.English:
                                        strshow += "整体胶体断胶/散点";
                                        UI_Out.M_instance.Output("整体胶体断胶/散点", Color.Red);
                                        break;
                                    case Language.Japanese:
                                        strshow += "全体断膠/散点";
                                        UI_Out.M_instance.Output("全体断膠/散点", Color.Red);
                                        break;
                                }
                                Runexstate = false;
                                double maxArea = 0;
                                for (int i = 0; i < Cholidregion0.CountObj(); i++)
                                {
                                    // After this loop tolAear holds the area of the last blob,
                                    // which is the value later reported for a breakage run.
                                    tolAear = Cholidregion0.SelectObj(i + 1).Area;
                                    if (maxArea < tolAear) maxArea = tolAear;
                                }
                                for (int i = 0; i < Cholidregion0.CountObj(); i++)
                                {
                                    if (maxArea != Cholidregion0.SelectObj(i + 1).Area)
                                        temprengion.Add(Cholidregion0.SelectObj(i + 1));
                                }
                            }
                            else
                            {
                                // With a single blob, each side of the max rectangle is
                                // intersected with the glue. A non-empty crossing passes only when
                                // its centre lies in exactly one exit window. Example: glue
                                // leaving the left side 10 rows below rowBegin4 has its crossing
                                // centre in leftExit and passes. A crossing 40 rows away, or one
                                // on the top or bottom side, fails.
                                int outCount = 0;
                                HRegion threshold3 = new HRegion();
                                hRConts = Genxld(rowBegin0, colBegion0, rowEnd0, colEnd0);
                                for (int z = 0; z < hRConts.Count; z++)
                                {
                                    threshold3 = Cholidregion0.Intersection((HRegion)hRConts[z]);
                                    double p0Area = threshold3.AreaCenter(out double p0Row, out double p0Column);
                                    int inLeft = leftExit.TestRegionPoint(p0Row, p0Column);
                                    int inRight = rightExit.TestRegionPoint(p0Row, p0Column);
                                    // TestRegionPoint returns 1 inside and 0 outside, so the sum
                                    // is 1 only for a centre inside one window and not the other.
                                    if (p0Area > 0 && inLeft + inRight != 1)
                                    {
                                        if (UI_LineAGcheck.Instance.Visible)
                                            UI_LineAGcheck.Instance.hWindow_Final1.DispObj(threshold3, "red");
                                        else
                                        {
                                            if (!Operatoolrun)
                                            {
                                                if (threshold3 != null && threshold3.IsInitialized())
                                                    GetImageWindowControl().hwc_imageWindow.DispObj(threshold3, "red");
                                            }
                                        }
                                        AddOutPutParam("整体胶路超出点胶区域", DataType.HRegion.ToString(), threshold3);
                                        outCount++;
                                        PaintRgb(threshold3, 255, 0, 0);
                                    }
                                }
                                if (outCount > 0)
                                {
                                    switch (Machine.language)
                                    {
                                        case Language.Chinese:
                                            strshow += "/Outting of glue";
                                            UI_Out.M_instance.Output("Outting of glue", Color.Red);
                                            break;
                                        case Language.English:
                                            strshow += "/整体胶路超出点胶区域";
                                            UI_Out.M_instance.Output("整体胶路超出点胶区域", Color.Red);
                                            break;
                                        case Language.Japanese:
                                            strshow += "/全体接着路が塗布範囲を超えました";
                                            UI_Out.M_instance.Output("全体接着路が塗布範囲を超えました", Color.Red);
                                            break;
                                    }
                                    Runexstate = false;
                                }
                                else
                                {
                                    try
                                    {
                                        // Hole search on the camera image restricted to the filled
                                        // glue. Bright pixels from Kminthron to 255 are grouped
                                        // into blobs, and blobs with area from Kminacear to
                                        // tolMaxacear and circularity from KminCir to 1 count as
                                        // holes. The -1 substitutions are written back into the
                                        // fields, so they persist for later runs.
                                        if (Kongbool)
                                        {
                                            if ((OriginImage != null) && OriginImage.IsInitialized())
                                            {
                                                HImage image = OriginImage.ReduceDomain((Cholidregion0).FillUp());
                                                if (Kminthron == -1) Kminthron = 150;
                                                HRegion threshold4 = image.Threshold(Kminthron, 255);
                                                threshold4 = threshold4.Connection();
                                                if (Kminacear == -1) Kminacear = 200;
                                                threshold4 = threshold4.SelectShape("area", "and", Kminacear, tolMaxacear);
                                                threshold4 = threshold4.SelectShape("circularity", "and", KminCir, 1);
                                                if (threshold4.CountObj() > 0)
                                                {
                                                    temprengion.Add(threshold4);
                                                    switch (Machine.language)
                                                    {
                                                        case Language.Chinese:
                                                            strshow += "/Hole";
                                                            UI_Out.M_instance.Output("Hole", Color.Red);
                                                            break;
                                                        case Language.English:
                                                            strshow += "/胶体空洞";
                                                            UI_Out.M_instance.Output("胶体空洞", Color.Red);
                                                            break;
                                                        case Language.Japanese:
                                                            strshow += "/接着剤空洞";
                                                            UI_Out.M_instance.Output("接着剤空洞", Color.Red);
                                                            break;
                                                    }
                                                    Runexstate = false;
                                                }
                                                image.Dispose();
                                                threshold4.Dispose();
                                            }
                                        }
                                        // Area, centre and extents of the single blob are measured
                                        // only when the side test passed. After a side failure,
                                        // tolAear, heigh and with stay 0.
                                        tolAear = Cholidregion0.AreaCenter(out H_Row, out H_Col);
                                        heigh = Cholidregion0.HeightWidthRatio(out with, out radiu);
                                    }
                                    catch (Exception ex)
                                    {
                                        Log.SaveError(ex);
                                        switch (Machine.language)
                                        {
                                            case Language.Chinese:
                                                UI_Out.M_instance.Output("Hole check error", Color.Red);
                                                break;
                                            case Language.English:
                                                UI_Out.M_instance.Output("空洞检测异常", Color.Red);
                                                break;
                                            case Language.Japanese:
                                                UI_Out.M_instance.Output("空洞検出異常", Color.Red);
                                                break;
                                        }
                                        if (UI_LineAGcheck.Instance.Visible)
                                        {
                                            switch (Machine.language)
                                            {
                                                case Language.Chinese:
                                                    UI_LineAGcheck.Instance.label29.Text = "Hole check error";
                                                    break;
                                                case Language.English:
                                                    UI_LineAGcheck.Instance.label29.Text = "空洞检测异常，可重新绘制，调整参数";
                                                    break;
                                                case Language.Japanese:
                                                    UI_LineAGcheck.Instance.label29.Text = "空洞検出異常、再描画またはパラメータ調整を推奨";
                                                    break;

                                            }
                                        }
                                    }

                                }
                                threshold3.Dispose();
                            }
                            // The length and width checks run only when lenpane is 1 and the
                            // editor is hidden. Example with Scalenum 1000, colidheigh 15 and
                            // affheigh 0.1: a scaled horizontal extent with*Scalepix of 15200
                            // gives 15.2, above 15.1, so the glue is too long. A value of 14800
                            // gives 14.8, below 14.9, so it is too short.
                            if (lenpane == 1)
                            {
                                if (Scalenum == 0 || Scalenum == -1)
                                {
                                    Scalenum = 1000;
                                }
                                if (!UI_LineAGcheck.Instance.Visible)
                                {
                                    if (((with * Scalepix) / Scalenum) > colidheigh + affheigh)
                                    {
                                        switch (Machine.language)
                                        {
                                            case Language.Chinese:
                                                strshow += "/Length exceeds the set value";
                                                break;
                                            case Language.English:
                                                strshow += "/长度大于设定长度";
                                                break;
                                            case Language.Japanese:
                                                strshow += "/長さが設定値を超えました";
                                                break;
                                        }
                                        Runexstate = false;
                                    }

                                    else if (((with * Scalepix) / Scalenum) < colidheigh - affheigh)
                                    {
                                        switch (Machine.language)
                                        {
                                            case Language.Chinese:
                                                strshow += "/Length is below the set value";
                                                break;
                                            case Language.English:
                                                strshow += "/长度小于设定长度";
                                                break;
                                            case Language.Japanese:
                                                strshow += "/長さが設定値未満";
                                                break;
                                        }
                                        Runexstate = false;
                                    }


                                    // The width check uses the vertical extent heigh against
                                    // colidwidth ± affwidth, and its else-if gives the lower
                                    // bound.
                                    if (((heigh * Scalepix) / Scalenum) > colidwidth + affwidth)
                                    {
                                        switch (Machine.language)
                                        {
                                            case Language.Chinese:
                                                strshow += "/Width exceeds the set value";
                                                break;
                                            case Language.English:
                                                strshow += "/宽度大于设定宽度";
                                                break;
                                            case Language.Japanese:
                                                strshow += "/幅が設定値を超えました";
                                                break;
                                        }
                                        Runexstate = false;
                                    }


                                    else if (((heigh * Scalepix) / Scalenum) < colidwidth - affwidth)
                                    {
                                        switch (Machine.language)
                                        {
                                            case Language.Chinese:
                                                strshow += "/Width is below the set value";
                                                break;
                                            case Language.English:
                                                strshow += "/宽度小于设定宽度";
                                                break;
                                            case Language.Japanese:
                                                strshow += "/幅が設定値未満";
                                                break;
                                        }
                                        Runexstate = false;
                                    }
                                    AddOutPutParam("胶体长度", DataType.Int.ToString(), with * Scalepix);
                                    AddOutPutParam("胶体宽度", DataType.Int.ToString(), heigh * Scalepix);
                                }

                            }

                            AddOutPutParam("整体面积", DataType.Int.ToString(), tolAear * Scalepix);

                            // With setdata, the max-region limits are learned from this area.
                            // Otherwise, when boolR is 1, the limits are checked once their
                            // product is positive, and learned from this run while it is not.
                            if (setdata)
                            {
                                cminarea = tolAear * (cminareaR / 100);
                                cmaxarea = tolAear * (cmaxareaR / 100);

                            }
                            else
                            {

                                if (tolAear > 0)
                                {
                                    if (cminarea * cmaxarea > 0 && boolR == 1)
                                    {

                                        if (tolAear < cminarea)
                                        {
                                            switch (Machine.language)
                                            {
                                                case Language.Chinese:
                                                    strshow += "/Total area is below the minimum value";
                                                    break;
                                                case Language.English:
                                                    strshow += "/整体面积小于最小值";
                                                    break;
                                                case Language.Japanese:
                                                    strshow += "/全体面積が最小値未満";
                                                    break;
                                            }
                                            Runexstate = false;
                                        }
                                        else if (tolAear > cmaxarea)
                                        {
                                            switch (Machine.language)
                                            {
                                                case Language.Chinese:
                                                    strshow += "/Total area exceeds the maximum value";
                                                    break;
                                                case Language.English:
                                                    strshow += "/整体面积大于最大值";
                                                    break;
                                                case Language.Japanese:
                                                    strshow += "/全体面積が最大値を超えました";
                                                    break;
                                            }
                                            Runexstate = false;
                                        }
                                    }
                                    else
                                    {
                                        if (boolR == 1)
                                        {
                                            cminarea = tolAear * (cminareaR / 100);
                                            cmaxarea = tolAear * (cmaxareaR / 100);
                                        }
                                    }

                                }
                            }
                            // Display text for the area: semicolon-separated fields with the
                            // colour "green", then the label and the area scaled by Scalepix and
                            // divided by Scalenum, rounded to 5 decimals.
                            string outputstring = string.Concat(new string[]
                           {
                                "100",
                                ";",
                                "0",
                                ";green;",
                                "20",
                                ";",
                                string.Empty,
                                "整体面积：",
                               (Math.Round(tolAear * Scalepix / Scalenum, 5)).ToString(),
                               "mm"
                           });
                            AddOutPutParam("整体面积", DataType.String.ToString(), outputstring);

                            // The length and width display strings follow the same layout and are
                            // emitted only when lenpane is 1.
                            if (lenpane == 1)
                            {
                                string outputstring3String = string.Concat(new string[]
                            {
                                "120",
                                ";",
                                "0",
                                ";green;",
                                "20",
                                ";",
                                string.Empty,
                                "胶体长度：",
                               (Math.Round(with * Scalepix / Scalenum, 5)).ToString(),
                                "mm"
                           });
                                AddOutPutParam("胶体长度", DataType.String.ToString(), outputstring3String);
                                string outputstring4String = string.Concat(new string[]
                           {
                                "140",
                                ";",
                                "0",
                                ";green;",
                                "20",
                                ";",
                                string.Empty,
                                "胶体宽度：",
                               (Math.Round(heigh * Scalepix / Scalenum, 5)).ToString(),
                               "mm"
                           });

                                AddOutPutParam("胶体宽度", DataType.String.ToString(), outputstring4String);
                            }
                            stepBand.Dispose();
                            leftExit.Dispose();
                            rightExit.Dispose();
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any error in the max-region block fails the run with a redraw message,
                        // before the step checks are reached.
                        Log.SaveError(ex);
                        switch (Machine.language)
                        {
                            case Language.Chinese:
                              UI_Out.M_instance.Output("Max detection area abnormal, redraw or adjust parameters", Color.Red);
                                break;
                            case Language.English:
                                UI_Out.M_instance.Output("最大检测区域异常，可重新绘制，调整参数", Color.Red);
                                break;
                            case Language.Japanese:
                                UI_Out.M_instance.Output("最大検出領域異常、再描画またはパラメータ調整可", Color.Red);
                                break;
                        }
                        AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                        if (UI_LineAGcheck.Instance.Visible)
                        {
                            switch (Machine.language)
                            {
                                case Language.Chinese:
                                    UI_LineAGcheck.Instance.label29.Text = "Max detection area abnormal, redraw or adjust parameters";
                                    break;
                                case Language.English:
                                    UI_LineAGcheck.Instance.label29.Text = "最大检测区域异常，可重新绘制，调整参数";
                                    break;
                                case Language.Japanese:
                                    UI_LineAGcheck.Instance.label29.Text = "最大検出領域異常、再描画またはパラメータ調整可";
                                    break;
                              
                            }
                        }
                        RunStatic = false;
                        return false;
                    }

                }
                #endregion
                #region 胶体检测下Max
                // The step checks run only when the max region has passed so far.
                if (Runexstate)
                {
                    // Upper step: threshold inside region3, apply the optional mask, and keep
                    // blobs of at least Minacear0 pixels. None means missing glue. Several mean
                    // breakage, with every blob except the largest kept as a defect. Exactly one
                    // is filled and side-tested.
                    if (region3 != null && region3.IsInitialized() && checkregion3)
                    {
                        try
                        {
                            double p0Area, p0Row;

                            reducedImage3 = inputImage.ReduceDomain(region3);
                            threshold3 = reducedImage3.Threshold(Minthron, Maxthron);
                            if (final_region != null && final_region.IsInitialized() && final_region.Area.Length > 0)
                            {
                                if (Colidcheck)
                                {
                                    threshold3 = threshold3.Difference(final_region);
                                }
                            }
                            threshold3 = threshold3.Connection();
                            Cholidregion3 = threshold3.SelectShape("area", "and", Minacear0, tolMaxacear);
                            if (Cholidregion3.CountObj() == 0)
                            {
                                switch (Machine.language)
                                {
                                    case Language.Chinese:
                                        strshow += "/CF step surface not coated with adhesive";
                                        UI_Out.M_instance.Output("CF step surface not coated with adhesive", Color.Red);
                                        break;
                                    case Language.English:
                                        strshow += "/CF台阶上表面未涂胶";
                                        UI_Out.M_instance.Output("CF台阶上表面未涂胶", Color.Red);
                                        break;
                                    case Language.Japanese:
                                        strshow += "/CF段差上面に未塗布";
                                        UI_Out.M_instance.Output("CF段差上面に未塗布", Color.Red);
                                        break;
                                }
                                RunStatic = false;
                                Runexstate = false;
                            }
                            else if (Cholidregion3.CountObj() > 1)
                            {
                                switch (Machine.language)
                                {
                                    case Language.Chinese:
                                        strshow += "/CF top breaking of glue";
                                        UI_Out.M_instance.Output("CF top breaking of glue", Color.Red);
                                        break;
                                    case Language.English:
                                        strshow += "/CF台阶上表面断胶/散点";
                                        UI_Out.M_instance.Output("CF台阶上表面断胶/散点", Color.Red);
                                        break;
                                    case Language.Japanese:
                                        strshow += "/CF段差上面接着不良/散点";
                                        UI_Out.M_instance.Output("CF段差上面接着不良/散点", Color.Red);
                                        break;
                                }
                                Runexstate = false;

                                double maxArea = 0;
                                for (int i = 0; i < Cholidregion3.CountObj(); i++)
                                {
                                    Aear1 = Cholidregion3.SelectObj(i + 1).Area;
                                    if (maxArea < Aear1) maxArea = Aear1;
                                }
                                for (int i = 0; i < Cholidregion3.CountObj(); i++)
                                {

                                    if (maxArea != Cholidregion3.SelectObj(i + 1).Area)
                                        temprengion.Add(Cholidregion3.SelectObj(i + 1));
                                }
                            }

                            else
                            {
                                Cholidregion3 = Cholidregion3.FillUp();
                                Aear1 = 0;
                                int Icount = 0;
                                double p0Aear1;
                                HRegion threshold5 = new HRegion();
                                // A crossing of the upper rectangle's sides passes only when its
                                // centre lies within 2 rows of rowEnd3, which in practice means
                                // the bottom side. Example with rowEnd3 400: a bottom crossing
                                // centred at 400 passes, while glue on the left side from row 350
                                // to 400 centres near 375 and fails.
                                hRConts = Genxld(rowBegin3, colBegion3, rowEnd3, colEnd3);

                                for (int z = 0; z < hRConts.Count; z++)
                                {
                                    threshold5 = Cholidregion3.Intersection((HRegion)hRConts[z]);
                                    p0Aear1 = threshold5.AreaCenter(out double p0Row3, out double p0Column2);
                                    if (p0Aear1 > 0)
                                    {
                                        if (Math.Abs(rowEnd3 - p0Row3) > 2)
                                        {
                                            if (UI_LineAGcheck.Instance.Visible)
                                                UI_LineAGcheck.Instance.hWindow_Final1.DispObj(threshold5, "red");
                                            else
                                            {
                                                if (!Operatoolrun)
                                                {
                                                    if (threshold5 != null && threshold5.IsInitialized())
                                                        GetImageWindowControl().hwc_imageWindow.DispObj(threshold5, "red");
                                                }
                                            }
                                            PaintRgb(threshold5, 255, 0, 0);
                                            AddOutPutParam("CF上超区域", DataType.HRegion.ToString(), threshold5);
                                            Icount++;
                                        }

                                    }
                                }
                                threshold5.Dispose();
                                if (Icount > 0)
                                {
                                    switch (Machine.language)
                                    {
                                        case Language.Chinese:
                                            strshow += "/CF top outting of glue";
                                            UI_Out.M_instance.Output("CF top outting of glue", Color.Red);
                                            break;
                                        case Language.English:
                                            strshow += "/CF台阶上表面超出点胶区域";
                                            UI_Out.M_instance.Output("CF台阶上表面超出点胶区域", Color.Red);
                                            break;
                                        case Language.Japanese:
                                            strshow += "/CF段差上面が点膠領域オーバー";
                                            UI_Out.M_instance.Output("CF段差上面が点膠領域オーバー", Color.Red);
                                            break;
                                    }
                                    Runexstate = false;
                                }


                                else
                                {
                                    Aear1 = Cholidregion3.AreaCenter(out p0Area, out p0Row);

                                    // CheckColid0 runs only for a single in-bounds blob. Its
                                    // result becomes the run state before the area limits are
                                    // checked.
                                    Runexstate = CheckColid0(Cholidregion3, out string ss);
                                    strshow += ss;
                                    if (Runexstate)
                                    {
                                        // Upper-step limits are learned when setdata is set.
                                        // Otherwise, for areas above 10 pixels, they are checked
                                        // whenever their product is positive, regardless of boolR,
                                        // and learned from this run when boolR is 1 and the
                                        // product is not positive.
                                        if (setdata)
                                        {
                                            cfminarea = Aear1 * (cfminareaR / 100);
                                            cfmaxarea = Aear1 * (cfmaxareaR / 100);

                                        }
                                        else
                                        {

                                            if (Aear1 > 10)
                                            {

                                                if (cfminarea * cfmaxarea > 0)
                                                {

                                                    if (Aear1 < cfminarea)
                                                    {
                                                        switch (Machine.language)
                                                        {
                                                            case Language.Chinese:
                                                                strshow += "/CF step surface below minimum value";
                                                                break;
                                                            case Language.English:
                                                                strshow += "/CF台阶上表面小于最小值";
                                                                break;
                                                            case Language.Japanese:
                                                                strshow += "/CF段差上面が最小値未満";
                                                                break;
                                                        }
                                                        Runexstate = false;
                                                    }
                                                    else if (Aear1 > cfmaxarea)
                                                    {
                                                        switch (Machine.language)
                                                        {
                                                            case Language.Chinese:
                                                                strshow += "/CF step surface exceeds maximum value";
                                                                break;
                                                            case Language.English:
                                                                strshow += "/CF台阶上表面大于最大值";
                                                                break;
                                                            case Language.Japanese:
                                                                strshow += "/CF段差上面が最大値超え";
                                                                break;
                                                        }
                                                        Runexstate = false;
                                                    }
                                                }
                                                else
                                                {
                                                    if (boolR == 1)
                                                    {
                                                        cfminarea = Aear1 * (cfminareaR / 100);
                                                        cfmaxarea = Aear1 * (cfmaxareaR / 100);
                                                    }
                                                }
                                            }


                                        }
                                    }

                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // An error in the upper-step block fails the run immediately, skipping
                            // the lower step.
                            Log.SaveError(ex);
                            switch (Machine.language)
                            {
                                case Language.Chinese:
                                    UI_Out.M_instance.Output("CF step detection area abnormal, redraw or adjust parameters", Color.Red);
                                    break;
                                case Language.English:
                                    UI_Out.M_instance.Output("CF上台阶检测区域异常，可重新绘制，调整参数", Color.Red);
                                    break;
                                case Language.Japanese:
                                    UI_Out.M_instance.Output("CF段差検出領域異常、再描画またはパラメータ調整可", Color.Red);
                                    break;
                            }
                            AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                            if (UI_LineAGcheck.Instance.Visible)
                            {
                                switch (Machine.language)
                                {
                                    case Language.Chinese:
                                        UI_LineAGcheck.Instance.label29.Text = "CF step detection area abnormal, redraw or adjust parameters";
                                        break;
                                    case Language.English:
                                        UI_LineAGcheck.Instance.label29.Text = "CF上台阶检测区域异常，可重新绘制，调整参数";
                                        break;
                                    case Language.Japanese:
                                        UI_LineAGcheck.Instance.label29.Text = "CF段差検出領域異常、再描画またはパラメータ調整可";
                                        break;
                                }
                            }
                            RunStatic = false;
                            return false;
                        }
                    }
                    // Lower step: threshold inside region4, close with radius 3 and open with 1x20
                    // so parts under 20 rows tall drop out. The optional mask, the gap between the
                    // steps and the upper-step glue are then removed before blobs of at least
                    // Minacear1 pixels are selected.
                    if (region4 != null && region4.IsInitialized() && checkregion4)
                    {
                        try
                        {
                            reducedImage4 = inputImage.ReduceDomain(region4);
                            threshold4 = reducedImage4.Threshold(Minthron, Maxthron);
                            threshold4 = threshold4.ClosingCircle(3);
                            threshold4 = threshold4.OpeningRectangle1(1, 20);
                            if (final_region != null && final_region.IsInitialized() && final_region.Area.Length > 0)
                            {
                                if (Colidcheck)
                                {
                                    threshold4 = threshold4.Difference(final_region);
                                }
                            }
                            // The gap rectangle runs from the upper step's bottom row to the lower
                            // step's top row over the upper step's columns plus 5. It is built
                            // only when the lower step starts below the upper step's end.
                            if (rowBegin4 - rowEnd3 > 0)
                            {
                                tempreg.GenRectangle1(rowEnd3, colBegion3, rowBegin4, colEnd3 + 5);
                                if (tempreg != null && tempreg.IsInitialized())
                                    threshold4 = threshold4.Difference(tempreg);
                            }
                            if ((Cholidregion3 != null) && Cholidregion3.IsInitialized())
                                threshold4 = threshold4.Difference(Cholidregion3);
                            threshold4 = threshold4.Connection();
                            Cholidregion4 = threshold4.SelectShape("area", "and", Minacear1, tolMaxacear);
                            int k = 0;
                            int count = Cholidregion4.CountObj();
                            if (count == 0)
                            {
                                switch (Machine.language)
                                {
                                    case Language.Chinese:
                                        strshow += "/CF bottom no glue";
                                        UI_Out.M_instance.Output("CF bottom no glue", Color.Red);
                                        break;
                                    case Language.English:
                                        strshow += "/CF台阶下表面未涂胶";
                                        UI_Out.M_instance.Output("CF台阶下表面未涂胶", Color.Red);
                                        break;
                                    case Language.Japanese:
                                        strshow += "/CF段差下面に未塗布";
                                        UI_Out.M_instance.Output("CF段差下面に未塗布", Color.Red);
                                        break;
                                }
                                Runexstate = false;
                            }
                            else if (count > 1)
                            {
                                double maxArea = 0;
                                int Icount = 0;

                                for (int i = 0; i < count; i++)
                                {
                                    HRegion threshold5 = Cholidregion4.SelectObj(i + 1);
                                    threshold5.AreaCenter(out double p0Row, out double p0Column);
                                    Aear2 = threshold5.Area;
                                    if (maxArea < Aear2)
                                    {
                                        maxArea = Aear2;
                                        k = i;
                                    }
                                    threshold5.HeightWidthRatio(out HTuple width5, out HTuple ratio5);

                                    if ((colEnd4 - colBegion4) - width5 < 20 && (p0Row - rowBegin4 < 20 || rowEnd4 - p0Row < 20))
                                    {
                                        Cholidregion4 = Cholidregion4.Difference(threshold5);
                                        Cholidregion4 = Cholidregion4.SelectShape("area", "and", Minacear1, tolMaxacear);
                                        i--; count--;
                                    }
                                    else
                                    {
                                        Icount++;
                                    }
                                }
                                // With more than one kept blob, blobs centred inside the rows of
                                // the largest blob's bounding box and right of its left column are
                                // removed. The others that are not within 20 rows of the top or
                                // bottom become breakage defects. Only if none do is the remaining
                                // glue filled and passed to CheckPic and CheckColid.
                                if (Icount > 1)
                                {
                                    Icount = 0;
                                    Cholidregion4.SelectObj(k + 1).SmallestRectangle1(out row, out col, out row1, out col1);
                                    for (int i = 0; i < Cholidregion4.CountObj(); i++)
                                    {
                                        Cholidregion4.SelectObj(i + 1).AreaCenter(out double p0Row, out double p0Column);
                                        if (maxArea != Cholidregion4.SelectObj(i + 1).Area)
                                        {
                                            if (row < p0Row && p0Row < row1 && col < p0Column)
                                            {
                                                Cholidregion4 = Cholidregion4.Difference(Cholidregion4.SelectObj(i + 1));
                                            }
                                            else
                                            {
                                                if (!(p0Row - rowBegin4 < 20) && !(rowEnd4 - p0Row < 20))
                                                {
                                                    Icount++;
                                                    temprengion.Add(Cholidregion4.SelectObj(i + 1));
                                                }
                                            }
                                        }
                                    }
                                    if (Icount > 0)
                                    {
                                        switch (Machine.language)
                                        {
                                            case Language.Chinese:
                                                strshow += "/CF bottom breaking of glue";
                                                UI_Out.M_instance.Output("CF bottom breaking of glue", Color.Red);
                                                break;
                                            case Language.English:
                                                strshow += "/CF台阶下表面断胶/散点";
                                                UI_Out.M_instance.Output("CF台阶下表面断胶/散点", Color.Red);
                                                break;
                                            case Language.Japanese:
                                                strshow += "/CF段差下面接着不良/散点";
                                                UI_Out.M_instance.Output("CF段差下面接着不良/散点", Color.Red);
                                                break;
                                        }
                                        Runexstate = false;
                                    }
                                    else
                                    {
                                        Cholidregion4 = Cholidregion4.FillUp();
                                        // CheckColid's return value replaces CheckPic's, but a
                                        // CheckPic failure still fails the run because its message
                                        // makes strshow non-empty.
                                        Runexstate = CheckPic(out string Check0);
                                        strshow += Check0;
                                        Runexstate = CheckColid(Cholidregion4, out string Check1);
                                        strshow += Check1;
                                    }
                                }
                                else
                                {
                                    Cholidregion4 = Cholidregion4.FillUp();
                                    Runexstate = CheckPic(out string Check0);
                                    strshow += Check0;
                                    Runexstate = CheckColid(Cholidregion4, out string Check1);
                                    strshow += Check1;

                                }
                            }
                            else

                            {
                                Cholidregion4 = Cholidregion4.FillUp();
                                Runexstate = CheckPic(out string Check0);
                                strshow += Check0;
                                Runexstate = CheckColid(Cholidregion4, out string Check1);
                                strshow += Check1;
                            }
                            if (Runexstate)
                            {
                                // Scatter search between the steps, from rowBegin3 to rowBegin4.
                                // It searches the right side between colEnd3 and colEnd4 when the
                                // lower rectangle extends more than 100 columns beyond the upper
                                // one, and the left side between colBegion4 and colBegion3
                                // otherwise. The filled max-region glue is removed first, so only
                                // loose pieces remain to be thresholded and filtered by area and
                                // inner radius.
                                if (Sanbool)
                                {
                                    try
                                    {
                                        HRegion hRegion = new HRegion();
                                        if (colEnd4 - colEnd3 > 100)
                                        {
                                            hRegion.GenRectangle1(rowBegin3, colEnd3, rowBegin4, colEnd4);
                                        }
                                        else
                                        {
                                            hRegion.GenRectangle1(rowBegin3, colBegion4, rowBegin4, colBegion3);
                                        }
                                        Cholidregion0 = Cholidregion0.FillUp();
                                        hRegion = hRegion.Difference(Cholidregion0);
                                        reducedImage0 = inputImage.ReduceDomain(hRegion);
                                        threshold0 = reducedImage0.Threshold(Min_Threshold, Max_Threshold);
                                        if (final_region != null && final_region.IsInitialized() && final_region.Area.Length > 0)
                                        {
                                            if (Colidcheck)
                                            {
                                                threshold0 = threshold0.Difference(final_region);
                                            }
                                        }
                                        threshold0 = threshold0.Connection();
                                        Cholidsan = threshold0.SelectShape("area", "and", Min_area, tolMaxacear);
                                        Cholidsan = Cholidsan.SelectShape("inner_radius", "and", Min_inner_radius, Max_inner_radius);
                                        Aear3 = Cholidsan.CountObj();
                                        if (Aear3 > 0)
                                        {
                                            // Found scatter blobs become one combined defect
                                            // region and fail the run.
                                            AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                                            temprengion.Add(Cholidsan);
                                            Runexstate = false;
                                            switch (Machine.language)
                                            {
                                                case Language.Chinese:
                                                    strshow += "Scatter";
                                                    UI_Out.M_instance.Output("Scatter", Color.Red);
                                                    break;
                                                case Language.English:
                                                    strshow += "散点";
                                                    UI_Out.M_instance.Output("散点", Color.Red);
                                                    break;
                                                case Language.Japanese:
                                                    strshow += "散点";
                                                    UI_Out.M_instance.Output("散点", Color.Red);
                                                    break;
                                            }
                                        }


                                    }
                                    catch (Exception ex)
                                    {
                                        Log.SaveError(ex);
                                        switch (Machine.language)
                                        {
                                            case Language.Chinese:
                                               UI_Out.M_instance.Output("Scatter detection area abnormal, redraw or adjust parameters", Color.Red);
                                                break;
                                            case Language.English:
                                                UI_Out.M_instance.Output("散点检测区域异常，可重新绘制，调整参数", Color.Red);
                                                break;
                                            case Language.Japanese:
                                                UI_Out.M_instance.Output("散点検出領域異常、再描画またはパラメータ調整可", Color.Red);
                                                break;
                                        }
                                        AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                                        if (UI_LineAGcheck.Instance.Visible)
                                        {
                                            switch (Machine.language)
                                            {
                                                case Language.Chinese:
                                                   UI_LineAGcheck.Instance.label29.Text = "Scatter detection area abnormal, redraw or adjust parameters";
                                                    break;
                                                case Language.English:
                                                    UI_LineAGcheck.Instance.label29.Text = "散点检测区域异常，可重新绘制，调整参数";
                                                    break;
                                                case Language.Japanese:
                                                    UI_LineAGcheck.Instance.label29.Text = "散点検出領域異常、再描画またはパラメータ調整可";
                                                    break;
                                            }
                                        }
                                        return false;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An error in the lower-step block fails the run with a redraw
                            // message.
                            Log.SaveError(ex);
                            switch (Machine.language)
                            {
                                case Language.Chinese:
                                   UI_Out.M_instance.Output("CF bottom region error", Color.Red);
                                    break;
                                case Language.English:
                                    UI_Out.M_instance.Output("CF下台阶检测区域异常，可重新绘制，调整参数", Color.Red);
                                    break;
                                case Language.Japanese:
                                    UI_Out.M_instance.Output("CF下段差検出領域異常、再描画またはパラメータ調整可", Color.Red);
                                    break;
                            }
                            AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                            if (UI_LineAGcheck.Instance.Visible)
                            {
                                switch (Machine.language)
                                {
                                    case Language.Chinese:
                                        UI_LineAGcheck.Instance.label29.Text = "CF bottom region error";
                                        break;
                                    case Language.English:
                                        UI_LineAGcheck.Instance.label29.Text = "CF下台阶检测区域异常，可重新绘制，调整参数";
                                        break;
                                    case Language.Japanese:
                                        UI_LineAGcheck.Instance.label29.Text = "CF下段差検出領域異常、再描画またはパラメータ調整可"; 
                                        break;
                                }
                            }
                            return false;
                        }
                    }
                    #region 面积计算
                    // Display strings for the step areas. These scale by a fixed 1000 rather than
                    // by Scalenum.
                    string outputstring = string.Concat(new string[]
                    {
                        "60",
                        ";",
                        "0",
                        ";green;",
                        "20",
                        ";",
                        string.Empty,
                        "CF台阶上面积：",
                        (Math.Round(Aear1*Scalepix/1000, 5)).ToString(),
                        "mm"
                    });
                    string outputstring1 = string.Concat(new string[]
                    {
                        "80",
                        ";",
                        "0",
                        ";green;",
                        "20",
                        ";",
                        string.Empty,
                        "CF台阶下面积：",
                        (Math.Round(Aear2*Scalepix/1000, 5)).ToString(),
                        "mm"
                    });
                    #endregion
                    #region 面积判别
                    // Lower-step limits are learned when setdata is set. Otherwise they are
                    // checked only when both step inspections are on, the area is positive and
                    // boolR is 1. The else below pairs with the inner product test, so learning
                    // also requires boolR 1.
                    if (Runexstate)
                    {

                        if (setdata)
                        {
                            cdminarea = Aear2 * (cdminareaR / 100);
                            cdmaxarea = Aear2 * (cdmaxareaR / 100);

                        }
                        else
                        {

                            if (Aear2 > 0)
                            {
                                if (checkregion3 && checkregion4)
                                {
                                    if (boolR == 1)
                                    if (cdminarea * cdmaxarea > 0)
                                    {

                                        if (Aear2 < cdminarea)
                                        {
                                            switch (Machine.language)
                                            {
                                                case Language.Chinese:
                                                    strshow += "/CF step bottom surface below minimum value";
                                                    break;
                                                case Language.English:
                                                    strshow += "/CF台阶下表面小于最小值";
                                                    break;
                                                case Language.Japanese:
                                                    strshow += "/CF段差下面が最小値未満";
                                                    break;
                                            }
                                            Runexstate = false;
                                        }
                                        else if (Aear2 > cdmaxarea)
                                        {
                                            switch (Machine.language)
                                            {
                                                case Language.Chinese:
                                                    strshow += "/CF step bottom surface exceeds maximum value";
                                                    break;
                                                case Language.English:
                                                    strshow += "/CF台阶下表面大于最大值";
                                                    break;
                                                case Language.Japanese:
                                                    strshow += "/CF段差下面が最大値超え";
                                                    break;
                                            }
                                            Runexstate = false;
                                        }
                                    }
                                    else
                                    {
                                        if (boolR == 1)
                                        {
                                            cdminarea = Aear2 * (cdminareaR / 100);
                                            cdmaxarea = Aear2 * (cdmaxareaR / 100);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    // Learning is switched off here only after a run whose max-region checks
                    // passed. A run that failed earlier leaves setdata on for the next run.
                    setdata = false;
                }
                #endregion
                #endregion
                #region 输出结果
                // Each collected defect becomes its own output parameter.
                for (int i = 0; i < temprengion.Count; i++)
                {
                    AddOutPutParam("胶体缺陷", DataType.HRegion.ToString(), temprengion[i]);
                }
                commonResult.ProjectId = ModuleParam.ProjectID;
                commonResult.Tooltype = ModuleParam.tooltype;
                // The record carries the max-region area and extents. ResuleCheck is set true even
                // for a failing run; the pass state travels in str.
                commonResult.Distance = tolAear;
                commonResult.Q_Width = with;
                commonResult.Q_Height = heigh;
                // Any collected message fails the run and is published as a display string with
                // the colour "orange".
                if (string.IsNullOrEmpty(strshow))
                {
                    strshow = "OK";
                }
                else
                {
                    string outputstring = string.Concat(new string[]
                    {
                    "360",
                    ";",
                    "0",
                    ";orange;",
                    "10",
                    ";",
                    string.Empty,
                    "胶体异常：",
                    strshow
                    });
                    AddOutPutParam("检查结果", DataType.String.ToString(), outputstring);
                    Runexstate = false;
                }
                commonResult.str = strshow;
                commonResult.ResuleCheck = true;
                // Glue centre relative to the pose, with Point.Y subtracted from the column and
                // Point.X from the row; without a pose these are absolute positions. H_Row and
                // H_Col keep the last measured centre when this run did not measure one.
                commonResult.Q_COL = H_Col - point1.Point.Y;
                commonResult.Q_ROW = H_Row - point1.Point.X;

                ResultsList.Add(commonResult);
                unitCell.ResultsDic[ModuleParam.ModuleName] = this.ResultsList;
                // The final text is written to the log under the module's own heading.
                Log.SaveLog("拉线银胶", strshow, strshow);
                #endregion
                #region  显示
                // The glue outline is filled, emitted and painted orange whenever at least one
                // max-region blob was found.
                if ((Cholidregion0 != null) && Cholidregion0.IsInitialized() && Aear0 > 0)
                {

                    Cholidregion0 = Cholidregion0.FillUp();
                    AddOutPutParam("胶体轮廓", DataType.HObject.ToString(), Cholidregion0);
                    PaintRgb(Cholidregion0, 255, 128, 0);
                }
                // In the editor the regions are only displayed. In the running window, defects are
                // displayed and also painted red, unless Operatoolrun is set.
                if (UI_LineAGcheck.Instance.Visible)
                {
                    if ((Cholidregion0 != null) && Cholidregion0.IsInitialized())
                        UI_LineAGcheck.Instance.hWindow_Final1.DispObj(Cholidregion0, "orange");
                    for (int i = 0; i < temprengion.Count; i++)
                    {
                        UI_LineAGcheck.Instance.hWindow_Final1.DispObj(temprengion[i], "red");
                    }
                    UI_LineAGcheck.Instance.cTextBox2.TextStr = (Math.Round(Aear1 * Scalepix, 5)).ToString();
                    UI_LineAGcheck.Instance.cTextBox3.TextStr = (Math.Round(Aear2 * Scalepix, 5)).ToString();

                }
                else
                {
                    if (!Operatoolrun)
                    {
                        if ((Cholidregion0 != null) && Cholidregion0.IsInitialized())
                            GetImageWindowControl().hwc_imageWindow.DispObj(Cholidregion0, "orange");
                        for (int i = 0; i < temprengion.Count; i++)
                        {
                            GetImageWindowControl().hwc_imageWindow.DispObj(temprengion[i], "red");
                            PaintRgb(temprengion[i], 255, 0, 0);
                        }
                    }
                }
                // A background save starts only when no earlier save thread is alive, and it
                // receives this run's final pass state.
                if ((saveThread == null) || !saveThread.IsAlive)
                {
                    saveThread = new Thread(()=>  SaveImg(Runexstate));
                    saveThread.IsBackground = true;
                    saveThread.Start();
                }
                #endregion
                AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), Runexstate);
                RunStatic = Runexstate;
                return Runexstate;
            }
            catch (Exception ex)
            {
                // Any unhandled error sets the editor status label, is logged and fails the run.
                switch (Machine.language)
                {
                    case Language.Chinese:
                        UI_LineAGcheck.Instance.label29.Text = "Check error";
                        break;
                    case Language.English:
                        UI_LineAGcheck.Instance.label29.Text = "检测异常";
                        break;
                    case Language.Japanese:
                        UI_LineAGcheck.Instance.label29.Text = "検出異常";
                        break;
                }

                Log.SaveError(ex);
                AddOutPutParam("模块运行状态", DataType.Boolean.ToString(), false);
                RunStatic = false;
                return false;
            }
        }
        #endregion     
        #region Other
        /// <summary>
        /// 界面数据读取
        /// </summary>
        internal void LoadFrom()
        {
            // Copies the settings into the editor controls, rebases the taught rectangles onto the
            // current pose, then reloads tuning values from Moudel.json. Nothing here is wrapped
            // per step, so an error in the rebase skips the settings read.
            try
            {
                UI_LineAGcheck.Instance.cNumericUpDown1.Value = Minthron;
                UI_LineAGcheck.Instance.cNumericUpDown2.Value = Maxthron;
                UI_LineAGcheck.Instance.cNumericUpDown3.Value = colidheigh;
                UI_LineAGcheck.Instance.cNumericUpDown4.Value = colidwidth;
                UI_LineAGcheck.Instance.cNumericUpDown9.Value = affheigh;
                UI_LineAGcheck.Instance.cNumericUpDown8.Value = affwidth;
                UI_LineAGcheck.Instance.cNumericUpDown5.Value = upCollid;
                UI_LineAGcheck.Instance.cNumericUpDown7.Value = downCollid;
                UI_LineAGcheck.Instance.checkregion1.Checked= checkregion1;
                UI_LineAGcheck.Instance.checkregion2.Checked= checkregion2;
                UI_LineAGcheck.Instance.checkregion3.Checked= checkregion3;
                UI_LineAGcheck.Instance.checkregion4.Checked= checkregion4;
                UI_LineAGcheck.Instance.checkregion0.Checked= checkregion0;
                UI_LineAGcheck.Instance.cCheckBox2.Checked = Colidcheck;
                UI_LineAGcheck.Instance.cCheckBox3.Checked = ColidFollow;
                UI_LineAGcheck.Instance.tbx_imageSavePath.TextStr = imageSavePath;
                UI_LineAGcheck.Instance.cNumericUpDown6.Value = daynum;
                UI_LineAGcheck.Instance.checkBox1.Checked = Sanbool;
                UI_LineAGcheck.Instance.checkBox2.Checked = Kongbool;
                UI_LineAGcheck.Instance.cfmax.Value = cfmaxareaR;
                UI_LineAGcheck.Instance.cfmin.Value = cfminareaR;
                UI_LineAGcheck.Instance.cdmax.Value = cdmaxareaR;
                UI_LineAGcheck.Instance.cdmin.Value = cdminareaR;
                UI_LineAGcheck.Instance.topmax.Value = cmaxareaR;
                UI_LineAGcheck.Instance.topmin.Value = cminareaR;
                // With a pose present, the taught corners are moved from templatePose to point1,
                // written back into the R-prefixed fields and rebuilt as rectangles; templatePose
                // is then set to point1 below. The order matters, because resetting templatePose
                // first would make the transform the identity. Example: taught at row 100 and now
                // at row 110, the corners move down 10 rows and the new template is row 110, so
                // the next run starts with no offset.
                if (point1.Point.X != 0)
                {
                    HOperatorSet.VectorAngleToRigid(templatePose[0].Point.X, templatePose[0].Point.Y, templatePose[0].U, point1.Point.X, point1.Point.Y, point1.U, out HTuple homMat2D);
                    if (region0 != null && region0.IsInitialized())
                    {

                        {
                            HOperatorSet.AffineTransPixel(homMat2D, RrowBegin0, RcolBegion0, out HTuple beginRow, out HTuple beginColumn);
                            HOperatorSet.AffineTransPixel(homMat2D, RrowEnd0, RcolEnd0, out HTuple endRow, out HTuple endColumn);

                            RrowBegin0 = beginRow;
                            RcolBegion0 = beginColumn;
                            RrowEnd0 = endRow;
                            RcolEnd0 = endColumn;
                            region0.GenRectangle1(RrowBegin0, RcolBegion0, RrowEnd0, RcolEnd0);
                        }

                    }
                    if (region3 != null && region3.IsInitialized())
                    {

                        {
                            HOperatorSet.AffineTransPixel(homMat2D, RrowBegin3, RcolBegion3, out HTuple beginRow, out HTuple beginColumn);
                            HOperatorSet.AffineTransPixel(homMat2D, RrowEnd3, RcolEnd3, out HTuple endRow, out HTuple endColumn);

                            RrowBegin3 = beginRow;
                            RcolBegion3 = beginColumn;
                            RrowEnd3 = endRow;
                            RcolEnd3 = endColumn;
                            region3.GenRectangle1(RrowBegin3, RcolBegion3, RrowEnd3, RcolEnd3);
                        }

                    }
                    if (region4 != null && region4.IsInitialized())
                    {

                        {
                            HOperatorSet.AffineTransPixel(homMat2D, RrowBegin4, RcolBegion4, out HTuple beginRow, out HTuple beginColumn);
                            HOperatorSet.AffineTransPixel(homMat2D, RrowEnd4, RcolEnd4, out HTuple endRow, out HTuple endColumn);

                            RrowBegin4 = beginRow;
                            RcolBegion4 = beginColumn;
                            RrowEnd4 = endRow;
                            RcolEnd4 = endColumn;
                            region4.GenRectangle1(RrowBegin4, RcolBegion4, RrowEnd4, RcolEnd4);
                        }

                    }
                }

                if (L_result0.Count != 0)
                {
                    templatePose.Clear();
                    XYU xYU = new XYU();
                    xYU.Point.X = point1.Point.X;
                    xYU.Point.Y = point1.Point.Y;
                    xYU.U = point1.U;
                    templatePose.Add(xYU);
                }
                // Combo indices 0, 1 and 2 stand for day, month and year retention.
                switch (this.savetype)
                    {
                        case savetype.day:
                            UI_LineAGcheck.Instance.cComboBox1.SelectedIndex = 0;
                            break;
                        case savetype.month:
                            UI_LineAGcheck.Instance.cComboBox1.SelectedIndex= 1;
                            break;
                        case savetype.year:
                            UI_LineAGcheck.Instance.cComboBox1.SelectedIndex = 2;
                            break;
                    }
                try
                {
                    MoudelJson settings = new MoudelJson("Moudel.json");
                    string section = "LineAgCheck";
                    Projectname=settings.GetText(section, "projectname");
                    // The project name from the settings file chooses which editor panels are
                    // visible.
                    if (Projectname != "fenbezo")
                    {
                        UI_LineAGcheck.Instance.lenpanel.Visible = true;
                        UI_LineAGcheck.Instance.areapanel.Visible = false;
                        UI_LineAGcheck.Instance.button11.Visible = false;
                    }
                    else
                    {
                        UI_LineAGcheck.Instance.lenpanel.Visible = false;
                        UI_LineAGcheck.Instance.areapanel.Enabled = false;
                        UI_LineAGcheck.Instance.button11.Visible = true;
                    }
                    tolMinacear = settings.GetDouble(section, "tolMinacear");
                    tolMaxacear = settings.GetDouble(section, "tolMaxacear");

                    Minacear0 = settings.GetDouble(section, "Minacear0");
                    Minacear1 = settings.GetDouble(section, "Minacear1");
                    Min_Threshold = settings.GetDouble(section, "Min_Threshold");
                    Max_Threshold = settings.GetDouble(section, "Max_Threshold");
                    Min_inner_radius = settings.GetDouble(section, "Min_inner_radius");
                    Max_inner_radius = settings.GetDouble(section, "Max_inner_radius");
                    Min_area = settings.GetDouble(section, "Min_area");
                    Kminacear = settings.GetDouble(section, "Kminacear");
                    Kminthron = settings.GetDouble(section, "Kminthron");
                    KminCir = settings.GetDouble(section, "KminCir");
                    Polarizerds = settings.GetDouble(section, "Polarizerds");
                    // CheckOk is stored as an integer, and any non-zero value enables the OK
                    // bypass.
                    CheckOk = Convert.ToBoolean(settings.GetInt(section, "CheckOk"));
                    Scalenum = settings.GetDouble(section, "Scalenum");
                    // CheckLength is not read here, so changing it in the file takes effect only
                    // when the project is loaded.
                    lenpane= settings.GetDouble(section, "lenpanel");
                    boolR= settings.GetDouble(section, "boolR");
                }
                catch (Exception ex)
                {
                    // Fallbacks used when the settings cannot be read. lenpane and CheckLength are
                    // left as they were, and boolR becomes 1.
                    Minacear0 = 600;
                    Minacear1 = 1000;
                    tolMinacear = 5000;
                    tolMaxacear = 5000000;
                    Min_Threshold = 0;
                    Max_Threshold = 80;
                    Min_inner_radius = 5;
                    Max_inner_radius = 100;
                    Min_area = 30;
                    Kminacear = 1000;
                    Kminthron = 150;
                    KminCir = 0.5;
                    Polarizerds = 5;
                    Scalenum = 1000;
                    CheckOk = false;
                    boolR = 1;
                    Log.SaveError(ex);
                }
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// 绘制
        /// </summary>
        internal void Drawregionm()
        {
            // Lets the user edit the mask in the editor window, starting from the current mask or
            // from an empty region. Errors are ignored and the previous mask is kept.
            try
            {
                if (final_region == null || !final_region.IsInitialized())
                {
                    final_region = new HRegion();
                }
                final_region = UI_LineAGcheck.Instance.hWindow_Final1.SetROI(final_region);
            }
            catch
            {

            }
        }
        /// <summary>
        /// 内存清除
        /// </summary>
        /// <returns>返回结果</returns>
        public override Boolean Clearmemory()
        {        
            // Releases nothing and reports success.
            try
            {
                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// 序列化赋值
        /// </summary>
        /// <param name="context">序列化对象</param>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // Recreates every non-serialized region and image after loading. The three rectangles
            // are rebuilt from the stored working corners, not from the taught ones.
            temprengion = new List<HRegion>();
            region0 = new HRegion();
            region3 = new HRegion();
            region4 = new HRegion();
            region0.GenRectangle1(rowBegin0, colBegion0, rowEnd0, colEnd0);
            region3.GenRectangle1(rowBegin3, colBegion3, rowEnd3, colEnd3);
            region4.GenRectangle1(rowBegin4, colBegion4, rowEnd4, colEnd4);
            threshold0 = new HRegion();
            threshold1 = new HRegion();
            threshold2 = new HRegion();
            threshold3 = new HRegion();
            threshold4 = new HRegion();


            checkregion = new HRegion();

            hXLD = new HXLDCont();

            hXLD1 = new HXLDCont();
            Cholidsan = new HRegion();
            Cholidregion0 = new HRegion();
            Cholidregion3 = new HRegion();
            Cholidregion4 = new HRegion();
            hRConts = new List<HXLDCont>();
            ResultImage = new HImage();
            OriginImage = new HImage();
            tempregion = new HRegion();
            tempreg= new HRegion();
            now = System.DateTime.Now;
            // A loaded module without an operator name gets a default, which SaveImg uses as a
            // folder name.
            if (Operatname == null) Operatname = "银胶AOI";
             
            // The bypass is cleared before the settings file is read, so a failed read leaves
            // inspections enabled.
            CheckOk = false;
            // Learning percentages below 2 are treated as unset and replaced by 70 for minima and
            // 130 for maxima.
            if(cfminareaR < 2)
            {
                cfminareaR = 70;
            }
            if (cfmaxareaR < 2)
            {
                cfmaxareaR = 130;
            }
            if (cdminareaR < 2)
            {
                cdminareaR = 70;
            }
            if (cdmaxareaR < 2)
            {
                cdmaxareaR = 130;
            }
            if (cminareaR < 2)
            {
                cminareaR = 70;
            }
            if (cmaxareaR < 2)
            {
                cmaxareaR = 130;
            }
            try
            {
                MoudelJson settings = new MoudelJson("Moudel.json");
                string section = "LineAgCheck";
                Projectname = settings.GetText(section, "projectname");
                tolMinacear = settings.GetDouble(section, "tolMinacear");
                tolMaxacear = settings.GetDouble(section, "tolMaxacear");

                Minacear0 = settings.GetDouble(section, "Minacear0");
                Minacear1 = settings.GetDouble(section, "Minacear1");
                Min_Threshold = settings.GetDouble(section, "Min_Threshold");
                Max_Threshold = settings.GetDouble(section, "Max_Threshold");
                Min_inner_radius = settings.GetDouble(section, "Min_inner_radius");
                Max_inner_radius = settings.GetDouble(section, "Max_inner_radius");
                Min_area = settings.GetDouble(section, "Min_area");
                Kminacear = settings.GetDouble(section, "Kminacear");
                Kminthron = settings.GetDouble(section, "Kminthron");
                KminCir = settings.GetDouble(section, "KminCir");
                Polarizerds = settings.GetDouble(section, "Polarizerds");
                CheckOk = Convert.ToBoolean(settings.GetInt(section, "CheckOk"));
                // -1 for CheckLength is replaced by 50 just below.
                CheckLength = Convert.ToInt32(settings.GetDouble(section, "CheckLength"));
                Scalenum = settings.GetDouble(section, "Scalenum");
                // A scale divisor below 100 is replaced with 1000.
                if(Scalenum<100)
                {
                    Scalenum= 1000;
                }
                lenpane = settings.GetDouble(section, "lenpanel");
                boolR = settings.GetDouble(section, "boolR");
                if (CheckLength == -1)
                {
                    CheckLength = 50;
                }
            }
            catch (Exception ex)
            {
                // Fallbacks used when the file cannot be read. boolR keeps its serialized value,
                // and lenpane is set to 0, which turns the length and width checks off.
                Scalenum = 1000;
                Minacear0 = 600;
                Minacear1 = 1000;
                tolMinacear = 5000;
                tolMaxacear = 5000000;
                Min_Threshold = 0;
                Max_Threshold = 80;
                Min_inner_radius = 5;
                Max_inner_radius = 100;
                Min_area = 30;
                Kminacear = 1000;
                Kminthron = 150;
                KminCir = 0.5;
                Polarizerds = 5;
                CheckOk = false;
                CheckLength = 100;
                lenpane = 0;
                Log.SaveError(ex);
            }
        }

        /// <summary>
        /// Called before serialization, and its body is empty.
        /// </summary>
        [OnSerializing]  //序列化前调用
        private void OnSerializing(StreamingContext context)
        {
        }
        #endregion
    }
}
