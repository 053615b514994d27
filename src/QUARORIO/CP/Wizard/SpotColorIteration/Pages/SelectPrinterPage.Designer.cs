namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    partial class SelectPrinterPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectPrinterPage));
            this._infoLabel = new System.Windows.Forms.Label();
            this._selectPrinterLabel = new System.Windows.Forms.Label();
            this._printersComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._printerInfoPanel = new System.Windows.Forms.Panel();
            this._jobsInQueueLabel = new System.Windows.Forms.Label();
            this._printerStatusLabel = new System.Windows.Forms.Label();
            this._statusLabel = new System.Windows.Forms.Label();
            this._loadedMediaLabel = new System.Windows.Forms.Label();
            this._loadedMediaTypeLabel = new System.Windows.Forms.Label();
            this._selectPrintSettingsLabel = new System.Windows.Forms.Label();
            this._infoImagePictureBox = new System.Windows.Forms.PictureBox();
            this._printSettingsInfoLabel = new System.Windows.Forms.Label();
            this._printSettingsComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._errorPictureBox = new System.Windows.Forms.PictureBox();
            this._lblGamutFileMissing = new System.Windows.Forms.Label();
            this._chkDummyMode = new System.Windows.Forms.CheckBox();
            this._headerPanel.SuspendLayout();
            this._printerInfoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._infoImagePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _headerPanel
            // 
            resources.ApplyResources(this._headerPanel, "_headerPanel");
            // 
            // _descriptionLabel
            // 
            resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
            // 
            // _titleLabel
            // 
            resources.ApplyResources(this._titleLabel, "_titleLabel");
            // 
            // _pictureLabel
            // 
            resources.ApplyResources(this._pictureLabel, "_pictureLabel");
            // 
            // _infoLabel
            // 
            resources.ApplyResources(this._infoLabel, "_infoLabel");
            this._infoLabel.MaximumSize = new System.Drawing.Size(613, 67);
            this._infoLabel.Name = "_infoLabel";
            // 
            // _selectPrinterLabel
            // 
            resources.ApplyResources(this._selectPrinterLabel, "_selectPrinterLabel");
            this._selectPrinterLabel.Name = "_selectPrinterLabel";
            // 
            // _printersComboBox
            // 
            resources.ApplyResources(this._printersComboBox, "_printersComboBox");
            this._printersComboBox.AutoAdjustItemHeight = false;
            this._printersComboBox.AutoSizeDropDownWidth = true;
            this._printersComboBox.BackColor = System.Drawing.Color.White;
            this._printersComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._printersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._printersComboBox.ForeColor = System.Drawing.Color.Black;
            this._printersComboBox.FormattingEnabled = true;
            this._printersComboBox.Name = "_printersComboBox";
            this._printersComboBox.ParentDatagridViewRowIndex = 0;
            this._printersComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._printersComboBox.SeparatorHeight = 1;
            this._printersComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._printersComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._printersComboBox.ShowToolTip = true;
            this._printersComboBox.UseBackColorForDisabledState = false;
            // 
            // _printerInfoPanel
            // 
            resources.ApplyResources(this._printerInfoPanel, "_printerInfoPanel");
            this._printerInfoPanel.BackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._printerInfoPanel.Controls.Add(this._jobsInQueueLabel);
            this._printerInfoPanel.Controls.Add(this._printerStatusLabel);
            this._printerInfoPanel.Controls.Add(this._statusLabel);
            this._printerInfoPanel.Controls.Add(this._loadedMediaLabel);
            this._printerInfoPanel.Controls.Add(this._loadedMediaTypeLabel);
            this._printerInfoPanel.Name = "_printerInfoPanel";
            // 
            // _jobsInQueueLabel
            // 
            resources.ApplyResources(this._jobsInQueueLabel, "_jobsInQueueLabel");
            this._jobsInQueueLabel.Name = "_jobsInQueueLabel";
            // 
            // _printerStatusLabel
            // 
            resources.ApplyResources(this._printerStatusLabel, "_printerStatusLabel");
            this._printerStatusLabel.Name = "_printerStatusLabel";
            // 
            // _statusLabel
            // 
            resources.ApplyResources(this._statusLabel, "_statusLabel");
            this._statusLabel.Name = "_statusLabel";
            // 
            // _loadedMediaLabel
            // 
            resources.ApplyResources(this._loadedMediaLabel, "_loadedMediaLabel");
            this._loadedMediaLabel.Name = "_loadedMediaLabel";
            // 
            // _loadedMediaTypeLabel
            // 
            resources.ApplyResources(this._loadedMediaTypeLabel, "_loadedMediaTypeLabel");
            this._loadedMediaTypeLabel.Name = "_loadedMediaTypeLabel";
            // 
            // _selectPrintSettingsLabel
            // 
            resources.ApplyResources(this._selectPrintSettingsLabel, "_selectPrintSettingsLabel");
            this._selectPrintSettingsLabel.Name = "_selectPrintSettingsLabel";
            // 
            // _infoImagePictureBox
            // 
            resources.ApplyResources(this._infoImagePictureBox, "_infoImagePictureBox");
            this._infoImagePictureBox.Name = "_infoImagePictureBox";
            this._infoImagePictureBox.TabStop = false;
            // 
            // _printSettingsInfoLabel
            // 
            resources.ApplyResources(this._printSettingsInfoLabel, "_printSettingsInfoLabel");
            this._printSettingsInfoLabel.Name = "_printSettingsInfoLabel";
            // 
            // _printSettingsComboBox
            // 
            resources.ApplyResources(this._printSettingsComboBox, "_printSettingsComboBox");
            this._printSettingsComboBox.AutoAdjustItemHeight = false;
            this._printSettingsComboBox.AutoSizeDropDownWidth = true;
            this._printSettingsComboBox.BackColor = System.Drawing.Color.White;
            this._printSettingsComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._printSettingsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._printSettingsComboBox.ForeColor = System.Drawing.Color.Black;
            this._printSettingsComboBox.FormattingEnabled = true;
            this._printSettingsComboBox.Name = "_printSettingsComboBox";
            this._printSettingsComboBox.ParentDatagridViewRowIndex = 0;
            this._printSettingsComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._printSettingsComboBox.SeparatorHeight = 1;
            this._printSettingsComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._printSettingsComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._printSettingsComboBox.ShowToolTip = true;
            this._printSettingsComboBox.UseBackColorForDisabledState = false;
            // 
            // _errorPictureBox
            // 
            resources.ApplyResources(this._errorPictureBox, "_errorPictureBox");
            this._errorPictureBox.Name = "_errorPictureBox";
            this._errorPictureBox.TabStop = false;
            // 
            // _lblGamutFileMissing
            // 
            resources.ApplyResources(this._lblGamutFileMissing, "_lblGamutFileMissing");
            this._lblGamutFileMissing.ForeColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this._lblGamutFileMissing.Name = "_lblGamutFileMissing";
            // 
            // _chkDummyMode
            // 
            resources.ApplyResources(this._chkDummyMode, "_chkDummyMode");
            this._chkDummyMode.Checked = true;
            this._chkDummyMode.CheckState = System.Windows.Forms.CheckState.Checked;
            this._chkDummyMode.Name = "_chkDummyMode";
            this._chkDummyMode.UseVisualStyleBackColor = true;
            this._chkDummyMode.CheckedChanged += new System.EventHandler(this._chkDummyMode_CheckedChanged);
            // 
            // SelectPrinterPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._lblGamutFileMissing);
            this.Controls.Add(this._chkDummyMode);
            this.Controls.Add(this._errorPictureBox);
            this.Controls.Add(this._printSettingsComboBox);
            this.Controls.Add(this._printSettingsInfoLabel);
            this.Controls.Add(this._infoImagePictureBox);
            this.Controls.Add(this._printerInfoPanel);
            this.Controls.Add(this._infoLabel);
            this.Controls.Add(this._selectPrintSettingsLabel);
            this.Controls.Add(this._printersComboBox);
            this.Controls.Add(this._selectPrinterLabel);
            this.Name = "SelectPrinterPage";
            this.Controls.SetChildIndex(this._selectPrinterLabel, 0);
            this.Controls.SetChildIndex(this._printersComboBox, 0);
            this.Controls.SetChildIndex(this._selectPrintSettingsLabel, 0);
            this.Controls.SetChildIndex(this._infoLabel, 0);
            this.Controls.SetChildIndex(this._printerInfoPanel, 0);
            this.Controls.SetChildIndex(this._infoImagePictureBox, 0);
            this.Controls.SetChildIndex(this._printSettingsInfoLabel, 0);
            this.Controls.SetChildIndex(this._printSettingsComboBox, 0);
            this.Controls.SetChildIndex(this._headerPanel, 0);
            this.Controls.SetChildIndex(this._errorPictureBox, 0);
            this.Controls.SetChildIndex(this._chkDummyMode, 0);
            this.Controls.SetChildIndex(this._lblGamutFileMissing, 0);
            this._headerPanel.ResumeLayout(false);
            this._printerInfoPanel.ResumeLayout(false);
            this._printerInfoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._infoImagePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _infoLabel;
        private System.Windows.Forms.Label _selectPrinterLabel;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _printersComboBox;
        private System.Windows.Forms.Panel _printerInfoPanel;
        private System.Windows.Forms.Label _loadedMediaTypeLabel;
        private System.Windows.Forms.Label _loadedMediaLabel;
        private System.Windows.Forms.Label _printerStatusLabel;
        private System.Windows.Forms.Label _statusLabel;
        private System.Windows.Forms.Label _jobsInQueueLabel;
        private System.Windows.Forms.Label _selectPrintSettingsLabel;
        private System.Windows.Forms.PictureBox _infoImagePictureBox;
        private System.Windows.Forms.Label _printSettingsInfoLabel;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _printSettingsComboBox;
        private System.Windows.Forms.PictureBox _errorPictureBox;
        private System.Windows.Forms.Label _lblGamutFileMissing;
        private System.Windows.Forms.CheckBox _chkDummyMode;
    }
}
