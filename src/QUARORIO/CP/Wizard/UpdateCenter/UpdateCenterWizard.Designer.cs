namespace QUARORIO.CP.Wizard.UpdateCenter
{
	partial class UpdateCenterWizard
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateCenterWizard));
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
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
			// UpdateCenterWizard
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "UpdateCenterWizard";
			this.ShowIcon = false;
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		#endregion
	}
}
