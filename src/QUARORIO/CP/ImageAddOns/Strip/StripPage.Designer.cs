namespace QUARORIO.CP.ImageAddOns.Strip
{
    partial class StripPage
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
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StripPage));
            this.m_stripControl = new StripControl();
            this.SuspendLayout();
            // 
            // m_stripControl
            // 
            this.m_stripControl.action = null;
            resources.ApplyResources(this.m_stripControl, "m_stripControl");
            this.m_stripControl.BackColor = System.Drawing.Color.Transparent;
            this.m_stripControl.ExtractedStrips = null;
            this.m_stripControl.Name = "m_stripControl";
            this.m_stripControl.ReadOnly = false;
            // 
            // StripPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_stripControl);
            resources.ApplyResources(this, "$this");
            this.Name = "StripPage";
            this.ResumeLayout(false);
        }

        #endregion

        private StripControl m_stripControl;
    }
}
