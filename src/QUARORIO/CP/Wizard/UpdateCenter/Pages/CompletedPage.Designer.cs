namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
	partial class CompletedPage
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
			this._descriptionLabel = new System.Windows.Forms.Label();
			this._titleLabel = new System.Windows.Forms.Label();
			this._updateResultTable = new QUARORIO.Controls.QUARORIOCustomTable();
			this._leftSidePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _descriptionLabel
			// 
			this._descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._descriptionLabel.Font = new System.Drawing.Font("Verdana", 9.75F);
			this._descriptionLabel.Location = new System.Drawing.Point(176, 60);
			this._descriptionLabel.Name = "_descriptionLabel";
			this._descriptionLabel.Size = new System.Drawing.Size(420, 47);
			this._descriptionLabel.TabIndex = 5;
			this._descriptionLabel.Text = "*Description*";
			// 
			// _titleLabel
			// 
			this._titleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._titleLabel.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold);
			this._titleLabel.Location = new System.Drawing.Point(156, 18);
			this._titleLabel.Name = "_titleLabel";
			this._titleLabel.Size = new System.Drawing.Size(436, 40);
			this._titleLabel.TabIndex = 12;
			this._titleLabel.Text = "*Title*";
			// 
			// _updateResultTable
			// 
			this._updateResultTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._updateResultTable.AutoGenerateColumns = false;
			this._updateResultTable.AutoScroll = true;
			this._updateResultTable.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
			this._updateResultTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._updateResultTable.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(144)))), ((int)(((byte)(190)))));
			this._updateResultTable.BackgroundColor = System.Drawing.Color.White;
			this._updateResultTable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._updateResultTable.ColumnHeadersHeight = 24;
			this._updateResultTable.EdgeColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
			this._updateResultTable.Enabled = false;
			this._updateResultTable.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this._updateResultTable.ForeColor = System.Drawing.Color.Black;
			this._updateResultTable.Location = new System.Drawing.Point(159, 111);
			this._updateResultTable.Margin = new System.Windows.Forms.Padding(0);
			this._updateResultTable.Name = "_updateResultTable";
			this._updateResultTable.OwnerSortable = false;
			this._updateResultTable.ResizeLastColumnBeyondRightEdge = true;
			this._updateResultTable.ShowCellToolTips = true;
			this._updateResultTable.ShowSortBar = false;
			this._updateResultTable.Size = new System.Drawing.Size(377, 245);
			this._updateResultTable.TabIndex = 11;
			this._updateResultTable.Visible = false;
			// 
			// CompletedPage
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this._titleLabel);
			this.Controls.Add(this._updateResultTable);
			this.Controls.Add(this._descriptionLabel);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "CompletedPage";
			this.Size = new System.Drawing.Size(560, 400);
			this.Controls.SetChildIndex(this._leftSidePanel, 0);
			this.Controls.SetChildIndex(this._descriptionLabel, 0);
			this.Controls.SetChildIndex(this._updateResultTable, 0);
			this.Controls.SetChildIndex(this._titleLabel, 0);
			this._leftSidePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label _descriptionLabel;
		private QUARORIO.Controls.QUARORIOCustomTable _updateResultTable;
		private System.Windows.Forms.Label _titleLabel;
	}
}
