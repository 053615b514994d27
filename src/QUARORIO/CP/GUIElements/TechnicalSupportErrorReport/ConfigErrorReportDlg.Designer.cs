namespace QUARORIO.CP.GUIElements.TechnicalSupportErrorReport
{
    partial class ConfigErrorReportDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigErrorReportDlg));
            this._rbAllFiles = new System.Windows.Forms.RadioButton();
            this._rbCount = new System.Windows.Forms.RadioButton();
            this._rbTimeIntervall = new System.Windows.Forms.RadioButton();
            this._nudFilesCount = new System.Windows.Forms.NumericUpDown();
            this._lblFiles = new System.Windows.Forms.Label();
            this._lblHours = new System.Windows.Forms.Label();
            this._nudHours = new System.Windows.Forms.NumericUpDown();
            this._btnOk = new System.Windows.Forms.Button();
            this._aoNumberBox = new System.Windows.Forms.TextBox();
            this._aoNumber = new System.Windows.Forms.Label();
            this._aocbAccelLogging = new System.Windows.Forms.CheckBox();
            this._aorbSize = new System.Windows.Forms.RadioButton();
            this._aoTime2 = new System.Windows.Forms.Label();
            this._aorbTime = new System.Windows.Forms.RadioButton();
            this._aoTimeNUD = new System.Windows.Forms.NumericUpDown();
            this._aoSizeNUD = new System.Windows.Forms.NumericUpDown();
            this._aoSize2 = new System.Windows.Forms.Label();
            this._btnCancel = new System.Windows.Forms.Button();
            this._outerPanel = new System.Windows.Forms.Panel();
            this._innerPanel = new System.Windows.Forms.Panel();
            this._pnlBottom = new System.Windows.Forms.Panel();
            this._pnlTop = new System.Windows.Forms.Panel();
            this.lblLoggingAcceLData = new System.Windows.Forms.Label();
            this.lblContentOfTheReportArchive = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._nudFilesCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._aoTimeNUD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._aoSizeNUD)).BeginInit();
            this._outerPanel.SuspendLayout();
            this._innerPanel.SuspendLayout();
            this._pnlBottom.SuspendLayout();
            this._pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // _rbAllFiles
            // 
            resources.ApplyResources(this._rbAllFiles, "_rbAllFiles");
            this._rbAllFiles.Name = "_rbAllFiles";
            this._rbAllFiles.UseVisualStyleBackColor = true;
            this._rbAllFiles.CheckedChanged += new System.EventHandler(this._rbAllFiles_CheckedChanged);
            // 
            // _rbCount
            // 
            resources.ApplyResources(this._rbCount, "_rbCount");
            this._rbCount.Name = "_rbCount";
            this._rbCount.UseVisualStyleBackColor = true;
            this._rbCount.CheckedChanged += new System.EventHandler(this._rbCount_CheckedChanged);
            // 
            // _rbTimeIntervall
            // 
            this._rbTimeIntervall.Checked = true;
            resources.ApplyResources(this._rbTimeIntervall, "_rbTimeIntervall");
            this._rbTimeIntervall.Name = "_rbTimeIntervall";
            this._rbTimeIntervall.TabStop = true;
            this._rbTimeIntervall.UseVisualStyleBackColor = true;
            this._rbTimeIntervall.CheckedChanged += new System.EventHandler(this._rbTimeIntervall_CheckedChanged);
            // 
            // _nudFilesCount
            // 
            resources.ApplyResources(this._nudFilesCount, "_nudFilesCount");
            this._nudFilesCount.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this._nudFilesCount.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this._nudFilesCount.Name = "_nudFilesCount";
            this._nudFilesCount.Value = new decimal(new int[] { 15, 0, 0, 0 });
            // 
            // _lblFiles
            // 
            resources.ApplyResources(this._lblFiles, "_lblFiles");
            this._lblFiles.Name = "_lblFiles";
            // 
            // _lblHours
            // 
            resources.ApplyResources(this._lblHours, "_lblHours");
            this._lblHours.Name = "_lblHours";
            // 
            // _nudHours
            // 
            resources.ApplyResources(this._nudHours, "_nudHours");
            this._nudHours.Maximum = new decimal(new int[] { 72, 0, 0, 0 });
            this._nudHours.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this._nudHours.Name = "_nudHours";
            this._nudHours.Value = new decimal(new int[] { 72, 0, 0, 0 });
            // 
            // _btnOk
            // 
            resources.ApplyResources(this._btnOk, "_btnOk");
            this._btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOk.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
            this._btnOk.Name = "_btnOk";
            this._btnOk.UseVisualStyleBackColor = true;
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // _aoNumberBox
            // 
            resources.ApplyResources(this._aoNumberBox, "_aoNumberBox");
            this._aoNumberBox.Name = "_aoNumberBox";
            // 
            // _aoNumber
            // 
            resources.ApplyResources(this._aoNumber, "_aoNumber");
            this._aoNumber.Name = "_aoNumber";
            // 
            // _aocbAccelLogging
            // 
            resources.ApplyResources(this._aocbAccelLogging, "_aocbAccelLogging");
            this._aocbAccelLogging.Name = "_aocbAccelLogging";
            this._aocbAccelLogging.UseVisualStyleBackColor = true;
            this._aocbAccelLogging.CheckedChanged += new System.EventHandler(this._aocbAccelLogging_CheckedChanged);
            // 
            // _aorbSize
            // 
            resources.ApplyResources(this._aorbSize, "_aorbSize");
            this._aorbSize.Name = "_aorbSize";
            this._aorbSize.UseVisualStyleBackColor = true;
            this._aorbSize.CheckedChanged += new System.EventHandler(this._aorbSize_CheckedChanged);
            // 
            // _aoTime2
            // 
            resources.ApplyResources(this._aoTime2, "_aoTime2");
            this._aoTime2.Name = "_aoTime2";
            // 
            // _aorbTime
            // 
            resources.ApplyResources(this._aorbTime, "_aorbTime");
            this._aorbTime.Name = "_aorbTime";
            this._aorbTime.UseVisualStyleBackColor = true;
            this._aorbTime.CheckedChanged += new System.EventHandler(this._aorbTime_CheckedChanged);
            // 
            // _aoTimeNUD
            // 
            resources.ApplyResources(this._aoTimeNUD, "_aoTimeNUD");
            this._aoTimeNUD.Maximum = new decimal(new int[] { 48, 0, 0, 0 });
            this._aoTimeNUD.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this._aoTimeNUD.Name = "_aoTimeNUD";
            this._aoTimeNUD.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // 
            // _aoSizeNUD
            // 
            resources.ApplyResources(this._aoSizeNUD, "_aoSizeNUD");
            this._aoSizeNUD.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this._aoSizeNUD.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this._aoSizeNUD.Name = "_aoSizeNUD";
            this._aoSizeNUD.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // _aoSize2
            // 
            resources.ApplyResources(this._aoSize2, "_aoSize2");
            this._aoSize2.Name = "_aoSize2";
            // 
            // _btnCancel
            // 
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnCancel.Image = global::QUARORIO.CP.Properties.Resources.False_Enabled;
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            // 
            // _outerPanel
            // 
            resources.ApplyResources(this._outerPanel, "_outerPanel");
            this._outerPanel.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._outerPanel.Controls.Add(this._innerPanel);
            this._outerPanel.Name = "_outerPanel";
            // 
            // _innerPanel
            // 
            resources.ApplyResources(this._innerPanel, "_innerPanel");
            this._innerPanel.BackColor = System.Drawing.Color.White;
            this._innerPanel.Controls.Add(this._pnlBottom);
            this._innerPanel.Controls.Add(this._pnlTop);
            this._innerPanel.Controls.Add(this.lblLoggingAcceLData);
            this._innerPanel.Controls.Add(this.lblContentOfTheReportArchive);
            this._innerPanel.Name = "_innerPanel";
            // 
            // _pnlBottom
            // 
            this._pnlBottom.Controls.Add(this._aorbSize);
            this._pnlBottom.Controls.Add(this._aoSize2);
            this._pnlBottom.Controls.Add(this._aoSizeNUD);
            this._pnlBottom.Controls.Add(this._aoNumberBox);
            this._pnlBottom.Controls.Add(this._aoTimeNUD);
            this._pnlBottom.Controls.Add(this._aorbTime);
            this._pnlBottom.Controls.Add(this._aoNumber);
            this._pnlBottom.Controls.Add(this._aoTime2);
            this._pnlBottom.Controls.Add(this._aocbAccelLogging);
            resources.ApplyResources(this._pnlBottom, "_pnlBottom");
            this._pnlBottom.Name = "_pnlBottom";
            // 
            // _pnlTop
            // 
            this._pnlTop.Controls.Add(this._rbAllFiles);
            this._pnlTop.Controls.Add(this._nudHours);
            this._pnlTop.Controls.Add(this._rbTimeIntervall);
            this._pnlTop.Controls.Add(this._nudFilesCount);
            this._pnlTop.Controls.Add(this._lblHours);
            this._pnlTop.Controls.Add(this._lblFiles);
            this._pnlTop.Controls.Add(this._rbCount);
            resources.ApplyResources(this._pnlTop, "_pnlTop");
            this._pnlTop.Name = "_pnlTop";
            // 
            // lblLoggingAcceLData
            // 
            resources.ApplyResources(this.lblLoggingAcceLData, "lblLoggingAcceLData");
            this.lblLoggingAcceLData.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.lblLoggingAcceLData.Name = "lblLoggingAcceLData";
            // 
            // lblContentOfTheReportArchive
            // 
            resources.ApplyResources(this.lblContentOfTheReportArchive, "lblContentOfTheReportArchive");
            this.lblContentOfTheReportArchive.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.lblContentOfTheReportArchive.Name = "lblContentOfTheReportArchive";
            // 
            // ConfigErrorReportDlg
            // 
            this.AcceptButton = this._btnOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._outerPanel);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigErrorReportDlg";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this._nudFilesCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._aoTimeNUD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._aoSizeNUD)).EndInit();
            this._outerPanel.ResumeLayout(false);
            this._innerPanel.ResumeLayout(false);
            this._pnlBottom.ResumeLayout(false);
            this._pnlBottom.PerformLayout();
            this._pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton _rbAllFiles;
        private System.Windows.Forms.RadioButton _rbCount;
        private System.Windows.Forms.RadioButton _rbTimeIntervall;
        private System.Windows.Forms.NumericUpDown _nudFilesCount;
        private System.Windows.Forms.Label _lblFiles;
        private System.Windows.Forms.Label _lblHours;
        private System.Windows.Forms.NumericUpDown _nudHours;
        private System.Windows.Forms.Button _btnOk;
        private System.Windows.Forms.Label _aoTime2;
        private System.Windows.Forms.NumericUpDown _aoTimeNUD;
        private System.Windows.Forms.RadioButton _aorbSize;
        private System.Windows.Forms.RadioButton _aorbTime;
        private System.Windows.Forms.NumericUpDown _aoSizeNUD;
        private System.Windows.Forms.Label _aoSize2;
        private System.Windows.Forms.Label _aoNumber;
        private System.Windows.Forms.CheckBox _aocbAccelLogging;
        private System.Windows.Forms.TextBox _aoNumberBox;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.Panel _outerPanel;
        private System.Windows.Forms.Panel _innerPanel;
        private System.Windows.Forms.Label lblContentOfTheReportArchive;
        private System.Windows.Forms.Label lblLoggingAcceLData;
        private System.Windows.Forms.Panel _pnlBottom;
        private System.Windows.Forms.Panel _pnlTop;
    }
}
