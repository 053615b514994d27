namespace QUARORIO.CP.Wizard.SpotColorIteration {
    partial class SpotColorSetIterationWizard {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpotColorSetIterationWizard));
            this.SuspendLayout();
            // 
            // _previousButton
            // 
            resources.ApplyResources(this._previousButton, "_previousButton");
            this._previousButton.Click += new System.EventHandler(this._previousButton_Click);
            // 
            // _nextButton
            // 
            resources.ApplyResources(this._nextButton, "_nextButton");
            this._nextButton.Click += new System.EventHandler(this._nextButton_Click);
            // 
            // _cancelButton
            // 
            resources.ApplyResources(this._cancelButton, "_cancelButton");
            this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
            // 
            // _contentPanel
            // 
            resources.ApplyResources(this._contentPanel, "_contentPanel");
            // 
            // _dividerPanel
            // 
            resources.ApplyResources(this._dividerPanel, "_dividerPanel");
            // 
            // SpotColorSetIterationWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ControlBox = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimizeBox = true;
            this.Name = "SpotColorSetIterationWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SpotColorSetIterationWizard_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
