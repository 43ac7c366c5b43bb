namespace ZenviNo
{
    partial class UI_LineAGcheck
    {
        /// <summary>
        /// 设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.hWindow_Final1 = new Controls.HWindow_Final();
            this.linkControls1 = new Controls.LinkControls();
            this.linkControls2 = new Controls.LinkControls();
            this.cNumericUpDown1 = new Controls.CNumericUpDown();
            this.cNumericUpDown2 = new Controls.CNumericUpDown();
            this.cNumericUpDown5 = new Controls.CNumericUpDown();
            this.cNumericUpDown7 = new Controls.CNumericUpDown();
            this.checkregion0 = new System.Windows.Forms.CheckBox();
            this.checkregion1 = new System.Windows.Forms.CheckBox();
            this.checkregion2 = new System.Windows.Forms.CheckBox();
            this.checkregion3 = new System.Windows.Forms.CheckBox();
            this.checkregion4 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.cCheckBox2 = new Controls.CCheckBox();
            this.cCheckBox3 = new Controls.CCheckBox();
            this.cTextBox2 = new Controls.CTextBox();
            this.cTextBox3 = new Controls.CTextBox();
            this.cTextBox12 = new Controls.CTextBox();
            this.cTextBox13 = new Controls.CTextBox();
            this.cTextBox4 = new Controls.CTextBox();
            this.cTextBox7 = new Controls.CTextBox();
            this.tbx_imageSavePath = new Controls.CTextBox();
            this.cNumericUpDown6 = new Controls.CNumericUpDown();
            this.cComboBox1 = new Controls.CComboBox();
            this.lenpanel = new System.Windows.Forms.Panel();
            this.cNumericUpDown3 = new Controls.CNumericUpDown();
            this.cNumericUpDown4 = new Controls.CNumericUpDown();
            this.cNumericUpDown9 = new Controls.CNumericUpDown();
            this.cNumericUpDown8 = new Controls.CNumericUpDown();
            this.areapanel = new System.Windows.Forms.Panel();
            this.cfmin = new Controls.CNumericUpDown();
            this.cfmax = new Controls.CNumericUpDown();
            this.cdmin = new Controls.CNumericUpDown();
            this.cdmax = new Controls.CNumericUpDown();
            this.topmin = new Controls.CNumericUpDown();
            this.topmax = new Controls.CNumericUpDown();
            this.btn_Drawregionm = new System.Windows.Forms.Button();
            this.btn_DataUp = new System.Windows.Forms.Button();
            this.button11 = new System.Windows.Forms.Button();
            this.label29 = new System.Windows.Forms.Label();
            this.lenpanel.SuspendLayout();
            this.areapanel.SuspendLayout();
            this.SuspendLayout();
            //
            // hWindow_Final1
            //
            this.hWindow_Final1.Location = new System.Drawing.Point(10, 10);
            this.hWindow_Final1.Name = "hWindow_Final1";
            this.hWindow_Final1.Size = new System.Drawing.Size(640, 480);
            //
            // linkControls1
            //
            this.linkControls1.Location = new System.Drawing.Point(660, 10);
            this.linkControls1.Name = "linkControls1";
            this.linkControls1.Size = new System.Drawing.Size(200, 24);
            this.linkControls1.DataType = Garretor.VisionCore.DataType.HImage;
            //
            // linkControls2
            //
            this.linkControls2.Location = new System.Drawing.Point(870, 10);
            this.linkControls2.Name = "linkControls2";
            this.linkControls2.Size = new System.Drawing.Size(200, 24);
            //
            // cNumericUpDown1
            //
            this.cNumericUpDown1.Location = new System.Drawing.Point(660, 40);
            this.cNumericUpDown1.Name = "cNumericUpDown1";
            this.cNumericUpDown1.Size = new System.Drawing.Size(100, 24);
            //
            // cNumericUpDown2
            //
            this.cNumericUpDown2.Location = new System.Drawing.Point(770, 40);
            this.cNumericUpDown2.Name = "cNumericUpDown2";
            this.cNumericUpDown2.Size = new System.Drawing.Size(100, 24);
            //
            // cNumericUpDown5
            //
            this.cNumericUpDown5.Location = new System.Drawing.Point(880, 40);
            this.cNumericUpDown5.Name = "cNumericUpDown5";
            this.cNumericUpDown5.Size = new System.Drawing.Size(100, 24);
            //
            // cNumericUpDown7
            //
            this.cNumericUpDown7.Location = new System.Drawing.Point(990, 40);
            this.cNumericUpDown7.Name = "cNumericUpDown7";
            this.cNumericUpDown7.Size = new System.Drawing.Size(80, 24);
            //
            // checkregion0
            //
            this.checkregion0.Location = new System.Drawing.Point(660, 70);
            this.checkregion0.Name = "checkregion0";
            this.checkregion0.Size = new System.Drawing.Size(100, 24);
            this.checkregion0.Text = "最大框检测";
            //
            // checkregion1
            //
            this.checkregion1.Location = new System.Drawing.Point(770, 70);
            this.checkregion1.Name = "checkregion1";
            this.checkregion1.Size = new System.Drawing.Size(100, 24);
            this.checkregion1.Text = "区域1检测";
            //
            // checkregion2
            //
            this.checkregion2.Location = new System.Drawing.Point(880, 70);
            this.checkregion2.Name = "checkregion2";
            this.checkregion2.Size = new System.Drawing.Size(100, 24);
            this.checkregion2.Text = "区域2检测";
            //
            // checkregion3
            //
            this.checkregion3.Location = new System.Drawing.Point(660, 100);
            this.checkregion3.Name = "checkregion3";
            this.checkregion3.Size = new System.Drawing.Size(100, 24);
            this.checkregion3.Text = "CF上台阶检测";
            //
            // checkregion4
            //
            this.checkregion4.Location = new System.Drawing.Point(770, 100);
            this.checkregion4.Name = "checkregion4";
            this.checkregion4.Size = new System.Drawing.Size(100, 24);
            this.checkregion4.Text = "CF下台阶检测";
            //
            // checkBox1
            //
            this.checkBox1.Location = new System.Drawing.Point(880, 100);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(100, 24);
            this.checkBox1.Text = "散点检测";
            //
            // checkBox2
            //
            this.checkBox2.Location = new System.Drawing.Point(990, 100);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(80, 24);
            this.checkBox2.Text = "空洞检测";
            //
            // cCheckBox2
            //
            this.cCheckBox2.Location = new System.Drawing.Point(660, 130);
            this.cCheckBox2.Name = "cCheckBox2";
            this.cCheckBox2.Size = new System.Drawing.Size(100, 24);
            this.cCheckBox2.Text = "胶体屏蔽";
            //
            // cCheckBox3
            //
            this.cCheckBox3.Location = new System.Drawing.Point(770, 130);
            this.cCheckBox3.Name = "cCheckBox3";
            this.cCheckBox3.Size = new System.Drawing.Size(100, 24);
            this.cCheckBox3.Text = "屏蔽跟随";
            //
            // cTextBox2
            //
            this.cTextBox2.Location = new System.Drawing.Point(660, 160);
            this.cTextBox2.Name = "cTextBox2";
            this.cTextBox2.Size = new System.Drawing.Size(100, 24);
            //
            // cTextBox3
            //
            this.cTextBox3.Location = new System.Drawing.Point(770, 160);
            this.cTextBox3.Name = "cTextBox3";
            this.cTextBox3.Size = new System.Drawing.Size(100, 24);
            //
            // cTextBox12
            //
            this.cTextBox12.Location = new System.Drawing.Point(880, 160);
            this.cTextBox12.Name = "cTextBox12";
            this.cTextBox12.Size = new System.Drawing.Size(100, 24);
            //
            // cTextBox13
            //
            this.cTextBox13.Location = new System.Drawing.Point(990, 160);
            this.cTextBox13.Name = "cTextBox13";
            this.cTextBox13.Size = new System.Drawing.Size(80, 24);
            //
            // cTextBox4
            //
            this.cTextBox4.Location = new System.Drawing.Point(660, 190);
            this.cTextBox4.Name = "cTextBox4";
            this.cTextBox4.Size = new System.Drawing.Size(100, 24);
            //
            // cTextBox7
            //
            this.cTextBox7.Location = new System.Drawing.Point(770, 190);
            this.cTextBox7.Name = "cTextBox7";
            this.cTextBox7.Size = new System.Drawing.Size(100, 24);
            //
            // tbx_imageSavePath
            //
            this.tbx_imageSavePath.Location = new System.Drawing.Point(660, 220);
            this.tbx_imageSavePath.Name = "tbx_imageSavePath";
            this.tbx_imageSavePath.Size = new System.Drawing.Size(410, 24);
            //
            // cNumericUpDown6
            //
            this.cNumericUpDown6.Location = new System.Drawing.Point(660, 250);
            this.cNumericUpDown6.Name = "cNumericUpDown6";
            this.cNumericUpDown6.Size = new System.Drawing.Size(100, 24);
            //
            // cComboBox1
            //
            this.cComboBox1.Location = new System.Drawing.Point(770, 250);
            this.cComboBox1.Name = "cComboBox1";
            this.cComboBox1.Size = new System.Drawing.Size(100, 24);
            this.cComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cComboBox1.Items.AddRange(new object[] {
            "day",
            "month",
            "year"});
            //
            // lenpanel
            //
            this.lenpanel.Location = new System.Drawing.Point(660, 280);
            this.lenpanel.Name = "lenpanel";
            this.lenpanel.Size = new System.Drawing.Size(410, 60);
            //
            // cNumericUpDown3
            //
            this.cNumericUpDown3.Location = new System.Drawing.Point(0, 0);
            this.cNumericUpDown3.Name = "cNumericUpDown3";
            this.cNumericUpDown3.Size = new System.Drawing.Size(100, 24);
            this.lenpanel.Controls.Add(this.cNumericUpDown3);
            //
            // cNumericUpDown4
            //
            this.cNumericUpDown4.Location = new System.Drawing.Point(110, 0);
            this.cNumericUpDown4.Name = "cNumericUpDown4";
            this.cNumericUpDown4.Size = new System.Drawing.Size(100, 24);
            this.lenpanel.Controls.Add(this.cNumericUpDown4);
            //
            // cNumericUpDown9
            //
            this.cNumericUpDown9.Location = new System.Drawing.Point(0, 30);
            this.cNumericUpDown9.Name = "cNumericUpDown9";
            this.cNumericUpDown9.Size = new System.Drawing.Size(100, 24);
            this.lenpanel.Controls.Add(this.cNumericUpDown9);
            //
            // cNumericUpDown8
            //
            this.cNumericUpDown8.Location = new System.Drawing.Point(110, 30);
            this.cNumericUpDown8.Name = "cNumericUpDown8";
            this.cNumericUpDown8.Size = new System.Drawing.Size(100, 24);
            this.lenpanel.Controls.Add(this.cNumericUpDown8);
            //
            // areapanel
            //
            this.areapanel.Location = new System.Drawing.Point(660, 280);
            this.areapanel.Name = "areapanel";
            this.areapanel.Size = new System.Drawing.Size(410, 90);
            //
            // cfmin
            //
            this.cfmin.Location = new System.Drawing.Point(0, 0);
            this.cfmin.Name = "cfmin";
            this.cfmin.Size = new System.Drawing.Size(100, 24);
            this.areapanel.Controls.Add(this.cfmin);
            //
            // cfmax
            //
            this.cfmax.Location = new System.Drawing.Point(110, 0);
            this.cfmax.Name = "cfmax";
            this.cfmax.Size = new System.Drawing.Size(100, 24);
            this.areapanel.Controls.Add(this.cfmax);
            //
            // cdmin
            //
            this.cdmin.Location = new System.Drawing.Point(0, 30);
            this.cdmin.Name = "cdmin";
            this.cdmin.Size = new System.Drawing.Size(100, 24);
            this.areapanel.Controls.Add(this.cdmin);
            //
            // cdmax
            //
            this.cdmax.Location = new System.Drawing.Point(110, 30);
            this.cdmax.Name = "cdmax";
            this.cdmax.Size = new System.Drawing.Size(100, 24);
            this.areapanel.Controls.Add(this.cdmax);
            //
            // topmin
            //
            this.topmin.Location = new System.Drawing.Point(0, 60);
            this.topmin.Name = "topmin";
            this.topmin.Size = new System.Drawing.Size(100, 24);
            this.areapanel.Controls.Add(this.topmin);
            //
            // topmax
            //
            this.topmax.Location = new System.Drawing.Point(110, 60);
            this.topmax.Name = "topmax";
            this.topmax.Size = new System.Drawing.Size(100, 24);
            this.areapanel.Controls.Add(this.topmax);
            //
            // btn_Drawregionm
            //
            this.btn_Drawregionm.Location = new System.Drawing.Point(660, 380);
            this.btn_Drawregionm.Name = "btn_Drawregionm";
            this.btn_Drawregionm.Size = new System.Drawing.Size(120, 28);
            this.btn_Drawregionm.Text = "绘制屏蔽区域";
            this.btn_Drawregionm.Click += new System.EventHandler(this.btn_Drawregionm_Click);
            //
            // btn_DataUp
            //
            this.btn_DataUp.Location = new System.Drawing.Point(790, 380);
            this.btn_DataUp.Name = "btn_DataUp";
            this.btn_DataUp.Size = new System.Drawing.Size(120, 28);
            this.btn_DataUp.Text = "更新模板";
            this.btn_DataUp.Click += new System.EventHandler(this.btn_DataUp_Click);
            //
            // button11
            //
            this.button11.Location = new System.Drawing.Point(920, 380);
            this.button11.Name = "button11";
            this.button11.Size = new System.Drawing.Size(120, 28);
            this.button11.Text = "button11";
            //
            // label29
            //
            this.label29.Location = new System.Drawing.Point(660, 420);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(410, 60);
            this.label29.Text = "- - -";
            //
            // UI_LineAGcheck
            //
            this.ClientSize = new System.Drawing.Size(1080, 500);
            this.Controls.Add(this.hWindow_Final1);
            this.Controls.Add(this.linkControls1);
            this.Controls.Add(this.linkControls2);
            this.Controls.Add(this.cNumericUpDown1);
            this.Controls.Add(this.cNumericUpDown2);
            this.Controls.Add(this.cNumericUpDown5);
            this.Controls.Add(this.cNumericUpDown7);
            this.Controls.Add(this.checkregion0);
            this.Controls.Add(this.checkregion1);
            this.Controls.Add(this.checkregion2);
            this.Controls.Add(this.checkregion3);
            this.Controls.Add(this.checkregion4);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.cCheckBox2);
            this.Controls.Add(this.cCheckBox3);
            this.Controls.Add(this.cTextBox2);
            this.Controls.Add(this.cTextBox3);
            this.Controls.Add(this.cTextBox12);
            this.Controls.Add(this.cTextBox13);
            this.Controls.Add(this.cTextBox4);
            this.Controls.Add(this.cTextBox7);
            this.Controls.Add(this.tbx_imageSavePath);
            this.Controls.Add(this.cNumericUpDown6);
            this.Controls.Add(this.cComboBox1);
            this.Controls.Add(this.lenpanel);
            this.Controls.Add(this.areapanel);
            this.Controls.Add(this.btn_Drawregionm);
            this.Controls.Add(this.btn_DataUp);
            this.Controls.Add(this.button11);
            this.Controls.Add(this.label29);
            this.Name = "UI_LineAGcheck";
            this.Text = "拉线银胶";
            this.Load += new System.EventHandler(this.UI_LineAGcheck_Load);
            this.lenpanel.ResumeLayout(false);
            this.areapanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        internal Controls.HWindow_Final hWindow_Final1;
        internal Controls.LinkControls linkControls1;
        internal Controls.LinkControls linkControls2;
        internal Controls.CNumericUpDown cNumericUpDown1;
        internal Controls.CNumericUpDown cNumericUpDown2;
        internal Controls.CNumericUpDown cNumericUpDown5;
        internal Controls.CNumericUpDown cNumericUpDown7;
        internal System.Windows.Forms.CheckBox checkregion0;
        internal System.Windows.Forms.CheckBox checkregion1;
        internal System.Windows.Forms.CheckBox checkregion2;
        internal System.Windows.Forms.CheckBox checkregion3;
        internal System.Windows.Forms.CheckBox checkregion4;
        internal System.Windows.Forms.CheckBox checkBox1;
        internal System.Windows.Forms.CheckBox checkBox2;
        internal Controls.CCheckBox cCheckBox2;
        internal Controls.CCheckBox cCheckBox3;
        internal Controls.CTextBox cTextBox2;
        internal Controls.CTextBox cTextBox3;
        internal Controls.CTextBox cTextBox12;
        internal Controls.CTextBox cTextBox13;
        internal Controls.CTextBox cTextBox4;
        internal Controls.CTextBox cTextBox7;
        internal Controls.CTextBox tbx_imageSavePath;
        internal Controls.CNumericUpDown cNumericUpDown6;
        internal Controls.CComboBox cComboBox1;
        internal System.Windows.Forms.Panel lenpanel;
        internal Controls.CNumericUpDown cNumericUpDown3;
        internal Controls.CNumericUpDown cNumericUpDown4;
        internal Controls.CNumericUpDown cNumericUpDown9;
        internal Controls.CNumericUpDown cNumericUpDown8;
        internal System.Windows.Forms.Panel areapanel;
        internal Controls.CNumericUpDown cfmin;
        internal Controls.CNumericUpDown cfmax;
        internal Controls.CNumericUpDown cdmin;
        internal Controls.CNumericUpDown cdmax;
        internal Controls.CNumericUpDown topmin;
        internal Controls.CNumericUpDown topmax;
        internal System.Windows.Forms.Button btn_Drawregionm;
        internal System.Windows.Forms.Button btn_DataUp;
        internal System.Windows.Forms.Button button11;
        internal System.Windows.Forms.Label label29;
    }
}
