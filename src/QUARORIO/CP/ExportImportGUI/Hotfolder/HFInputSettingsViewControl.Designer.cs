namespace QUARORIO.CP.ExportImportGUI.Hotfolder
{
    partial class HFInputSettingsViewControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HFInputSettingsViewControl));
            this.quarorioTabControl1 = new QUARORIO.Controls.QuarorioTabControl();
            this._name = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._cbSearchSubfolder = new System.Windows.Forms.CheckBox();
            this._cbIgnoreCreationTime = new System.Windows.Forms.CheckBox();
            this._cbIgnoreModifiedTime = new System.Windows.Forms.CheckBox();
            this._cbWinNTPrinter = new System.Windows.Forms.CheckBox();
            this._numericDepth = new System.Windows.Forms.NumericUpDown();
            this._spoolerName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this._SpoolerPanel = new System.Windows.Forms.Panel();
            this._tbPPD = new System.Windows.Forms.TextBox();
            this._numericWaitBeforeProcessing = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this._tbDepth = new System.Windows.Forms.TextBox();
            this._hotfolderType = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this._ruleSet = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this._path = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._numericDepth)).BeginInit();
            this._SpoolerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numericWaitBeforeProcessing)).BeginInit();
            this.SuspendLayout();
            // 
            // quarorioTabControl1
            // 
            this.quarorioTabControl1.BackColor = System.Drawing.Color.Transparent;
            this.quarorioTabControl1.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioTabControl1.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            resources.ApplyResources(this.quarorioTabControl1, "quarorioTabControl1");
            this.quarorioTabControl1.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this.quarorioTabControl1.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.quarorioTabControl1.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl1.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.quarorioTabControl1.HeaderItemHeight = 10;
            this.quarorioTabControl1.HeaderSelectedColor = System.Drawing.Color.White;
            this.quarorioTabControl1.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.quarorioTabControl1.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            this.quarorioTabControl1.Name = "quarorioTabControl1";
            this.quarorioTabControl1.TabStop = false;
            // 
            // _name
            // 
            resources.ApplyResources(this._name, "_name");
            this._name.Name = "_name";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.label2.Name = "label2";
            // 
            // _cbSearchSubfolder
            // 
            resources.ApplyResources(this._cbSearchSubfolder, "_cbSearchSubfolder");
            this._cbSearchSubfolder.Name = "_cbSearchSubfolder";
            this._cbSearchSubfolder.UseVisualStyleBackColor = true;
            // 
            // _cbIgnoreCreationTime
            // 
            resources.ApplyResources(this._cbIgnoreCreationTime, "_cbIgnoreCreationTime");
            this._cbIgnoreCreationTime.Name = "_cbIgnoreCreationTime";
            this._cbIgnoreCreationTime.UseVisualStyleBackColor = true;
            // 
            // _cbIgnoreModifiedTime
            // 
            resources.ApplyResources(this._cbIgnoreModifiedTime, "_cbIgnoreModifiedTime");
            this._cbIgnoreModifiedTime.Name = "_cbIgnoreModifiedTime";
            this._cbIgnoreModifiedTime.UseVisualStyleBackColor = true;
            // 
            // _cbWinNTPrinter
            // 
            resources.ApplyResources(this._cbWinNTPrinter, "_cbWinNTPrinter");
            this._cbWinNTPrinter.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._cbWinNTPrinter.Name = "_cbWinNTPrinter";
            this._cbWinNTPrinter.UseVisualStyleBackColor = true;
            // 
            // _numericDepth
            // 
            resources.ApplyResources(this._numericDepth, "_numericDepth");
            this._numericDepth.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this._numericDepth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this._numericDepth.Name = "_numericDepth";
            this._numericDepth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // _spoolerName
            // 
            resources.ApplyResources(this._spoolerName, "_spoolerName");
            this._spoolerName.Name = "_spoolerName";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // _SpoolerPanel
            // 
            resources.ApplyResources(this._SpoolerPanel, "_SpoolerPanel");
            this._SpoolerPanel.Controls.Add(this._tbPPD);
            this._SpoolerPanel.Controls.Add(this.label3);
            this._SpoolerPanel.Controls.Add(this._spoolerName);
            this._SpoolerPanel.Controls.Add(this.label4);
            this._SpoolerPanel.Name = "_SpoolerPanel";
            // 
            // _tbPPD
            // 
            resources.ApplyResources(this._tbPPD, "_tbPPD");
            this._tbPPD.Name = "_tbPPD";
            // 
            // _numericWaitBeforeProcessing
            // 
            resources.ApplyResources(this._numericWaitBeforeProcessing, "_numericWaitBeforeProcessing");
            this._numericWaitBeforeProcessing.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this._numericWaitBeforeProcessing.Name = "_numericWaitBeforeProcessing";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // _tbDepth
            // 
            resources.ApplyResources(this._tbDepth, "_tbDepth");
            this._tbDepth.Name = "_tbDepth";
            // 
            // _hotfolderType
            // 
            resources.ApplyResources(this._hotfolderType, "_hotfolderType");
            this._hotfolderType.Name = "_hotfolderType";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.label7.Name = "label7";
            // 
            // _ruleSet
            // 
            resources.ApplyResources(this._ruleSet, "_ruleSet");
            this._ruleSet.Name = "_ruleSet";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label8.Name = "label8";
            // 
            // _path
            // 
            resources.ApplyResources(this._path, "_path");
            this._path.Name = "_path";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.label9.Name = "label9";
            // 
            // HFInputSettingsViewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label9);
            this.Controls.Add(this._ruleSet);
            this.Controls.Add(this.label8);
            this.Controls.Add(this._hotfolderType);
            this.Controls.Add(this.label7);
            this.Controls.Add(this._tbDepth);
            this.Controls.Add(this._path);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this._numericWaitBeforeProcessing);
            this.Controls.Add(this._SpoolerPanel);
            this.Controls.Add(this._numericDepth);
            this.Controls.Add(this._cbWinNTPrinter);
            this.Controls.Add(this._cbIgnoreModifiedTime);
            this.Controls.Add(this._cbIgnoreCreationTime);
            this.Controls.Add(this._cbSearchSubfolder);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._name);
            this.Controls.Add(this.quarorioTabControl1);
            resources.ApplyResources(this, "$this");
            this.Name = "HFInputSettingsViewControl";
            ((System.ComponentModel.ISupportInitialize)(this._numericDepth)).EndInit();
            this._SpoolerPanel.ResumeLayout(false);
            this._SpoolerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._numericWaitBeforeProcessing)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private QUARORIO.Controls.QuarorioTabControl quarorioTabControl1;
        private System.Windows.Forms.TextBox _name;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox _cbSearchSubfolder;
        private System.Windows.Forms.CheckBox _cbIgnoreCreationTime;
        private System.Windows.Forms.CheckBox _cbIgnoreModifiedTime;
        private System.Windows.Forms.CheckBox _cbWinNTPrinter;
        private System.Windows.Forms.NumericUpDown _numericDepth;
        private System.Windows.Forms.TextBox _spoolerName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel _SpoolerPanel;
        private System.Windows.Forms.NumericUpDown _numericWaitBeforeProcessing;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox _tbDepth;
        private System.Windows.Forms.TextBox _tbPPD;
        private System.Windows.Forms.TextBox _hotfolderType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox _ruleSet;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox _path;
        private System.Windows.Forms.Label label9;
    }
}
