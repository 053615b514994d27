namespace QUARORIO.CP.Wizard
{
    partial class PaperFeedAdjustmentWizard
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PaperFeedAdjustmentWizard));
            this._closingTimer = new System.Windows.Forms.Timer(this.components);
            this._wizardPage = new QUARORIO.CP.Wizard.PaperFeedAdjustmentPage();
            this._contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _previousButton
            // 
            resources.ApplyResources(this._previousButton, "_previousButton");
            // 
            // _nextButton
            // 
            resources.ApplyResources(this._nextButton, "_nextButton");
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _contentPanel
            // 
            resources.ApplyResources(this._contentPanel, "_contentPanel");
            this._contentPanel.Controls.Add(this._wizardPage);
            // 
            // _dividerPanel
            // 
            resources.ApplyResources(this._dividerPanel, "_dividerPanel");
            // 
            // _closingTimer
            // 
            this._closingTimer.Interval = 1000;
            this._closingTimer.Tick += new System.EventHandler(this._closingTimer_Tick);
            // 
            // _wizardPage
            // 
            resources.ApplyResources(this._wizardPage, "_wizardPage");
            this._wizardPage.BackColor = System.Drawing.Color.White;
            this._wizardPage.MediaName = "*mediaName*";
            this._wizardPage.Name = "_wizardPage";
            this._wizardPage.PrinterName = "*printerName*";
            // 
            // PaperFeedAdjustmentWizard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimizeBox = true;
            this.Name = "PaperFeedAdjustmentWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PaperFeedAdjustmentWizard_FormClosing);
            this.Shown += new System.EventHandler(this.PaperFeedAdjustmentWizard_Shown);
            this._contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private PaperFeedAdjustmentPage _wizardPage;
        private System.Windows.Forms.Timer _closingTimer;
    }
}
