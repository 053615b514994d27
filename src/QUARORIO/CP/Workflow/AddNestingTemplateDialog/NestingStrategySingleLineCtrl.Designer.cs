namespace QUARORIO.CP.Workflow.AddNestingTemplateDialog
{
    partial class NestingStrategySingleLineCtrl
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
         
        #region Component Designer generated code
 
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestingStrategySingleLineCtrl));
            this._generalSettingsLabel = new System.Windows.Forms.Label();
            this._rotationCheckBox = new System.Windows.Forms.CheckBox();
            this._distanceLabel = new System.Windows.Forms.Label();
            this._LinePanel = new System.Windows.Forms.Panel();
            this._MaxTimeLimitReachedLabel = new System.Windows.Forms.Label();
            this._maxWidthFilledLabel = new System.Windows.Forms.Label();
            this.pbSingleLineNesting = new System.Windows.Forms.PictureBox();
            this._paperWidthFillDegreeStringEdit = new QUARORIO.Controls.StringEdit();
            this._distanceStringEdit = new QUARORIO.Controls.StringEdit();
            this._rotationComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._maximumImageAgeStringEdit = new QUARORIO.Controls.StringEdit();
            this.textBoxSingleLineNestingInfo = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbSingleLineNesting)).BeginInit();
            this.SuspendLayout();
            // 
            // _generalSettingsLabel
            // 
            resources.ApplyResources(this._generalSettingsLabel, "_generalSettingsLabel");
            this._generalSettingsLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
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
            // _LinePanel
            // 
            resources.ApplyResources(this._LinePanel, "_LinePanel");
            this._LinePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this._LinePanel.Name = "_LinePanel";
            // 
            // _MaxTimeLimitReachedLabel
            // 
            resources.ApplyResources(this._MaxTimeLimitReachedLabel, "_MaxTimeLimitReachedLabel");
            this._MaxTimeLimitReachedLabel.ForeColor = System.Drawing.Color.Black;
            this._MaxTimeLimitReachedLabel.Name = "_MaxTimeLimitReachedLabel";
            // 
            // _maxWidthFilledLabel
            // 
            resources.ApplyResources(this._maxWidthFilledLabel, "_maxWidthFilledLabel");
            this._maxWidthFilledLabel.ForeColor = System.Drawing.Color.Black;
            this._maxWidthFilledLabel.Name = "_maxWidthFilledLabel";
            // 
            // pbSingleLineNesting
            // 
            resources.ApplyResources(this.pbSingleLineNesting, "pbSingleLineNesting");
            this.pbSingleLineNesting.Name = "pbSingleLineNesting";
            this.pbSingleLineNesting.TabStop = false;
            // 
            // _paperWidthFillDegreeStringEdit
            // 
            this._paperWidthFillDegreeStringEdit.BackColor = System.Drawing.Color.White;
            this._paperWidthFillDegreeStringEdit.DecimalPlaces = 0;
            this._paperWidthFillDegreeStringEdit.ForeColor = System.Drawing.Color.Black;
            this._paperWidthFillDegreeStringEdit.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._paperWidthFillDegreeStringEdit, "_paperWidthFillDegreeStringEdit");
            this._paperWidthFillDegreeStringEdit.MaxVal = 100D;
            this._paperWidthFillDegreeStringEdit.MinVal = 1D;
            this._paperWidthFillDegreeStringEdit.Name = "_paperWidthFillDegreeStringEdit";
            this._paperWidthFillDegreeStringEdit.ReadOnly = false;
            this._paperWidthFillDegreeStringEdit.Value = 80D;
            this._paperWidthFillDegreeStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._paperWidthFillDegreeStringEdit_DoubleChanged);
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
            this._distanceStringEdit.MinVal = 0.2D;
            this._distanceStringEdit.Name = "_distanceStringEdit";
            this._distanceStringEdit.ReadOnly = false;
            this._distanceStringEdit.Value = 0.2D;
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
            // textBoxSingleLineNestingInfo
            // 
            resources.ApplyResources(this.textBoxSingleLineNestingInfo, "textBoxSingleLineNestingInfo");
            this.textBoxSingleLineNestingInfo.BackColor = System.Drawing.Color.White;
            this.textBoxSingleLineNestingInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSingleLineNestingInfo.Name = "textBoxSingleLineNestingInfo";
            this.textBoxSingleLineNestingInfo.ReadOnly = true;
            // 
            // NestingStrategySingleLineCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.textBoxSingleLineNestingInfo);
            this.Controls.Add(this.pbSingleLineNesting);
            this.Controls.Add(this._maxWidthFilledLabel);
            this.Controls.Add(this._paperWidthFillDegreeStringEdit);
            this.Controls.Add(this._MaxTimeLimitReachedLabel);
            this.Controls.Add(this._LinePanel);
            this.Controls.Add(this._distanceStringEdit);
            this.Controls.Add(this._distanceLabel);
            this.Controls.Add(this._rotationComboBox);
            this.Controls.Add(this._rotationCheckBox);
            this.Controls.Add(this._generalSettingsLabel);
            this.Controls.Add(this._maximumImageAgeStringEdit);
            resources.ApplyResources(this, "$this");
            this.Name = "NestingStrategySingleLineCtrl";
            ((System.ComponentModel.ISupportInitialize)(this.pbSingleLineNesting)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private QUARORIO.Controls.StringEdit _maximumImageAgeStringEdit;
        private System.Windows.Forms.Label _generalSettingsLabel;
        private System.Windows.Forms.CheckBox _rotationCheckBox;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _rotationComboBox;
        private System.Windows.Forms.Label _distanceLabel;
        private QUARORIO.Controls.StringEdit _distanceStringEdit;
        private System.Windows.Forms.Panel _LinePanel;
        private System.Windows.Forms.Label _MaxTimeLimitReachedLabel;
        private System.Windows.Forms.Label _maxWidthFilledLabel;
        private QUARORIO.Controls.StringEdit _paperWidthFillDegreeStringEdit;
        private System.Windows.Forms.PictureBox pbSingleLineNesting;
        private System.Windows.Forms.TextBox textBoxSingleLineNestingInfo;
    }
}
