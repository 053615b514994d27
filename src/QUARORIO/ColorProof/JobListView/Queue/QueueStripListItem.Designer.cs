namespace QUARORIO.ColorProof.JobListView.Queue
{
    partial class QueueStripListItem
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
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.components = new System.ComponentModel.Container();
            mLayoutPreview = new System.Windows.Forms.PictureBox();
            mStatusPanel = new System.Windows.Forms.Panel();
            mProgressBar = new QUARORIO.Controls.QueueStripListItemProgressBar();
            mStatusPictureBox = new System.Windows.Forms.PictureBox();
            mPreviewPanel = new System.Windows.Forms.Panel();
            mToolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(mLayoutPreview)).BeginInit();
            mStatusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(mStatusPictureBox)).BeginInit();
            mPreviewPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mLayoutPreview
            // 
            mLayoutPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            mLayoutPreview.BackColor = System.Drawing.Color.Transparent;
            mLayoutPreview.Location = new System.Drawing.Point(3, 2);
            mLayoutPreview.Margin = new System.Windows.Forms.Padding(2);
            mLayoutPreview.Name = "mLayoutPreview";
            mLayoutPreview.Size = new System.Drawing.Size(249, 156);
            mLayoutPreview.TabIndex = 0;
            mLayoutPreview.TabStop = false;
            // 
            // mStatusPanel
            // 
            mStatusPanel.BackColor = System.Drawing.Color.White;
            mStatusPanel.Controls.Add(mProgressBar);
            mStatusPanel.Controls.Add(mStatusPictureBox);
            mStatusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            mStatusPanel.ForeColor = System.Drawing.Color.White;
            mStatusPanel.Location = new System.Drawing.Point(0, 160);
            mStatusPanel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 3);
            mStatusPanel.MaximumSize = new System.Drawing.Size(2000, 12);
            mStatusPanel.Name = "mStatusPanel";
            mStatusPanel.Size = new System.Drawing.Size(254, 12);
            mStatusPanel.TabIndex = 1;
            // 
            // mProgressBar
            // 
            mProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            mProgressBar.BackColor = System.Drawing.Color.Transparent;
            mProgressBar.ForeColor = System.Drawing.Color.White;
            mProgressBar.Location = new System.Drawing.Point(3, 3);
            mProgressBar.Margin = new System.Windows.Forms.Padding(3, 3, 2, 2);
            mProgressBar.Name = "mProgressBar";
            mProgressBar.ProgressValue = 0;
            mProgressBar.Size = new System.Drawing.Size(237, 5);
            mProgressBar.TabIndex = 0;
            // 
            // mStatusPictureBox
            // 
            mStatusPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            mStatusPictureBox.BackColor = System.Drawing.Color.Transparent;
            mStatusPictureBox.Location = new System.Drawing.Point(242, 0);
            mStatusPictureBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            mStatusPictureBox.Name = "mStatusPictureBox";
            mStatusPictureBox.Size = new System.Drawing.Size(10, 10);
            mStatusPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            mStatusPictureBox.TabIndex = 1;
            mStatusPictureBox.TabStop = false;
            // 
            // mPreviewPanel
            // 
            mPreviewPanel.BackColor = System.Drawing.Color.White;
            mPreviewPanel.Controls.Add(mLayoutPreview);
            mPreviewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mPreviewPanel.Location = new System.Drawing.Point(0, 0);
            mPreviewPanel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            mPreviewPanel.Name = "mPreviewPanel";
            mPreviewPanel.Size = new System.Drawing.Size(254, 160);
            mPreviewPanel.TabIndex = 0;
            // 
            // QueueStripListItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;           
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(mPreviewPanel);
            this.Controls.Add(mStatusPanel);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "QueueStripListItem";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 3, 3);
            this.Size = new System.Drawing.Size(257, 175);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Resize += new System.EventHandler(QueueStripListItemResize);
            ((System.ComponentModel.ISupportInitialize)(mLayoutPreview)).EndInit();
            mStatusPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(mStatusPictureBox)).EndInit();
            mPreviewPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// PictureBox to Display Layout Preview
        /// </summary>
        private System.Windows.Forms.PictureBox mLayoutPreview;
        /// <summary>
        /// Panel to display the status and progress.
        /// </summary>
        private System.Windows.Forms.Panel mStatusPanel;
        /// <summary>
        /// PictureBox to display the current status.
        /// </summary>
        private System.Windows.Forms.PictureBox mStatusPictureBox;
        /// <summary>
        /// ProgressBar to display the job progress.
        /// </summary>
        private QUARORIO.Controls.QueueStripListItemProgressBar mProgressBar;
        /// <summary>
        /// Panel to display image to preview and display menu.
        /// </summary>
        private System.Windows.Forms.Panel mPreviewPanel;
        /// <summary>
        /// Tooltip to display status text.
        /// </summary>
        private System.Windows.Forms.ToolTip mToolTip;

        System.Drawing.Bitmap _bm = new System.Drawing.Bitmap(50, 50);
    }
}
