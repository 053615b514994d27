namespace QUARORIO.CP.ExportImportGUI.Workflow.GeneralInputSettings
{
    partial class WFGeneralSettings
    {
        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            // 
            // WFGeneralSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Margin = new System.Windows.Forms.Padding(10);
            this.Name = "WFGeneralSettings";
            this.Size = new System.Drawing.Size(587, 447);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
