namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    partial class ErrorPage
    {
        #region Component Designer generated code

        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label _titleLabel;
        private System.Windows.Forms.Label _descriptionLabel;
        private System.Windows.Forms.Label _clickFinishLabel;
        private QUARORIO.SDK.Controls.WizardText _errorWizardText;

        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorPage));
            this._titleLabel = new System.Windows.Forms.Label();
            this._descriptionLabel = new System.Windows.Forms.Label();
            this._clickFinishLabel = new System.Windows.Forms.Label();
            this._errorWizardText = new QUARORIO.SDK.Controls.WizardText();
            this._leftSidePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _titleLabel
            // 
            resources.ApplyResources(this._titleLabel, "_titleLabel");
            this._titleLabel.Name = "_titleLabel";
            // 
            // _descriptionLabel
            // 
            resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
            this._descriptionLabel.Name = "_descriptionLabel";
            // 
            // _clickFinishLabel
            // 
            resources.ApplyResources(this._clickFinishLabel, "_clickFinishLabel");
            this._clickFinishLabel.Name = "_clickFinishLabel";
            // 
            // _errorWizardText
            // 
            resources.ApplyResources(this._errorWizardText, "_errorWizardText");
            this._errorWizardText.Image = null;
            this._errorWizardText.Name = "_errorWizardText";
            // 
            // ErrorPage
            // 
            this.Controls.Add(this._errorWizardText);
            this.Controls.Add(this._clickFinishLabel);
            this.Controls.Add(this._descriptionLabel);
            this.Controls.Add(this._titleLabel);
            this.Name = "ErrorPage";

            this.Controls.SetChildIndex(this._titleLabel, 0);
            this.Controls.SetChildIndex(this._descriptionLabel, 0);
            this.Controls.SetChildIndex(this._clickFinishLabel, 0);
            this.Controls.SetChildIndex(this._errorWizardText, 0);
            this.Controls.SetChildIndex(this._leftSidePanel, 0);
            this._leftSidePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
