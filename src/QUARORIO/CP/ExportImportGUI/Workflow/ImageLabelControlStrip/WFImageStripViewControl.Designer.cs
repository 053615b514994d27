namespace QUARORIO.CP.ExportImportGUI.Workflow.ImageLabelControlStrip
{
    partial class WFImageStripViewControl
    {
        private System.ComponentModel.IContainer components;
        private WFStripControl m_stripControl;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WFImageStripViewControl));
            this.m_stripControl = new WFStripControl();
            this.SuspendLayout();
            // 
            // m_stripControl
            // 
            resources.ApplyResources(this.m_stripControl, "m_stripControl");
            this.m_stripControl.BackColor = System.Drawing.Color.Transparent;
            this.m_stripControl.Name = "m_stripControl";
            // 
            // WFImageStripViewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_stripControl);
            resources.ApplyResources(this, "$this");
            this.Name = "WFImageStripPage";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
