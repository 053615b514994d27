namespace QUARORIO.CP.Dialogs.CaliContainers
{
    partial class QuarorioCaliContainerPrintSettingsCtrl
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliContainerPrintSettingsCtrl));
            this.quarorioTabControl1 = new QUARORIO.Controls.QuarorioTabControl();
            this.ttPrintSettingsCtrl = new System.Windows.Forms.ToolTip(this.components);
            this.printSettingsTreeCtrl1 = new PrintSettingsTreeCtrl();
            this.SuspendLayout();
            // 
            // quarorioTabControl1
            // 
            resources.ApplyResources(this.quarorioTabControl1, "quarorioTabControl1");
            this.quarorioTabControl1.BackColor = System.Drawing.Color.Transparent;
            this.quarorioTabControl1.BorderColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.quarorioTabControl1.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl1.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this.quarorioTabControl1.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.quarorioTabControl1.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.quarorioTabControl1.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.quarorioTabControl1.HeaderItemHeight = 34;
            this.quarorioTabControl1.HeaderSelectedColor = System.Drawing.Color.White;
            this.quarorioTabControl1.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.quarorioTabControl1.HeaderTextColor = System.Drawing.Color.FromArgb(96, 144, 192);
            this.quarorioTabControl1.Name = "quarorioTabControl1";
            this.quarorioTabControl1.TabStop = false;
            // 
            // printSettingsTreeCtrl1
            // 
            resources.ApplyResources(this.printSettingsTreeCtrl1, "printSettingsTreeCtrl1");
            this.printSettingsTreeCtrl1.BackColor = System.Drawing.Color.Transparent;
            this.printSettingsTreeCtrl1.Name = "printSettingsTreeCtrl1";
            // 
            // QuarorioCaliContainerPrintSettingsCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.printSettingsTreeCtrl1);
            this.Controls.Add(this.quarorioTabControl1);
            this.Name = "QuarorioCaliContainerPrintSettingsCtrl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        #endregion

        private QUARORIO.Controls.QuarorioTabControl quarorioTabControl1;
        private PrintSettingsTreeCtrl printSettingsTreeCtrl1;
        private System.Windows.Forms.ToolTip ttPrintSettingsCtrl;
    }
}
