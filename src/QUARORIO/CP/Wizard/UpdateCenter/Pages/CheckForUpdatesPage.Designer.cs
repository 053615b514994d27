namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
	partial class CheckForUpdatesPage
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this._labelCheckingForFiles = new System.Windows.Forms.Label();
			this._pbChecking = new System.Windows.Forms.ProgressBar();
			this._labelProgresTitle = new System.Windows.Forms.Label();
			this._headerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _descriptionLabel
			// 
			this._descriptionLabel.Font = new System.Drawing.Font("Verdana", 9.75F);
			// 
			// _titleLabel
			// 
			this._titleLabel.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold);
			// 
			// _labelCheckingForFiles
			// 
			this._labelCheckingForFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._labelCheckingForFiles.AutoSize = true;
			this._labelCheckingForFiles.Font = new System.Drawing.Font("Verdana", 11F);
			this._labelCheckingForFiles.Location = new System.Drawing.Point(24, 48);
			this._labelCheckingForFiles.Name = "_labelCheckingForFiles";
			this._labelCheckingForFiles.Size = new System.Drawing.Size(149, 18);
			this._labelCheckingForFiles.TabIndex = 3;
			this._labelCheckingForFiles.Text = "Checking for files...";
			// 
			// _pbChecking
			// 
			this._pbChecking.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._pbChecking.Location = new System.Drawing.Point(21, 180);
			this._pbChecking.Name = "_pbChecking";
			this._pbChecking.Size = new System.Drawing.Size(512, 24);
			this._pbChecking.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this._pbChecking.TabIndex = 4;
			// 
			// _labelProgresTitle
			// 
			this._labelProgresTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._labelProgresTitle.AutoSize = true;
			this._labelProgresTitle.Font = new System.Drawing.Font("Verdana", 9.75F);
			this._labelProgresTitle.Location = new System.Drawing.Point(24, 160);
			this._labelProgresTitle.Name = "_labelProgresTitle";
			this._labelProgresTitle.Size = new System.Drawing.Size(163, 16);
			this._labelProgresTitle.TabIndex = 8;
			this._labelProgresTitle.Text = "Checking for updates...";
			// 
			// CheckForUpdatesPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this._labelProgresTitle);
			this.Controls.Add(this._labelCheckingForFiles);
			this.Controls.Add(this._pbChecking);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "CheckForUpdatesPage";
			this.Size = new System.Drawing.Size(560, 400);
			this.Controls.SetChildIndex(this._pbChecking, 0);
			this.Controls.SetChildIndex(this._labelCheckingForFiles, 0);
			this.Controls.SetChildIndex(this._headerPanel, 0);
			this.Controls.SetChildIndex(this._labelProgresTitle, 0);
			this._headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label _labelCheckingForFiles;
		private System.Windows.Forms.ProgressBar _pbChecking;
		private System.Windows.Forms.Label _labelProgresTitle;
	}
}
