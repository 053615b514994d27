using System;
using System.Windows.Forms;

using BasicTools.Help;
using System.ComponentModel;
using QUARORIO.Dialog;
using QUARORIO.Tools.UI;
using System.Drawing;
using QUARORIO.Controls;

namespace QUARORIO.Controls
{    
    partial class ProofOutput
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProofOutput));
            this.pictureBoxInfo = new System.Windows.Forms.PictureBox();
            this._StandardPrompt = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelStd = new System.Windows.Forms.Panel();
            this.panelProfileInfo = new System.Windows.Forms.Panel();
            this.textboxProfileInfo = new System.Windows.Forms.TextBox();
            this.panelStdCustom = new System.Windows.Forms.Panel();
            this.comboEmbedded = new QuarorioSeparatorComboBox();
            this.fileBoxStandard = new OpenFileBox();
            this.comboIntent = new QuarorioSeparatorComboBox();
            this.labelIntent = new System.Windows.Forms.Label();
            this.labelProfile = new System.Windows.Forms.Label();
            this.comboStandard = new QUARORIO.CP.QuarorioComboBoxes.QuarorioComboBoxWithRecentItems();
            this.labelVersion = new System.Windows.Forms.Label();
            this.comboProofType = new QuarorioSeparatorComboBox();
            this.comboVersion = new QuarorioSeparatorComboBox();
            this.labelProofType = new System.Windows.Forms.Label();
            this._sharpeningParameterControl = new QUARORIO.Controls.SharpeningParameterControl();
            this._sharpeningCheckBox = new System.Windows.Forms.CheckBox();
            this.labelSettings = new System.Windows.Forms.Label();
            this.panelSettings = new System.Windows.Forms.Panel();
            this.labelActCali = new QUARORIO.Controls.QuarorioPathLabel();
            this.labelActPap = new System.Windows.Forms.Label();
            this.labelActPrinter = new System.Windows.Forms.Label();
            this.labelCali = new System.Windows.Forms.Label();
            this._MediaLabel = new System.Windows.Forms.Label();
            this.labelPrinter = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).BeginInit();
            this.panel1.SuspendLayout();
            this.panelStd.SuspendLayout();
            this.panelProfileInfo.SuspendLayout();
            this.panelStdCustom.SuspendLayout();
            this.panelSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxInfo
            // 
            resources.ApplyResources(this.pictureBoxInfo, "pictureBoxInfo");
            this.pictureBoxInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBoxInfo.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.imgInfo1;
            this.pictureBoxInfo.Name = "pictureBoxInfo";
            this.pictureBoxInfo.TabStop = false;
            this.pictureBoxInfo.Click += new System.EventHandler(this.pictureBoxInfo_Click);
            // 
            // _StandardPrompt
            // 
            resources.ApplyResources(this._StandardPrompt, "_StandardPrompt");
            this._StandardPrompt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._StandardPrompt.Name = "_StandardPrompt";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.panelStd);
            this.panel1.Controls.Add(this._sharpeningParameterControl);
            this.panel1.Controls.Add(this._sharpeningCheckBox);
            this.panel1.Controls.Add(this.labelSettings);
            this.panel1.Controls.Add(this.panelSettings);
            this.panel1.Name = "panel1";
            // 
            // panelStd
            // 
            resources.ApplyResources(this.panelStd, "panelStd");
            this.panelStd.Controls.Add(this.pictureBoxInfo);
            this.panelStd.Controls.Add(this.panelProfileInfo);
            this.panelStd.Controls.Add(this.panelStdCustom);
            this.panelStd.Controls.Add(this.comboStandard);
            this.panelStd.Controls.Add(this._StandardPrompt);
            this.panelStd.Controls.Add(this.labelVersion);
            this.panelStd.Controls.Add(this.comboProofType);
            this.panelStd.Controls.Add(this.comboVersion);
            this.panelStd.Controls.Add(this.labelProofType);
            this.panelStd.Name = "panelStd";
            // 
            // panelProfileInfo
            // 
            resources.ApplyResources(this.panelProfileInfo, "panelProfileInfo");
            this.panelProfileInfo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelProfileInfo.Controls.Add(this.textboxProfileInfo);
            this.panelProfileInfo.Name = "panelProfileInfo";
            // 
            // textboxProfileInfo
            // 
            this.textboxProfileInfo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.textboxProfileInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textboxProfileInfo, "textboxProfileInfo");
            this.textboxProfileInfo.Name = "textboxProfileInfo";
            this.textboxProfileInfo.ReadOnly = true;
            // 
            // panelStdCustom
            // 
            resources.ApplyResources(this.panelStdCustom, "panelStdCustom");
            this.panelStdCustom.Controls.Add(this.comboEmbedded);
            this.panelStdCustom.Controls.Add(this.fileBoxStandard);
            this.panelStdCustom.Controls.Add(this.comboIntent);
            this.panelStdCustom.Controls.Add(this.labelIntent);
            this.panelStdCustom.Controls.Add(this.labelProfile);
            this.panelStdCustom.Name = "panelStdCustom";
            // 
            // comboEmbedded
            // 
            this.comboEmbedded.AutoAdjustItemHeight = false;
            this.comboEmbedded.AutoSizeDropDownWidth = true;
            this.comboEmbedded.BackColor = System.Drawing.Color.White;
            this.comboEmbedded.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboEmbedded.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboEmbedded.ForeColor = System.Drawing.Color.Black;
            this.comboEmbedded.FormattingEnabled = true;
            resources.ApplyResources(this.comboEmbedded, "comboEmbedded");
            this.comboEmbedded.Name = "comboEmbedded";
            this.comboEmbedded.ParentDatagridViewRowIndex = 0;
            this.comboEmbedded.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboEmbedded.SeparatorHeight = 1;
            this.comboEmbedded.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboEmbedded.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.comboEmbedded.ShowToolTip = true;
            this.comboEmbedded.UseBackColorForDisabledState = false;
            this.comboEmbedded.SelectedIndexChanged += new System.EventHandler(this.comboEmbedded_SelectedIndexChanged);
            // 
            // fileBoxStandard
            // 
            this.fileBoxStandard.DefaultPathForOpenFileDlg = "";
            this.fileBoxStandard.dialogDir = "";
            this.fileBoxStandard.dialogFilename = "";
            this.fileBoxStandard.dialogFilter = "";
            this.fileBoxStandard.dialogTitle = "Choose Profile";
            this.fileBoxStandard.EnableTextBox = true;
            this.fileBoxStandard.ExtraValidator = null;
            this.fileBoxStandard.fileName = "";
            this.fileBoxStandard.FireOnlyIfExist = false;
            this.fileBoxStandard.FullPathToolTip = false;
            this.fileBoxStandard.Multiselect = false;
            resources.ApplyResources(this.fileBoxStandard, "fileBoxStandard");
            this.fileBoxStandard.Name = "fileBoxStandard";
            this.fileBoxStandard.onlyDialog = false;
            this.fileBoxStandard.validateName = true;
            this.fileBoxStandard.FileNameChanged += new QUARORIO.Controls.OpenFileBox.FileNameChangedEvent(this.fileBoxStandard_FileNameChanged);
            // 
            // comboIntent
            // 
            this.comboIntent.AutoAdjustItemHeight = false;
            this.comboIntent.AutoSizeDropDownWidth = true;
            this.comboIntent.BackColor = System.Drawing.Color.White;
            this.comboIntent.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboIntent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboIntent.ForeColor = System.Drawing.Color.Black;
            this.comboIntent.FormattingEnabled = true;
            resources.ApplyResources(this.comboIntent, "comboIntent");
            this.comboIntent.Name = "comboIntent";
            this.comboIntent.ParentDatagridViewRowIndex = 0;
            this.comboIntent.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboIntent.SeparatorHeight = 1;
            this.comboIntent.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboIntent.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.comboIntent.ShowToolTip = true;
            this.comboIntent.UseBackColorForDisabledState = false;
            this.comboIntent.SelectedIndexChanged += new System.EventHandler(this.comboIntent_SelectedIndexChanged);
            // 
            // labelIntent
            // 
            resources.ApplyResources(this.labelIntent, "labelIntent");
            this.labelIntent.Name = "labelIntent";
            // 
            // labelProfile
            // 
            resources.ApplyResources(this.labelProfile, "labelProfile");
            this.labelProfile.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.labelProfile.Name = "labelProfile";
            // 
            // comboStandard
            // 
            this.comboStandard.BackColor = System.Drawing.Color.White;
            this.comboStandard.ComboBoxBackColor = System.Drawing.SystemColors.Window;
            this.comboStandard.DataSource = null;
            this.comboStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStandard.ForeColor = System.Drawing.Color.Black;
            this.comboStandard.IsFilterComboBox = false;
            this.comboStandard.IsGlyphVisible = true;
            this.comboStandard.MRUListType = QUARORIO.CP.QuarorioComboBoxes.MRUListType.Standard;
            resources.ApplyResources(this.comboStandard, "comboStandard");
            this.comboStandard.Name = "comboStandard";
            this.comboStandard.SelectedValueChanged += new System.EventHandler(this.comboStandard_SelectedIndexChanged);
            // 
            // labelVersion
            // 
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            // 
            // comboProofType
            // 
            this.comboProofType.AutoAdjustItemHeight = false;
            this.comboProofType.AutoSizeDropDownWidth = true;
            this.comboProofType.BackColor = System.Drawing.Color.White;
            this.comboProofType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboProofType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboProofType.ForeColor = System.Drawing.Color.Black;
            this.comboProofType.FormattingEnabled = true;
            resources.ApplyResources(this.comboProofType, "comboProofType");
            this.comboProofType.Name = "comboProofType";
            this.comboProofType.ParentDatagridViewRowIndex = 0;
            this.comboProofType.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboProofType.SeparatorHeight = 1;
            this.comboProofType.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboProofType.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.comboProofType.ShowToolTip = true;
            this.comboProofType.UseBackColorForDisabledState = false;
            this.comboProofType.SelectedIndexChanged += new System.EventHandler(this.comboProofType_SelectedIndexChanged);
            // 
            // comboVersion
            // 
            this.comboVersion.AutoAdjustItemHeight = false;
            this.comboVersion.AutoSizeDropDownWidth = true;
            this.comboVersion.BackColor = System.Drawing.Color.White;
            this.comboVersion.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.comboVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboVersion.ForeColor = System.Drawing.Color.Black;
            this.comboVersion.FormattingEnabled = true;
            resources.ApplyResources(this.comboVersion, "comboVersion");
            this.comboVersion.Name = "comboVersion";
            this.comboVersion.ParentDatagridViewRowIndex = 0;
            this.comboVersion.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.comboVersion.SeparatorHeight = 1;
            this.comboVersion.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.comboVersion.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.comboVersion.ShowToolTip = true;
            this.comboVersion.UseBackColorForDisabledState = false;
            this.comboVersion.SelectedIndexChanged += new System.EventHandler(this.comboVersion_SelectedIndexChanged);
            // 
            // labelProofType
            // 
            resources.ApplyResources(this.labelProofType, "labelProofType");
            this.labelProofType.Name = "labelProofType";
            // 
            // _sharpeningParameterControl
            // 
            resources.ApplyResources(this._sharpeningParameterControl, "_sharpeningParameterControl");
            this._sharpeningParameterControl.Name = "_sharpeningParameterControl";
            // 
            // _sharpeningCheckBox
            // 
            resources.ApplyResources(this._sharpeningCheckBox, "_sharpeningCheckBox");
            this._sharpeningCheckBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._sharpeningCheckBox.Name = "_sharpeningCheckBox";
            this._sharpeningCheckBox.UseVisualStyleBackColor = true;
            this._sharpeningCheckBox.CheckedChanged += new System.EventHandler(this._sharpeningCheckBox_CheckedChanged);
            // 
            // labelSettings
            // 
            resources.ApplyResources(this.labelSettings, "labelSettings");
            this.labelSettings.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.labelSettings.Name = "labelSettings";
            // 
            // panelSettings
            // 
            resources.ApplyResources(this.panelSettings, "panelSettings");
            this.panelSettings.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panelSettings.Controls.Add(this.labelActCali);
            this.panelSettings.Controls.Add(this.labelActPap);
            this.panelSettings.Controls.Add(this.labelActPrinter);
            this.panelSettings.Controls.Add(this.labelCali);
            this.panelSettings.Controls.Add(this._MediaLabel);
            this.panelSettings.Controls.Add(this.labelPrinter);
            this.panelSettings.Name = "panelSettings";
            // 
            // labelActCali
            // 
            this.labelActCali.Elipse = "...";
            resources.ApplyResources(this.labelActCali, "labelActCali");
            this.labelActCali.Name = "labelActCali";
            this.labelActCali.PageStr = null;
            this.labelActCali.PathStr = "-";
            // 
            // labelActPap
            // 
            this.labelActPap.AutoEllipsis = true;
            resources.ApplyResources(this.labelActPap, "labelActPap");
            this.labelActPap.Name = "labelActPap";
            // 
            // labelActPrinter
            // 
            this.labelActPrinter.AutoEllipsis = true;
            resources.ApplyResources(this.labelActPrinter, "labelActPrinter");
            this.labelActPrinter.Name = "labelActPrinter";
            // 
            // labelCali
            // 
            resources.ApplyResources(this.labelCali, "labelCali");
            this.labelCali.Name = "labelCali";
            // 
            // _MediaLabel
            // 
            resources.ApplyResources(this._MediaLabel, "_MediaLabel");
            this._MediaLabel.Name = "_MediaLabel";
            // 
            // labelPrinter
            // 
            resources.ApplyResources(this.labelPrinter, "labelPrinter");
            this.labelPrinter.Name = "labelPrinter";
            // 
            // ProofOutput
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel1);
            this.Name = "ProofOutput";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxInfo)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelStd.ResumeLayout(false);
            this.panelStd.PerformLayout();
            this.panelProfileInfo.ResumeLayout(false);
            this.panelProfileInfo.PerformLayout();
            this.panelStdCustom.ResumeLayout(false);
            this.panelStdCustom.PerformLayout();
            this.panelSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code

        #region IControlExtender Members

        bool IControlExtender.IsHandleCreated
        {
            get { return IsHandleCreated; }
        }

        event EventHandler IControlExtender.HandleCreated
        {
            add { this.HandleCreated += value; }
            remove { this.HandleCreated -= value; }
        }

        #endregion

        private QUARORIO.CP.QuarorioComboBoxes.QuarorioComboBoxWithRecentItems comboStandard;

        private System.Windows.Forms.Label labelProfile;
        private Label _StandardPrompt;
        private QuarorioSeparatorComboBox comboVersion;
        private QuarorioSeparatorComboBox comboIntent;
        private QuarorioSeparatorComboBox comboProofType;
        private Label labelIntent;
        private Label labelVersion;
        private Panel panelSettings;
        private Label labelProofType;
        private Label labelSettings;
        private Label labelPrinter;
        private Label labelCali;
        private Label _MediaLabel;
        private Label labelActPap;
        private Label labelActPrinter;
        private QuarorioPathLabel labelActCali;
        private OpenFileBox fileBoxStandard;
        private Panel panelStd;
        private Panel panel1;
        private Panel panelStdCustom;
        private CheckBox _sharpeningCheckBox;
        private SharpeningParameterControl _sharpeningParameterControl;
        private Panel panelProfileInfo;
        private TextBox textboxProfileInfo;
        private QuarorioSeparatorComboBox comboEmbedded;
        private PictureBox pictureBoxInfo;
    }
}
