namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
    partial class InstallUpdatesPage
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._labelFilesCopy = new System.Windows.Forms.Label();
			this._pbInstalling = new System.Windows.Forms.ProgressBar();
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
			// _labelFilesCopy
			// 
			this._labelFilesCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._labelFilesCopy.AutoSize = true;
			this._labelFilesCopy.Font = new System.Drawing.Font("Verdana", 9.75F);
			this._labelFilesCopy.Location = new System.Drawing.Point(24, 160);
			this._labelFilesCopy.Name = "_labelFilesCopy";
			this._labelFilesCopy.Size = new System.Drawing.Size(140, 16);
			this._labelFilesCopy.TabIndex = 3;
			this._labelFilesCopy.Text = "Installing updates...";
			// 
			// _pbInstalling
			// 
			this._pbInstalling.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._pbInstalling.Location = new System.Drawing.Point(21, 180);
			this._pbInstalling.Name = "_pbInstalling";
			this._pbInstalling.Size = new System.Drawing.Size(512, 24);
			this._pbInstalling.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this._pbInstalling.TabIndex = 4;
			// 
			// InstallUpdatesPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this._labelFilesCopy);
			this.Controls.Add(this._pbInstalling);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "InstallUpdatesPage";
			this.Size = new System.Drawing.Size(560, 400);
			this.Controls.SetChildIndex(this._pbInstalling, 0);
			this.Controls.SetChildIndex(this._labelFilesCopy, 0);
			this.Controls.SetChildIndex(this._headerPanel, 0);
			this._headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

        private System.Windows.Forms.Label _labelFilesCopy;
        private System.Windows.Forms.ProgressBar _pbInstalling;
    }
}
