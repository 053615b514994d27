namespace QUARORIO.CP.Workflow
{
    partial class CleanupBackupWFControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CleanupBackupWFControl));
            this.quarorioTabControl1 = new QUARORIO.Controls.QuarorioTabControl();
            this._DeleteAfterLabel = new System.Windows.Forms.Label();
            this._cbCleanup = new System.Windows.Forms.CheckBox();
            this._cbBackup = new System.Windows.Forms.CheckBox();
            this._cleanupTime = new QUARORIO.Controls.StringEdit();
            this._MoveFilesLabel = new System.Windows.Forms.Label();
            this._SuffixLabel = new System.Windows.Forms.Label();
            this._PrefixLabel = new System.Windows.Forms.Label();
            this._tbPrefix = new System.Windows.Forms.TextBox();
            this._tbSuffix = new System.Windows.Forms.TextBox();
            this._backupPath = new QUARORIO.Controls.OpenDirBox();
            this._radioOverwrite = new System.Windows.Forms.RadioButton();
            this._radioNumber = new System.Windows.Forms.RadioButton();
            this._cbDeleteBackup = new System.Windows.Forms.CheckBox();
            this._backupDeleteTime = new QUARORIO.Controls.StringEdit();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this._informationPictureBox = new System.Windows.Forms.PictureBox();
            this._informationLabel = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._informationPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // quarorioTabControl1
            // 
            resources.ApplyResources(this.quarorioTabControl1, "quarorioTabControl1");
            this.quarorioTabControl1.BackColor = System.Drawing.Color.Transparent;
            this.quarorioTabControl1.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioTabControl1.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl1.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this.quarorioTabControl1.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.quarorioTabControl1.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl1.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.quarorioTabControl1.HeaderItemHeight = 34;
            this.quarorioTabControl1.HeaderSelectedColor = System.Drawing.Color.White;
            this.quarorioTabControl1.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            this.quarorioTabControl1.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            this.quarorioTabControl1.Name = "quarorioTabControl1";
            this.quarorioTabControl1.TabStop = false;
            // 
            // _DeleteAfterLabel
            // 
            resources.ApplyResources(this._DeleteAfterLabel, "_DeleteAfterLabel");
            this._DeleteAfterLabel.Name = "_DeleteAfterLabel";
            // 
            // _cbCleanup
            // 
            resources.ApplyResources(this._cbCleanup, "_cbCleanup");
            this._cbCleanup.Checked = true;
            this._cbCleanup.CheckState = System.Windows.Forms.CheckState.Checked;
            this._cbCleanup.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._cbCleanup.Name = "_cbCleanup";
            this._cbCleanup.UseVisualStyleBackColor = true;
            this._cbCleanup.CheckedChanged += new System.EventHandler(this._cbCleanup_CheckedChanged);
            // 
            // _cbBackup
            // 
            resources.ApplyResources(this._cbBackup, "_cbBackup");
            this._cbBackup.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._cbBackup.Name = "_cbBackup";
            this._cbBackup.UseVisualStyleBackColor = true;
            this._cbBackup.CheckedChanged += new System.EventHandler(this._cbBackup_CheckedChanged);
            // 
            // _cleanupTime
            // 
            this._cleanupTime.BackColor = System.Drawing.Color.White;
            this._cleanupTime.DecimalPlaces = 0;
            this._cleanupTime.DisplayString = "min";
            this._cleanupTime.ForeColor = System.Drawing.Color.Black;
            this._cleanupTime.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._cleanupTime, "_cleanupTime");
            this._cleanupTime.MaxVal = 10080;
            this._cleanupTime.MinVal = 1;
            this._cleanupTime.Name = "_cleanupTime";
            this._cleanupTime.ReadOnly = false;
            this._cleanupTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._cleanupTime.Value = 60;
            this._cleanupTime.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._cleanupTime_DoubleChanged);
            // 
            // _MoveFilesLabel
            // 
            resources.ApplyResources(this._MoveFilesLabel, "_MoveFilesLabel");
            this._MoveFilesLabel.Name = "_MoveFilesLabel";
            // 
            // _SuffixLabel
            // 
            resources.ApplyResources(this._SuffixLabel, "_SuffixLabel");
            this._SuffixLabel.Name = "_SuffixLabel";
            // 
            // _PrefixLabel
            // 
            resources.ApplyResources(this._PrefixLabel, "_PrefixLabel");
            this._PrefixLabel.Name = "_PrefixLabel";
            // 
            // _tbPrefix
            // 
            resources.ApplyResources(this._tbPrefix, "_tbPrefix");
            this._tbPrefix.Name = "_tbPrefix";
            this._tbPrefix.TextChanged += new System.EventHandler(this._tbPrefix_TextChanged);
            // 
            // _tbSuffix
            // 
            resources.ApplyResources(this._tbSuffix, "_tbSuffix");
            this._tbSuffix.Name = "_tbSuffix";
            this._tbSuffix.TextChanged += new System.EventHandler(this._tbSuffix_TextChanged);
            // 
            // _backupPath
            // 
            resources.ApplyResources(this._backupPath, "_backupPath");
            this._backupPath.dialogDescription = "";
            this._backupPath.dialogStart = "";
            this._backupPath.folderName = "";
            this._backupPath.Name = "_backupPath";
            this._backupPath.onlyDialog = false;
            this._backupPath.ReadOnly = false;
            this._backupPath.validateName = true;
            this._backupPath.FolderNameChanged += new QUARORIO.Controls.OpenDirBox.FolderNameChangedEvent(this._backupPath_FolderNameChanged);
            // 
            // _radioOverwrite
            // 
            resources.ApplyResources(this._radioOverwrite, "_radioOverwrite");
            this._radioOverwrite.Name = "_radioOverwrite";
            this._radioOverwrite.TabStop = true;
            this._radioOverwrite.UseVisualStyleBackColor = true;
            this._radioOverwrite.CheckedChanged += new System.EventHandler(this._radioOverwrite_CheckedChanged);
            // 
            // _radioNumber
            // 
            resources.ApplyResources(this._radioNumber, "_radioNumber");
            this._radioNumber.Name = "_radioNumber";
            this._radioNumber.TabStop = true;
            this._radioNumber.UseVisualStyleBackColor = true;
            // 
            // _cbDeleteBackup
            // 
            resources.ApplyResources(this._cbDeleteBackup, "_cbDeleteBackup");
            this._cbDeleteBackup.Name = "_cbDeleteBackup";
            this._cbDeleteBackup.UseVisualStyleBackColor = true;
            this._cbDeleteBackup.CheckedChanged += new System.EventHandler(this._cbDeleteBackup_CheckedChanged);
            // 
            // _backupDeleteTime
            // 
            this._backupDeleteTime.BackColor = System.Drawing.Color.White;
            this._backupDeleteTime.DecimalPlaces = 0;
            this._backupDeleteTime.DisplayString = "min";
            this._backupDeleteTime.ForeColor = System.Drawing.Color.Black;
            this._backupDeleteTime.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._backupDeleteTime, "_backupDeleteTime");
            this._backupDeleteTime.MaxVal = 1440;
            this._backupDeleteTime.MinVal = 1;
            this._backupDeleteTime.Name = "_backupDeleteTime";
            this._backupDeleteTime.ReadOnly = false;
            this._backupDeleteTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._backupDeleteTime.Value = 1;
            this._backupDeleteTime.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._backupDeleteTime_DoubleChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._DeleteAfterLabel);
            this.panel1.Controls.Add(this._cleanupTime);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this._backupDeleteTime);
            this.panel2.Controls.Add(this._radioNumber);
            this.panel2.Controls.Add(this._radioOverwrite);
            this.panel2.Controls.Add(this._backupPath);
            this.panel2.Controls.Add(this._tbSuffix);
            this.panel2.Controls.Add(this._tbPrefix);
            this.panel2.Controls.Add(this._PrefixLabel);
            this.panel2.Controls.Add(this._SuffixLabel);
            this.panel2.Controls.Add(this._MoveFilesLabel);
            this.panel2.Controls.Add(this._cbDeleteBackup);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // _informationPictureBox
            // 
            this._informationPictureBox.BackColor = System.Drawing.Color.White;
            this._informationPictureBox.Image = global::QUARORIO.CP.Properties.Resources.CP05_icon_i_Information_Enabled;
            resources.ApplyResources(this._informationPictureBox, "_informationPictureBox");
            this._informationPictureBox.Name = "_informationPictureBox";
            this._informationPictureBox.TabStop = false;
            // 
            // _informationLabel
            // 
            resources.ApplyResources(this._informationLabel, "_informationLabel");
            this._informationLabel.AutoEllipsis = true;
            this._informationLabel.Name = "_informationLabel";
            // 
            // CleanupBackupWFControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._informationPictureBox);
            this.Controls.Add(this._informationLabel);
            this.Controls.Add(this._cbBackup);
            this.Controls.Add(this._cbCleanup);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.quarorioTabControl1);
            resources.ApplyResources(this, "$this");
            this.Name = "CleanupBackupWFControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._informationPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private QUARORIO.Controls.QuarorioTabControl quarorioTabControl1;
        private System.Windows.Forms.Label _DeleteAfterLabel;
        private System.Windows.Forms.CheckBox _cbCleanup;
        private System.Windows.Forms.CheckBox _cbBackup;
        private QUARORIO.Controls.StringEdit _cleanupTime;
        private System.Windows.Forms.Label _MoveFilesLabel;
        private System.Windows.Forms.Label _SuffixLabel;
        private System.Windows.Forms.Label _PrefixLabel;
        private System.Windows.Forms.TextBox _tbPrefix;
        private System.Windows.Forms.TextBox _tbSuffix;
        private QUARORIO.Controls.OpenDirBox _backupPath;
        private System.Windows.Forms.RadioButton _radioOverwrite;
        private System.Windows.Forms.RadioButton _radioNumber;
        private System.Windows.Forms.CheckBox _cbDeleteBackup;
        private QUARORIO.Controls.StringEdit _backupDeleteTime;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox _informationPictureBox;
        private System.Windows.Forms.Label _informationLabel;
    }
}
