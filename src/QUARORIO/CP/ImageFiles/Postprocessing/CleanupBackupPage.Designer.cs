namespace QUARORIO.CP.ImageFiles.Postprocessing
{
    partial class CleanupBackupPage
    {
        private System.ComponentModel.IContainer components;

        private CleanupBackupControl _cleanupBackupParamsControl;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CleanupBackupPage));
            this._cleanupBackupParamsControl = new CleanupBackupControl();
            this.SuspendLayout();
            // 
            // _cleanupBackupParamsControl
            // 
            this._cleanupBackupParamsControl.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._cleanupBackupParamsControl, "_cleanupBackupParamsControl");
            this._cleanupBackupParamsControl.Name = "_cleanupBackupParamsControl";
            this._cleanupBackupParamsControl.ReadOnly = false;
            // 
            // CleanupBackupPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._cleanupBackupParamsControl);
            resources.ApplyResources(this, "$this");
            this.Name = "CleanupBackupPage";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
