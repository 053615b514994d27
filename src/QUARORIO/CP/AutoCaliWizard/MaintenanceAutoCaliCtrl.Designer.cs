namespace QUARORIO.CP.AutoCaliWizard
{
    partial class MaintenanceAutoCaliCtrl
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
            if (disposing && components != null)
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
            this.mInnerPanel.SuspendLayout();
            this.mTablePanel.SuspendLayout();
            this.mBaseWizardPage.SuspendLayout();
            this.mProgressPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTable
            // 
            this.mTable.Size = new System.Drawing.Size(1312, 426);
            // 
            // mDetailsButton
            // 
            this.mDetailsButton.Location = new System.Drawing.Point(8545, 3360);
            // 
            // mInnerPanel
            // 
            this.mInnerPanel.Size = new System.Drawing.Size(1252, 521);
            // 
            // mTablePanel
            // 
            this.mTablePanel.Size = new System.Drawing.Size(0, 0);
            // 
            // mCaliStatusWarningText
            // 
            this.mCaliStatusWarningText.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.mCaliStatusWarningText.Location = new System.Drawing.Point(5, 403);
            this.mCaliStatusWarningText.Size = new System.Drawing.Size(1239, 49);
            // 
            // mCaliStatusInfoText
            // 
            this.mCaliStatusInfoText.Location = new System.Drawing.Point(5, 2019);
            this.mCaliStatusInfoText.Size = new System.Drawing.Size(3756, 60);
            // 
            // mBaseWizardPage
            // 
            this.mBaseWizardPage.Size = new System.Drawing.Size(1262, 568);
            this.mBaseWizardPage.Controls.SetChildIndex(this.mInnerPanel, 0);
            // 
            // mProgressPanel
            // 
            this.mProgressPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.mProgressPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mProgressPanel.Location = new System.Drawing.Point(5, 456);
            // 
            // mProgressBar
            // 
            this.mProgressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.mProgressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            // 
            // mProgressLabel
            // 
            this.mProgressLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this.mProgressLabel.Dock = System.Windows.Forms.DockStyle.Top;
            // 
            // MaintenanceAutoCaliCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "MaintenanceAutoCaliCtrl";
            this.Size = new System.Drawing.Size(1314, 594);
            this.Load += new System.EventHandler(this.MaintenanceAutoCaliCtrl_Load);
            this.mInnerPanel.ResumeLayout(false);
            this.mTablePanel.ResumeLayout(false);
            this.mBaseWizardPage.ResumeLayout(false);
            this.mProgressPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
