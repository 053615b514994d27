using QUARORIO.CP.ImageAddOns.Strip;

namespace QUARORIO.CP.Workflow
{
    partial class WFImageStripPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WFImageStripPage));
            this.m_stripControl = new StripControl();
            this.SuspendLayout();
            // 
            // m_stripControl
            // 
            resources.ApplyResources(this.m_stripControl, "m_stripControl");
            this.m_stripControl.BackColor = System.Drawing.Color.Transparent;
            this.m_stripControl.Name = "m_stripControl";
            // 
            // WFImageStripPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_stripControl);
            resources.ApplyResources(this, "$this");
            this.Name = "WFImageStripPage";
            this.ResumeLayout(false);

        }

        #endregion

        #region Members
        private StripControl m_stripControl;
        #endregion
    }
}
