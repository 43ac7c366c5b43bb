/*
 * Settings form for a LineAgCheck tool, kept as one shared instance. Instance builds a new form on
 * first use and again after the previous one has been disposed, and whoever opens it sets
 * lineAgCheck. The Load event and both buttons forward to that tool and pass any exception to
 * Log.SaveError instead of letting it escape.
 */
using Garretor.VisionCore;
using System;
using System.Windows.Forms;
namespace ZenviNo
{
    /// <summary>
    /// 拉线银胶设置界面
    /// </summary>
    public partial class UI_LineAGcheck : Form
    {
        #region 实例
        private static UI_LineAGcheck instance;
        /// <summary>
        /// 界面实例
        /// </summary>
        public static UI_LineAGcheck Instance
        {
            get
            {
                // A form that was shown with Show and then closed is disposed, so the next access
                // builds a fresh one; lineAgCheck is not carried over and must be set again.
                if (instance == null || instance.IsDisposed)
                {
                    instance = new UI_LineAGcheck();
                }
                return instance;
            }
        }
        /// <summary>
        /// 界面显示的工具，由打开界面者设置
        /// </summary>
        internal LineAgCheck lineAgCheck;
        #endregion
        /// <summary>
        /// 构造界面
        /// </summary>
        public UI_LineAGcheck()
        {
            InitializeComponent();
        }
        #region 事件
        /// <summary>
        /// 打开界面：读取工具参数，显示流程图像
        /// </summary>
        private void UI_LineAGcheck_Load(object sender, EventArgs e)
        {
            try
            {
                // Without a tool the form opens with nothing loaded. LoadFrom runs before Getdata.
                if (lineAgCheck != null)
                {
                    lineAgCheck.LoadFrom();
                    lineAgCheck.Getdata();
                }
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// 绘制屏蔽区域
        /// </summary>
        private void btn_Drawregionm_Click(object sender, EventArgs e)
        {
            try
            {
                // The null-conditional call makes a click with no tool set do nothing.
                lineAgCheck?.Drawregionm();
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }
        /// <summary>
        /// 更新模板
        /// </summary>
        private void btn_DataUp_Click(object sender, EventArgs e)
        {
            try
            {
                lineAgCheck?.DataUp();
            }
            catch (Exception ex)
            {
                Log.SaveError(ex);
            }
        }
        #endregion
    }
}
