namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
    partial class SelectEntitiesPage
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
			this._linkLabelSelectFiles = new System.Windows.Forms.LinkLabel();
			this._labelNumberOfSelectedEntites = new System.Windows.Forms.Label();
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
			// _linkLabelSelectFiles
			// 
			this._linkLabelSelectFiles.AutoSize = true;
			this._linkLabelSelectFiles.Font = new System.Drawing.Font("Verdana", 9.75F);
			this._linkLabelSelectFiles.Location = new System.Drawing.Point(169, 164);
			this._linkLabelSelectFiles.Name = "_linkLabelSelectFiles";
			this._linkLabelSelectFiles.Size = new System.Drawing.Size(101, 16);
			this._linkLabelSelectFiles.TabIndex = 8;
			this._linkLabelSelectFiles.TabStop = true;
			this._linkLabelSelectFiles.Text = "**Link text**";
			this._linkLabelSelectFiles.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linkLabelSelectFiles_LinkClicked);
			// 
			// _labelNumberOfSelectedEntites
			// 
			this._labelNumberOfSelectedEntites.AutoSize = true;
			this._labelNumberOfSelectedEntites.Font = new System.Drawing.Font("Verdana", 9.75F);
			this._labelNumberOfSelectedEntites.Location = new System.Drawing.Point(169, 186);
			this._labelNumberOfSelectedEntites.Name = "_labelNumberOfSelectedEntites";
			this._labelNumberOfSelectedEntites.Size = new System.Drawing.Size(110, 16);
			this._labelNumberOfSelectedEntites.TabIndex = 9;
			this._labelNumberOfSelectedEntites.Text = "**Label text**";
			// 
			// SelectEntitiesPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this._labelNumberOfSelectedEntites);
			this.Controls.Add(this._linkLabelSelectFiles);
			this.Font = new System.Drawing.Font("Verdana", 9.75F);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "SelectEntitiesPage";
			this.Size = new System.Drawing.Size(560, 400);
			this.Controls.SetChildIndex(this._linkLabelSelectFiles, 0);
			this.Controls.SetChildIndex(this._labelNumberOfSelectedEntites, 0);
			this.Controls.SetChildIndex(this._headerPanel, 0);
			this._headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

        private System.Windows.Forms.LinkLabel _linkLabelSelectFiles;
        private System.Windows.Forms.Label _labelNumberOfSelectedEntites;
    }
}
