namespace QUARORIO.CP.ExportImportGUI.Workflow.ColorManagement
{
    partial class WFChannelMappingRules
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
            // WFChannelMappingRules
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "WFChannelMappingRules";
            this.Size = new System.Drawing.Size(587, 447);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
