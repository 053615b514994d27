namespace QUARORIO.CP.Workflow.AddNestingTemplateDialog
{
    partial class NestingStrategyAutoCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestingStrategyAutoCtrl));
            this._SettingsForRollMediaLabel = new System.Windows.Forms.Label();
            this._minimumPaperUsageCheckBox = new System.Windows.Forms.CheckBox();
            this._sheetSettingsLabel = new System.Windows.Forms.Label();
            this._sheetMinimumPaperUsageCheckBox = new System.Windows.Forms.CheckBox();
            this._generalSettingsLabel = new System.Windows.Forms.Label();
            this._rotationCheckBox = new System.Windows.Forms.CheckBox();
            this._distanceLabel = new System.Windows.Forms.Label();
            this._rollMaximumPaperLengthLabel = new System.Windows.Forms.Label();
            this._LinePanel = new System.Windows.Forms.Panel();
            this._MaxTimeLimitReachedLabel = new System.Windows.Forms.Label();
            this.pbAutomaticNesting = new System.Windows.Forms.PictureBox();
            this._distanceStringEdit = new QUARORIO.Controls.StringEdit();
            this._rotationComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._sheetMinimumPaperUsageStringEdit = new QUARORIO.Controls.StringEdit();
            this._rollMaximumPaperLengthStringEdit = new QUARORIO.Controls.StringEdit();
            this._minimumPaperUsageStringEdit = new QUARORIO.Controls.StringEdit();
            this._maximumImageAgeStringEdit = new QUARORIO.Controls.StringEdit();
            this.textBoxAutomaticNestingInfo = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbAutomaticNesting)).BeginInit();
            this.SuspendLayout();
            // 
            // _SettingsForRollMediaLabel
            // 
            resources.ApplyResources(this._SettingsForRollMediaLabel, "_SettingsForRollMediaLabel");
            this._SettingsForRollMediaLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._SettingsForRollMediaLabel.Name = "_SettingsForRollMediaLabel";
            // 
            // _minimumPaperUsageCheckBox
            // 
            resources.ApplyResources(this._minimumPaperUsageCheckBox, "_minimumPaperUsageCheckBox");
            this._minimumPaperUsageCheckBox.Name = "_minimumPaperUsageCheckBox";
            this._minimumPaperUsageCheckBox.UseVisualStyleBackColor = true;
            this._minimumPaperUsageCheckBox.CheckedChanged += new System.EventHandler(this._minimumPaperUsageCheckBox_CheckedChanged);
            // 
            // _sheetSettingsLabel
            // 
            resources.ApplyResources(this._sheetSettingsLabel, "_sheetSettingsLabel");
            this._sheetSettingsLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._sheetSettingsLabel.Name = "_sheetSettingsLabel";
            // 
            // _sheetMinimumPaperUsageCheckBox
            // 
            resources.ApplyResources(this._sheetMinimumPaperUsageCheckBox, "_sheetMinimumPaperUsageCheckBox");
            this._sheetMinimumPaperUsageCheckBox.Name = "_sheetMinimumPaperUsageCheckBox";
            this._sheetMinimumPaperUsageCheckBox.UseVisualStyleBackColor = true;
            this._sheetMinimumPaperUsageCheckBox.CheckedChanged += new System.EventHandler(this._sheetMinimumPaperUsageCheckBox_CheckedChanged);
            // 
            // _generalSettingsLabel
            // 
            resources.ApplyResources(this._generalSettingsLabel, "_generalSettingsLabel");
            this._generalSettingsLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._generalSettingsLabel.Name = "_generalSettingsLabel";
            // 
            // _rotationCheckBox
            // 
            resources.ApplyResources(this._rotationCheckBox, "_rotationCheckBox");
            this._rotationCheckBox.Name = "_rotationCheckBox";
            this._rotationCheckBox.UseVisualStyleBackColor = true;
            this._rotationCheckBox.CheckedChanged += new System.EventHandler(this._rotationCheckBox_CheckedChanged);
            // 
            // _distanceLabel
            // 
            resources.ApplyResources(this._distanceLabel, "_distanceLabel");
            this._distanceLabel.Name = "_distanceLabel";
            // 
            // _rollMaximumPaperLengthLabel
            // 
            resources.ApplyResources(this._rollMaximumPaperLengthLabel, "_rollMaximumPaperLengthLabel");
            this._rollMaximumPaperLengthLabel.Name = "_rollMaximumPaperLengthLabel";
            // 
            // _LinePanel
            // 
            resources.ApplyResources(this._LinePanel, "_LinePanel");
            this._LinePanel.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._LinePanel.Name = "_LinePanel";
            // 
            // _MaxTimeLimitReachedLabel
            // 
            resources.ApplyResources(this._MaxTimeLimitReachedLabel, "_MaxTimeLimitReachedLabel");
            this._MaxTimeLimitReachedLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._MaxTimeLimitReachedLabel.Name = "_MaxTimeLimitReachedLabel";
            // 
            // pbAutomaticNesting
            // 
            resources.ApplyResources(this.pbAutomaticNesting, "pbAutomaticNesting");
            this.pbAutomaticNesting.Name = "pbAutomaticNesting";
            this.pbAutomaticNesting.TabStop = false;
            // 
            // _distanceStringEdit
            // 
            this._distanceStringEdit.BackColor = System.Drawing.Color.White;
            this._distanceStringEdit.DecimalPlaces = 1;
            this._distanceStringEdit.DisplayString = "mm";
            this._distanceStringEdit.ForeColor = System.Drawing.Color.Black;
            this._distanceStringEdit.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._distanceStringEdit, "_distanceStringEdit");
            this._distanceStringEdit.MaxVal = 500D;
            this._distanceStringEdit.Name = "_distanceStringEdit";
            this._distanceStringEdit.ReadOnly = false;
            this._distanceStringEdit.Value = 0.1D;
            this._distanceStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._distanceStringEdit_DoubleChanged);
            // 
            // _rotationComboBox
            // 
            this._rotationComboBox.AutoAdjustItemHeight = false;
            this._rotationComboBox.AutoSizeDropDownWidth = true;
            this._rotationComboBox.BackColor = System.Drawing.Color.White;
            this._rotationComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._rotationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._rotationComboBox.DropDownWidth = 150;
            this._rotationComboBox.ForeColor = System.Drawing.Color.Black;
            this._rotationComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._rotationComboBox, "_rotationComboBox");
            this._rotationComboBox.Name = "_rotationComboBox";
            this._rotationComboBox.ParentDatagridViewRowIndex = 0;
            this._rotationComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._rotationComboBox.SeparatorHeight = 1;
            this._rotationComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._rotationComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._rotationComboBox.ShowToolTip = true;
            this._rotationComboBox.UseBackColorForDisabledState = false;
            this._rotationComboBox.SelectedIndexChanged += new System.EventHandler(this._rotationComboBox_SelectedIndexChanged);
            // 
            // _sheetMinimumPaperUsageStringEdit
            // 
            this._sheetMinimumPaperUsageStringEdit.BackColor = System.Drawing.Color.White;
            this._sheetMinimumPaperUsageStringEdit.ForeColor = System.Drawing.Color.Black;
            this._sheetMinimumPaperUsageStringEdit.InnerBackColor = System.Drawing.Color.White;
            this._sheetMinimumPaperUsageStringEdit.DecimalPlaces = 0;
            this._sheetMinimumPaperUsageStringEdit.DisplayString = "%";
            resources.ApplyResources(this._sheetMinimumPaperUsageStringEdit, "_sheetMinimumPaperUsageStringEdit");
            this._sheetMinimumPaperUsageStringEdit.MaxVal = 80D;
            this._sheetMinimumPaperUsageStringEdit.MinVal = 10D;
            this._sheetMinimumPaperUsageStringEdit.Name = "_sheetMinimumPaperUsageStringEdit";
            this._sheetMinimumPaperUsageStringEdit.ReadOnly = false;
            this._sheetMinimumPaperUsageStringEdit.Value = 10D;
            this._sheetMinimumPaperUsageStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._sheetMinimumPaperUsageStringEdit_DoubleChanged);
            // 
            // _rollMaximumPaperLengthStringEdit
            // 
            this._rollMaximumPaperLengthStringEdit.BackColor = System.Drawing.Color.White;
            this._rollMaximumPaperLengthStringEdit.DecimalPlaces = 0;
            this._rollMaximumPaperLengthStringEdit.DisplayString = "mm";
            this._rollMaximumPaperLengthStringEdit.ForeColor = System.Drawing.Color.Black;
            this._rollMaximumPaperLengthStringEdit.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._rollMaximumPaperLengthStringEdit, "_rollMaximumPaperLengthStringEdit");
            this._rollMaximumPaperLengthStringEdit.Name = "_rollMaximumPaperLengthStringEdit";
            this._rollMaximumPaperLengthStringEdit.ReadOnly = false;
            this._rollMaximumPaperLengthStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._rollMaximumPaperLengthStringEdit_DoubleChanged);
            // 
            // _minimumPaperUsageStringEdit
            // 
            this._minimumPaperUsageStringEdit.BackColor = System.Drawing.Color.White;
            this._minimumPaperUsageStringEdit.ForeColor = System.Drawing.Color.Black;
            this._minimumPaperUsageStringEdit.InnerBackColor = System.Drawing.Color.White;
            this._minimumPaperUsageStringEdit.DecimalPlaces = 0;
            this._minimumPaperUsageStringEdit.DisplayString = "%";
            resources.ApplyResources(this._minimumPaperUsageStringEdit, "_minimumPaperUsageStringEdit");
            this._minimumPaperUsageStringEdit.MaxVal = 100D;
            this._minimumPaperUsageStringEdit.MinVal = 10D;
            this._minimumPaperUsageStringEdit.Name = "_minimumPaperUsageStringEdit";
            this._minimumPaperUsageStringEdit.ReadOnly = false;
            this._minimumPaperUsageStringEdit.Value = 10D;
            this._minimumPaperUsageStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._minimumPaperUsageStringEdit_DoubleChanged);
            // 
            // _maximumImageAgeStringEdit
            // 
            this._maximumImageAgeStringEdit.BackColor = System.Drawing.Color.White;
            this._maximumImageAgeStringEdit.DecimalPlaces = 0;
            this._maximumImageAgeStringEdit.DisplayString = "min";
            this._maximumImageAgeStringEdit.ForeColor = System.Drawing.Color.Black;
            this._maximumImageAgeStringEdit.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._maximumImageAgeStringEdit, "_maximumImageAgeStringEdit");
            this._maximumImageAgeStringEdit.MaxVal = 720D;
            this._maximumImageAgeStringEdit.MinVal = 1D;
            this._maximumImageAgeStringEdit.Name = "_maximumImageAgeStringEdit";
            this._maximumImageAgeStringEdit.ReadOnly = false;
            this._maximumImageAgeStringEdit.Value = 120D;
            this._maximumImageAgeStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._maximumImageAgeStringEdit_DoubleChanged);
            // 
            // textBoxAutomaticNestingInfo
            // 
            resources.ApplyResources(this.textBoxAutomaticNestingInfo, "textBoxAutomaticNestingInfo");
            this.textBoxAutomaticNestingInfo.BackColor = System.Drawing.Color.White;
            this.textBoxAutomaticNestingInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxAutomaticNestingInfo.Name = "textBoxAutomaticNestingInfo";
            this.textBoxAutomaticNestingInfo.ReadOnly = true;
            // 
            // NestingStrategyAutoCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.textBoxAutomaticNestingInfo);
            this.Controls.Add(this.pbAutomaticNesting);
            this.Controls.Add(this._MaxTimeLimitReachedLabel);
            this.Controls.Add(this._LinePanel);
            this.Controls.Add(this._rollMaximumPaperLengthLabel);
            this.Controls.Add(this._distanceStringEdit);
            this.Controls.Add(this._distanceLabel);
            this.Controls.Add(this._rotationComboBox);
            this.Controls.Add(this._rotationCheckBox);
            this.Controls.Add(this._generalSettingsLabel);
            this.Controls.Add(this._sheetMinimumPaperUsageStringEdit);
            this.Controls.Add(this._sheetMinimumPaperUsageCheckBox);
            this.Controls.Add(this._sheetSettingsLabel);
            this.Controls.Add(this._rollMaximumPaperLengthStringEdit);
            this.Controls.Add(this._minimumPaperUsageStringEdit);
            this.Controls.Add(this._minimumPaperUsageCheckBox);
            this.Controls.Add(this._SettingsForRollMediaLabel);
            this.Controls.Add(this._maximumImageAgeStringEdit);
            resources.ApplyResources(this, "$this");
            this.Name = "NestingStrategyAutoCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.pbAutomaticNesting)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private QUARORIO.Controls.StringEdit _maximumImageAgeStringEdit;
        private System.Windows.Forms.Label _SettingsForRollMediaLabel;
        private System.Windows.Forms.CheckBox _minimumPaperUsageCheckBox;
        private QUARORIO.Controls.StringEdit _minimumPaperUsageStringEdit;
        private QUARORIO.Controls.StringEdit _rollMaximumPaperLengthStringEdit;
        private System.Windows.Forms.Label _sheetSettingsLabel;
        private System.Windows.Forms.CheckBox _sheetMinimumPaperUsageCheckBox;
        private QUARORIO.Controls.StringEdit _sheetMinimumPaperUsageStringEdit;
        private System.Windows.Forms.Label _generalSettingsLabel;
        private System.Windows.Forms.CheckBox _rotationCheckBox;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _rotationComboBox;
        private System.Windows.Forms.Label _distanceLabel;
        private QUARORIO.Controls.StringEdit _distanceStringEdit;
        private System.Windows.Forms.Label _rollMaximumPaperLengthLabel;
        private System.Windows.Forms.Panel _LinePanel;
        private System.Windows.Forms.Label _MaxTimeLimitReachedLabel;
        private System.Windows.Forms.PictureBox pbAutomaticNesting;
        private System.Windows.Forms.TextBox textBoxAutomaticNestingInfo;
    }
}
