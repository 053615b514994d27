namespace QUARORIO.JobProtocol
{
    partial class ShowJobLogDialog
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TreeView _treeView;
        private System.Windows.Forms.Button mExportLogFileButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowJobLogDialog));
            this._treeView = new System.Windows.Forms.TreeView();
            this.mExportLogFileButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _treeView
            // 
            resources.ApplyResources(this._treeView, "_treeView");
            this._treeView.BackColor = System.Drawing.Color.White;
            this._treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._treeView.LineColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._treeView.Name = "_treeView";
            this._treeView.ShowRootLines = false;
            // 
            // mExportLogFileButton
            // 
            resources.ApplyResources(this.mExportLogFileButton, "mExportLogFileButton");
            this.mExportLogFileButton.Name = "mExportLogFileButton";
            this.mExportLogFileButton.UseVisualStyleBackColor = true;
            this.mExportLogFileButton.Click += new System.EventHandler(this.mExportLogFileButton_Click);
            // 
            // ShowJobLogDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mExportLogFileButton);
            this.Controls.Add(this._treeView);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowJobLogDialog";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
