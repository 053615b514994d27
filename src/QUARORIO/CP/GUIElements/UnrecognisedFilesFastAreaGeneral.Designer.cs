namespace QUARORIO.CP.GUIElements
{
	partial class UnrecognisedFilesFastAreaGeneral
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnrecognisedFilesFastAreaGeneral));
            this.mLineTop = new System.Windows.Forms.Panel();
            this.mTitle = new System.Windows.Forms.Label();
            this.mLineBottom = new System.Windows.Forms.Panel();
            this.mFileLayoutPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mLineTop
            // 
            resources.ApplyResources(this.mLineTop, "mLineTop");
            this.mLineTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.mLineTop.Name = "mLineTop";
            // 
            // mTitle
            // 
            resources.ApplyResources(this.mTitle, "mTitle");
            this.mTitle.AutoEllipsis = true;
            this.mTitle.BackColor = System.Drawing.Color.Transparent;
            this.mTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.mTitle.Name = "mTitle";
            // 
            // mLineBottom
            // 
            resources.ApplyResources(this.mLineBottom, "mLineBottom");
            this.mLineBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.mLineBottom.Name = "mLineBottom";
            // 
            // mFileLayoutPanel
            // 
            resources.ApplyResources(this.mFileLayoutPanel, "mFileLayoutPanel");
            this.mFileLayoutPanel.Name = "mFileLayoutPanel";
            // 
            // UnrecognisedFilesFastAreaGeneral
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mFileLayoutPanel);
            this.Controls.Add(this.mLineBottom);
            this.Controls.Add(this.mLineTop);
            this.Controls.Add(this.mTitle);
            this.Name = "UnrecognisedFilesFastAreaGeneral";
            this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.Panel mLineTop;
        private System.Windows.Forms.Label mTitle;
        private System.Windows.Forms.Panel mLineBottom;
        private System.Windows.Forms.Panel mFileLayoutPanel;
	}
}
