namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
	partial class SearchPathPage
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._labelSearchFolderPath = new System.Windows.Forms.Label();
			this._openDirBoxSearchFolderPath = new QUARORIO.Controls.OpenDirBox();
			this._cbAutoInstall = new System.Windows.Forms.CheckBox();
			this._headerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _descriptionLabel
			// 
			this._descriptionLabel.Font = new System.Drawing.Font("Verdana", 9.75F);
			this._descriptionLabel.Size = new System.Drawing.Size(420, 47);
			// 
			// _titleLabel
			// 
			this._titleLabel.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold);
			this._titleLabel.Size = new System.Drawing.Size(436, 40);
			// 
			// _pictureLabel
			// 
			this._pictureLabel.Location = new System.Drawing.Point(453, 3);
			// 
			// _labelSearchFolderPath
			// 
			this._labelSearchFolderPath.AutoSize = true;
			this._labelSearchFolderPath.Font = new System.Drawing.Font("Verdana", 9.75F);
			this._labelSearchFolderPath.Location = new System.Drawing.Point(13, 142);
			this._labelSearchFolderPath.Name = "_labelSearchFolderPath";
			this._labelSearchFolderPath.Size = new System.Drawing.Size(137, 16);
			this._labelSearchFolderPath.TabIndex = 0;
			this._labelSearchFolderPath.Text = "Search folder path:";
			// 
			// _openDirBoxSearchFolderPath
			// 
			this._openDirBoxSearchFolderPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._openDirBoxSearchFolderPath.dialogDescription = "";
			this._openDirBoxSearchFolderPath.dialogStart = "";
			this._openDirBoxSearchFolderPath.folderName = "";
			this._openDirBoxSearchFolderPath.Font = new System.Drawing.Font("Verdana", 9.75F);
			this._openDirBoxSearchFolderPath.Location = new System.Drawing.Point(16, 162);
			this._openDirBoxSearchFolderPath.MinimumSize = new System.Drawing.Size(50, 0);
			this._openDirBoxSearchFolderPath.Name = "_openDirBoxSearchFolderPath";
			this._openDirBoxSearchFolderPath.onlyDialog = false;
			this._openDirBoxSearchFolderPath.ReadOnly = false;
			this._openDirBoxSearchFolderPath.Size = new System.Drawing.Size(522, 25);
			this._openDirBoxSearchFolderPath.TabIndex = 1;
			this._openDirBoxSearchFolderPath.validateName = true;
			this._openDirBoxSearchFolderPath.FolderNameChanged += new QUARORIO.Controls.OpenDirBox.FolderNameChangedEvent(this._openDirBoxSearchFolderPath_FolderNameChanged);
			// 
			// _cbAutoInstall
			// 
			this._cbAutoInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this._cbAutoInstall.AutoSize = true;
			this._cbAutoInstall.Font = new System.Drawing.Font("Verdana", 9.75F);
			this._cbAutoInstall.Location = new System.Drawing.Point(16, 190);
			this._cbAutoInstall.Name = "_cbAutoInstall";
			this._cbAutoInstall.Size = new System.Drawing.Size(217, 20);
			this._cbAutoInstall.TabIndex = 2;
			this._cbAutoInstall.Text = "Automatically install updates";
			this._cbAutoInstall.UseVisualStyleBackColor = true;
			this._cbAutoInstall.CheckedChanged += new System.EventHandler(this._cbAutoInstall_CheckedChanged);
			// 
			// SearchPathPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this._cbAutoInstall);
			this.Controls.Add(this._openDirBoxSearchFolderPath);
			this.Controls.Add(this._labelSearchFolderPath);
			this.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "SearchPathPage";
			this.Size = new System.Drawing.Size(560, 400);
			this.Controls.SetChildIndex(this._labelSearchFolderPath, 0);
			this.Controls.SetChildIndex(this._openDirBoxSearchFolderPath, 0);
			this.Controls.SetChildIndex(this._headerPanel, 0);
			this.Controls.SetChildIndex(this._cbAutoInstall, 0);
			this._headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label _labelSearchFolderPath;
		private Controls.OpenDirBox _openDirBoxSearchFolderPath;
		private System.Windows.Forms.CheckBox _cbAutoInstall;
	}
}
