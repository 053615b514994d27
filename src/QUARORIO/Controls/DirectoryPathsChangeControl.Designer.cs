namespace QUARORIO.Controls
{
    partial class DirectoryPathsChangeControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox textBoxOldDirectoryPath;
        private OpenDirBox openDirBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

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
            this.textBoxOldDirectoryPath = new System.Windows.Forms.TextBox();
            this.openDirBox = new OpenDirBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxOldDirectoryPath
            // 
            this.textBoxOldDirectoryPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxOldDirectoryPath.Location = new System.Drawing.Point(0, 0);
            this.textBoxOldDirectoryPath.Margin = new System.Windows.Forms.Padding(0);
            this.textBoxOldDirectoryPath.Name = "textBoxOldDirectoryPath";
            this.textBoxOldDirectoryPath.Size = new System.Drawing.Size(337, 20);
            this.textBoxOldDirectoryPath.TabIndex = 1;
            // 
            // openDirBox
            // 
            this.openDirBox.dialogDescription = "";
            this.openDirBox.dialogStart = "";
            this.openDirBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.openDirBox.folderName = "";
            this.openDirBox.Location = new System.Drawing.Point(337, 0);
            this.openDirBox.Margin = new System.Windows.Forms.Padding(0);
            this.openDirBox.Name = "openDirBox";
            this.openDirBox.onlyDialog = false;
            this.openDirBox.ReadOnly = false;
            this.openDirBox.Size = new System.Drawing.Size(338, 22);
            this.openDirBox.TabIndex = 0;
            this.openDirBox.validateName = true;
            this.openDirBox.FolderNameChanged += new OpenDirBox.FolderNameChangedEvent(this.openDirBox_FolderNameChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.openDirBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxOldDirectoryPath, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(675, 22);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // DirectoryPathsChangeControl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DirectoryPathsChangeControl";
            this.Size = new System.Drawing.Size(675, 22);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
