namespace QUARORIO.CP.ImageFiles.Postprocessing
{
    partial class CleanupBackupControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label _lblDeleteAfter;
        private System.Windows.Forms.CheckBox _cbCleanup;
        private System.Windows.Forms.CheckBox _cbBackup;
        private QUARORIO.Controls.StringEdit _nudCleanupProcessedFilesTime;
        private System.Windows.Forms.Label _lblCopyFiles;
        private System.Windows.Forms.Label _lblSuffix;
        private System.Windows.Forms.Label _lblPrefix;
        private System.Windows.Forms.TextBox _tbPrefix;
        private System.Windows.Forms.TextBox _tbSuffix;
        private QUARORIO.Controls.OpenDirBox _odBackupPath;
        private System.Windows.Forms.RadioButton _rbOverwrite;
        private System.Windows.Forms.RadioButton _rbNumber;
        private System.Windows.Forms.CheckBox _cbDeleteBackupFiles;
        private QUARORIO.Controls.StringEdit _nudBackupFilesDeleteTime;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CleanupBackupControl));
            this._lblDeleteAfter = new System.Windows.Forms.Label();
            this._cbCleanup = new System.Windows.Forms.CheckBox();
            this._cbBackup = new System.Windows.Forms.CheckBox();
            this._nudCleanupProcessedFilesTime = new QUARORIO.Controls.StringEdit();
            this._lblCopyFiles = new System.Windows.Forms.Label();
            this._lblSuffix = new System.Windows.Forms.Label();
            this._lblPrefix = new System.Windows.Forms.Label();
            this._tbPrefix = new System.Windows.Forms.TextBox();
            this._tbSuffix = new System.Windows.Forms.TextBox();
            this._odBackupPath = new QUARORIO.Controls.OpenDirBox();
            this._rbOverwrite = new System.Windows.Forms.RadioButton();
            this._rbNumber = new System.Windows.Forms.RadioButton();
            this._cbDeleteBackupFiles = new System.Windows.Forms.CheckBox();
            this._nudBackupFilesDeleteTime = new QUARORIO.Controls.StringEdit();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lblDeleteAfter
            // 
            resources.ApplyResources(this._lblDeleteAfter, "_lblDeleteAfter");
            this._lblDeleteAfter.Name = "_lblDeleteAfter";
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
            // _nudCleanupProcessedFilesTime
            // 
            this._nudCleanupProcessedFilesTime.BackColor = System.Drawing.Color.White;
            this._nudCleanupProcessedFilesTime.DecimalPlaces = 0;
            this._nudCleanupProcessedFilesTime.DisplayString = "min";
            this._nudCleanupProcessedFilesTime.ForeColor = System.Drawing.Color.Black;
            this._nudCleanupProcessedFilesTime.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._nudCleanupProcessedFilesTime, "_nudCleanupProcessedFilesTime");
            this._nudCleanupProcessedFilesTime.MaxVal = 10080D;
            this._nudCleanupProcessedFilesTime.MinVal = 1D;
            this._nudCleanupProcessedFilesTime.Name = "_nudCleanupProcessedFilesTime";
            this._nudCleanupProcessedFilesTime.ReadOnly = false;
            this._nudCleanupProcessedFilesTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._nudCleanupProcessedFilesTime.Value = 60D;
            this._nudCleanupProcessedFilesTime.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._nudCleanupProcessedFilesTime_DoubleChanged);
            // 
            // _lblCopyFiles
            // 
            resources.ApplyResources(this._lblCopyFiles, "_lblCopyFiles");
            this._lblCopyFiles.Name = "_lblCopyFiles";
            // 
            // _lblSuffix
            // 
            resources.ApplyResources(this._lblSuffix, "_lblSuffix");
            this._lblSuffix.Name = "_lblSuffix";
            // 
            // _lblPrefix
            // 
            resources.ApplyResources(this._lblPrefix, "_lblPrefix");
            this._lblPrefix.Name = "_lblPrefix";
            // 
            // _tbPrefix
            // 
            resources.ApplyResources(this._tbPrefix, "_tbPrefix");
            this._tbPrefix.BackColor = System.Drawing.Color.White;
            this._tbPrefix.ForeColor = System.Drawing.Color.Black;
            this._tbPrefix.Name = "_tbPrefix";
            this._tbPrefix.TextChanged += new System.EventHandler(this._tbPrefix_TextChanged);
            // 
            // _tbSuffix
            // 
            resources.ApplyResources(this._tbSuffix, "_tbSuffix");
            this._tbSuffix.BackColor = System.Drawing.Color.White;
            this._tbSuffix.ForeColor = System.Drawing.Color.Black;
            this._tbSuffix.Name = "_tbSuffix";
            this._tbSuffix.TextChanged += new System.EventHandler(this._tbSuffix_TextChanged);
            // 
            // _odBackupPath
            // 
            resources.ApplyResources(this._odBackupPath, "_odBackupPath");
            this._odBackupPath.BackColor = System.Drawing.Color.Transparent;
            this._odBackupPath.dialogDescription = "";
            this._odBackupPath.dialogStart = "";
            this._odBackupPath.folderName = "";
            this._odBackupPath.Name = "_odBackupPath";
            this._odBackupPath.onlyDialog = false;
            this._odBackupPath.ReadOnly = false;
            this._odBackupPath.validateName = true;
            this._odBackupPath.FolderNameChanged += new QUARORIO.Controls.OpenDirBox.FolderNameChangedEvent(this._odBackupPath_FolderNameChanged);
            // 
            // _rbOverwrite
            // 
            resources.ApplyResources(this._rbOverwrite, "_rbOverwrite");
            this._rbOverwrite.Name = "_rbOverwrite";
            this._rbOverwrite.TabStop = true;
            this._rbOverwrite.UseVisualStyleBackColor = true;
            this._rbOverwrite.CheckedChanged += new System.EventHandler(this._rbOverwrite_CheckedChanged);
            // 
            // _rbNumber
            // 
            resources.ApplyResources(this._rbNumber, "_rbNumber");
            this._rbNumber.Name = "_rbNumber";
            this._rbNumber.TabStop = true;
            this._rbNumber.UseVisualStyleBackColor = true;
            // 
            // _cbDeleteBackupFiles
            // 
            resources.ApplyResources(this._cbDeleteBackupFiles, "_cbDeleteBackupFiles");
            this._cbDeleteBackupFiles.Name = "_cbDeleteBackupFiles";
            this._cbDeleteBackupFiles.UseVisualStyleBackColor = true;
            this._cbDeleteBackupFiles.CheckedChanged += new System.EventHandler(this._cbDeleteBackupFiles_CheckedChanged);
            // 
            // _nudBackupFilesDeleteTime
            // 
            this._nudBackupFilesDeleteTime.BackColor = System.Drawing.Color.White;
            this._nudBackupFilesDeleteTime.DecimalPlaces = 0;
            this._nudBackupFilesDeleteTime.DisplayString = "min";
            this._nudBackupFilesDeleteTime.ForeColor = System.Drawing.Color.Black;
            this._nudBackupFilesDeleteTime.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this._nudBackupFilesDeleteTime, "_nudBackupFilesDeleteTime");
            this._nudBackupFilesDeleteTime.MaxVal = 1440D;
            this._nudBackupFilesDeleteTime.MinVal = 1D;
            this._nudBackupFilesDeleteTime.Name = "_nudBackupFilesDeleteTime";
            this._nudBackupFilesDeleteTime.ReadOnly = false;
            this._nudBackupFilesDeleteTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this._nudBackupFilesDeleteTime.Value = 1D;
            this._nudBackupFilesDeleteTime.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._nudBackupFilesDeleteTime_DoubleChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this._lblDeleteAfter);
            this.panel1.Controls.Add(this._nudCleanupProcessedFilesTime);
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.tableLayoutPanel);
            this.panel2.Controls.Add(this._nudBackupFilesDeleteTime);
            this.panel2.Controls.Add(this._rbNumber);
            this.panel2.Controls.Add(this._rbOverwrite);
            this.panel2.Controls.Add(this._odBackupPath);
            this.panel2.Controls.Add(this._lblCopyFiles);
            this.panel2.Controls.Add(this._cbDeleteBackupFiles);
            this.panel2.Name = "panel2";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel.Controls.Add(this._tbPrefix, 0, 1);
            this.tableLayoutPanel.Controls.Add(this._lblPrefix, 0, 0);
            this.tableLayoutPanel.Controls.Add(this._lblSuffix, 2, 0);
            this.tableLayoutPanel.Controls.Add(this._tbSuffix, 2, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // CleanupBackupControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._cbBackup);
            this.Controls.Add(this._cbCleanup);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            resources.ApplyResources(this, "$this");
            this.Name = "CleanupBackupControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
