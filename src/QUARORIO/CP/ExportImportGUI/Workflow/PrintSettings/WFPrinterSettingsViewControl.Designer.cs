namespace QUARORIO.CP.ExportImportGUI.Workflow.PrintSettings
{
    partial class WFPrinterSettingsViewControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private QUARORIO.Controls.QuarorioTabControl mPrinterTabControl;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WFPrinterSettingsViewControl));
            this.mPrinterTabControl = new QUARORIO.Controls.QuarorioTabControl();
            this.SuspendLayout();
            // 
            // mPrinterTabControl
            // 
            resources.ApplyResources(this.mPrinterTabControl, "mPrinterTabControl");
            this.mPrinterTabControl.BackColor = System.Drawing.Color.Transparent;
            this.mPrinterTabControl.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mPrinterTabControl.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.mPrinterTabControl.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this.mPrinterTabControl.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.mPrinterTabControl.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.mPrinterTabControl.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.mPrinterTabControl.HeaderItemHeight = 22;
            this.mPrinterTabControl.HeaderSelectedColor = System.Drawing.Color.White;
            this.mPrinterTabControl.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            this.mPrinterTabControl.HeaderTextFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mPrinterTabControl.Name = "mPrinterTabControl";
            // 
            // WFPrinterSettingsViewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mPrinterTabControl);
            resources.ApplyResources(this, "$this");
            this.Name = "PrinterSettingsWFCtrl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
