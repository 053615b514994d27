namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    partial class SpotColorWizardTestPage
    {
        #region Component Designer generated code

        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;
        private QUARORIO.CP.Wizard.SpotColorIteration.Controls.SpotColorIterationTest test;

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
            this.test = new QUARORIO.CP.Wizard.SpotColorIteration.Controls.SpotColorIterationTest();
            this._headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // test
            // 
            this.test.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.test.Location = new System.Drawing.Point(0, 101);
            this.test.Name = "test";
            this.test.Size = new System.Drawing.Size(636, 375);
            this.test.TabIndex = 1;
            // 
            // SpotColorWizardTestPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.test);
            this.Name = "SpotColorWizardTestPage";
            this.Size = new System.Drawing.Size(639, 479);

            this.Controls.SetChildIndex(this.test, 0);
            this.Controls.SetChildIndex(this._headerPanel, 0);
            this._headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
