namespace QUARORIO.CP.Wizard.SpotColorIteration {
    partial class SpotColorIterationWizard {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpotColorIterationWizard));
            this.SuspendLayout();
            // 
            // _previousButton
            // 
            this._previousButton.Click += new System.EventHandler(this._previousButton_Click);
            // 
            // _nextButton
            // 
            this._nextButton.Click += new System.EventHandler(this._nextButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // SpotColorIterationWizard
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "SpotColorIterationWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SpotColorIterationWizard_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
