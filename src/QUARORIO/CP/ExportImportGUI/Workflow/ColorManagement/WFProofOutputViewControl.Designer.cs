namespace QUARORIO.CP.ExportImportGUI.Workflow.ColorManagement
{
    partial class WFProofOutputViewControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label _labelStd;
        private System.Windows.Forms.Panel _panel1;
        private System.Windows.Forms.Label _labelProfile;
        private System.Windows.Forms.TextBox _textBoxStandard;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboProofType;
        private System.Windows.Forms.Label _labelIntent;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboIntent;
        private System.Windows.Forms.Label _labelProofType;
        private QUARORIO.Controls.OpenFileBox _fileBoxStandard;

        private System.Windows.Forms.Panel _panelStd;
        private System.Windows.Forms.Panel _panelStdCustom;
        private System.Windows.Forms.CheckBox _sharpnessCheckBox;
        private QUARORIO.Controls.SharpeningParameterControl _sharpeningParameterControl;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _comboEmbedded;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WFProofOutputViewControl));
            this._labelStd = new System.Windows.Forms.Label();
            this._panel1 = new System.Windows.Forms.Panel();
            this._sharpeningParameterControl = new QUARORIO.Controls.SharpeningParameterControl();
            this._sharpnessCheckBox = new System.Windows.Forms.CheckBox();
            this._panelStd = new System.Windows.Forms.Panel();
            this._panelStdCustom = new System.Windows.Forms.Panel();
            this._comboEmbedded = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._fileBoxStandard = new QUARORIO.Controls.OpenFileBox();
            this._comboIntent = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._labelIntent = new System.Windows.Forms.Label();
            this._labelProfile = new System.Windows.Forms.Label();
            this._textBoxStandard = new System.Windows.Forms.TextBox();
            this._comboProofType = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._labelProofType = new System.Windows.Forms.Label();
            this._panel1.SuspendLayout();
            this._panelStd.SuspendLayout();
            this._panelStdCustom.SuspendLayout();
            this.SuspendLayout();
            // 
            // _labelStd
            // 
            resources.ApplyResources(this._labelStd, "_labelStd");
            this._labelStd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._labelStd.Name = "_labelStd";
            // 
            // _panel1
            // 
            resources.ApplyResources(this._panel1, "_panel1");
            this._panel1.Controls.Add(this._sharpeningParameterControl);
            this._panel1.Controls.Add(this._sharpnessCheckBox);
            this._panel1.Controls.Add(this._panelStd);
            this._panel1.Name = "_panel1";
            // 
            // _sharpeningParameterControl
            // 
            resources.ApplyResources(this._sharpeningParameterControl, "_sharpeningParameterControl");
            this._sharpeningParameterControl.Name = "_sharpeningParameterControl";
            // 
            // _sharpnessCheckBox
            // 
            resources.ApplyResources(this._sharpnessCheckBox, "_sharpnessCheckBox");
            this._sharpnessCheckBox.Name = "_sharpnessCheckBox";
            this._sharpnessCheckBox.UseVisualStyleBackColor = true;
            // 
            // _panelStd
            // 
            resources.ApplyResources(this._panelStd, "_panelStd");
            this._panelStd.Controls.Add(this._panelStdCustom);
            this._panelStd.Controls.Add(this._textBoxStandard);
            this._panelStd.Controls.Add(this._labelStd);
            this._panelStd.Controls.Add(this._comboProofType);
            this._panelStd.Controls.Add(this._labelProofType);
            this._panelStd.Name = "_panelStd";
            // 
            // _panelStdCustom
            // 
            resources.ApplyResources(this._panelStdCustom, "_panelStdCustom");
            this._panelStdCustom.Controls.Add(this._comboEmbedded);
            this._panelStdCustom.Controls.Add(this._fileBoxStandard);
            this._panelStdCustom.Controls.Add(this._comboIntent);
            this._panelStdCustom.Controls.Add(this._labelIntent);
            this._panelStdCustom.Controls.Add(this._labelProfile);
            this._panelStdCustom.Name = "_panelStdCustom";
            // 
            // _comboEmbedded
            // 
            resources.ApplyResources(this._comboEmbedded, "_comboEmbedded");
            this._comboEmbedded.AutoAdjustItemHeight = false;
            this._comboEmbedded.AutoSizeDropDownWidth = true;
            this._comboEmbedded.BackColor = System.Drawing.Color.White;
            this._comboEmbedded.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._comboEmbedded.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboEmbedded.ForeColor = System.Drawing.Color.Black;
            this._comboEmbedded.FormattingEnabled = true;
            this._comboEmbedded.Name = "_comboEmbedded";
            this._comboEmbedded.ParentDatagridViewRowIndex = 0;
            this._comboEmbedded.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboEmbedded.SeparatorHeight = 1;
            this._comboEmbedded.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._comboEmbedded.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboEmbedded.ShowToolTip = true;
            this._comboEmbedded.UseBackColorForDisabledState = false;
            // 
            // _fileBoxStandard
            // 
            resources.ApplyResources(this._fileBoxStandard, "_fileBoxStandard");
            this._fileBoxStandard.DefaultPathForOpenFileDlg = "";
            this._fileBoxStandard.dialogDir = "";
            this._fileBoxStandard.dialogFilename = "";
            this._fileBoxStandard.dialogFilter = "";
            this._fileBoxStandard.dialogTitle = "Choose Profile";
            this._fileBoxStandard.EnableTextBox = true;
            this._fileBoxStandard.ExtraValidator = null;
            this._fileBoxStandard.fileName = "";
            this._fileBoxStandard.FireOnlyIfExist = false;
            this._fileBoxStandard.FullPathToolTip = false;
            this._fileBoxStandard.Multiselect = false;
            this._fileBoxStandard.Name = "_fileBoxStandard";
            this._fileBoxStandard.onlyDialog = false;
            this._fileBoxStandard.validateName = true;
            // 
            // _comboIntent
            // 
            resources.ApplyResources(this._comboIntent, "_comboIntent");
            this._comboIntent.AutoAdjustItemHeight = false;
            this._comboIntent.AutoSizeDropDownWidth = true;
            this._comboIntent.BackColor = System.Drawing.Color.White;
            this._comboIntent.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._comboIntent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboIntent.ForeColor = System.Drawing.Color.Black;
            this._comboIntent.FormattingEnabled = true;
            this._comboIntent.Name = "_comboIntent";
            this._comboIntent.ParentDatagridViewRowIndex = 0;
            this._comboIntent.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboIntent.SeparatorHeight = 1;
            this._comboIntent.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._comboIntent.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboIntent.ShowToolTip = true;
            this._comboIntent.UseBackColorForDisabledState = false;
            // 
            // _labelIntent
            // 
            resources.ApplyResources(this._labelIntent, "_labelIntent");
            this._labelIntent.Name = "_labelIntent";
            // 
            // _labelProfile
            // 
            resources.ApplyResources(this._labelProfile, "_labelProfile");
            this._labelProfile.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._labelProfile.Name = "_labelProfile";
            // 
            // _textBoxStandard
            // 
            resources.ApplyResources(this._textBoxStandard, "_textBoxStandard");
            this._textBoxStandard.BackColor = System.Drawing.Color.White;
            this._textBoxStandard.ForeColor = System.Drawing.Color.Black;
            this._textBoxStandard.Name = "_textBoxStandard";
            // 
            // _comboProofType
            // 
            this._comboProofType.AutoAdjustItemHeight = false;
            this._comboProofType.AutoSizeDropDownWidth = true;
            this._comboProofType.BackColor = System.Drawing.Color.White;
            this._comboProofType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._comboProofType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboProofType.ForeColor = System.Drawing.Color.Black;
            this._comboProofType.FormattingEnabled = true;
            resources.ApplyResources(this._comboProofType, "_comboProofType");
            this._comboProofType.Name = "_comboProofType";
            this._comboProofType.ParentDatagridViewRowIndex = 0;
            this._comboProofType.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._comboProofType.SeparatorHeight = 1;
            this._comboProofType.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._comboProofType.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._comboProofType.ShowToolTip = true;
            this._comboProofType.UseBackColorForDisabledState = false;
            // 
            // _labelProofType
            // 
            resources.ApplyResources(this._labelProofType, "_labelProofType");
            this._labelProofType.Name = "_labelProofType";
            // 
            // WFProofOutputViewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._panel1);
            resources.ApplyResources(this, "$this");
            this.Name = "WFProofOutputViewControl";
            this._panel1.ResumeLayout(false);
            this._panel1.PerformLayout();
            this._panelStd.ResumeLayout(false);
            this._panelStd.PerformLayout();
            this._panelStdCustom.ResumeLayout(false);
            this._panelStdCustom.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
