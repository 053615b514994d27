namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    partial class CancelPage
    {
        #region Component Designer generated code

        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;
        
        private System.Windows.Forms.Label _descriptionLabel;
        private System.Windows.Forms.Label _titleLabel;
        private System.Windows.Forms.Label _clickFinishLabel;
        private System.Windows.Forms.Label _clickBackLabel;
        private QUARORIO.SDK.Controls.WizardText _dataLostWizardText;
        
        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CancelPage));
            this._descriptionLabel = new System.Windows.Forms.Label();
            this._titleLabel = new System.Windows.Forms.Label();
            this._clickFinishLabel = new System.Windows.Forms.Label();
            this._clickBackLabel = new System.Windows.Forms.Label();
            this._dataLostWizardText = new QUARORIO.SDK.Controls.WizardText();
            this._leftSidePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _pictureLabel
            // 
            resources.ApplyResources(this._pictureLabel, "_pictureLabel");
            // 
            // _descriptionLabel
            // 
            resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
            this._descriptionLabel.Name = "_descriptionLabel";
            // 
            // _titleLabel
            // 
            resources.ApplyResources(this._titleLabel, "_titleLabel");
            this._titleLabel.Name = "_titleLabel";
            // 
            // _clickFinishLabel
            // 
            resources.ApplyResources(this._clickFinishLabel, "_clickFinishLabel");
            this._clickFinishLabel.Name = "_clickFinishLabel";
            // 
            // _clickBackLabel
            // 
            resources.ApplyResources(this._clickBackLabel, "_clickBackLabel");
            this._clickBackLabel.Name = "_clickBackLabel";
            // 
            // _dataLostWizardText
            // 
            resources.ApplyResources(this._dataLostWizardText, "_dataLostWizardText");
            this._dataLostWizardText.AutoEllipsisText = false;
            this._dataLostWizardText.Image = null;
            this._dataLostWizardText.Name = "_dataLostWizardText";
            // 
            // CancelPage
            // 
            this.Controls.Add(this._clickBackLabel);
            this.Controls.Add(this._dataLostWizardText);
            this.Controls.Add(this._clickFinishLabel);
            this.Controls.Add(this._descriptionLabel);
            this.Controls.Add(this._titleLabel);
            this.Name = "CancelPage";

            this.Controls.SetChildIndex(this._leftSidePanel, 0);
            this.Controls.SetChildIndex(this._titleLabel, 0);
            this.Controls.SetChildIndex(this._descriptionLabel, 0);
            this.Controls.SetChildIndex(this._clickFinishLabel, 0);
            this.Controls.SetChildIndex(this._dataLostWizardText, 0);
            this.Controls.SetChildIndex(this._clickBackLabel, 0);

            this._leftSidePanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        
        }

        #endregion

        #endregion
    }
}
