namespace QUARORIO.CP.GUIElements
{
    partial class HotfolderFastAreaGeneral
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mHotFolderNameLabel = new System.Windows.Forms.Label();
            this.mHotFolderPanel = new System.Windows.Forms.Panel();
            this.mImageTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mImagePanel = new System.Windows.Forms.Panel();
            this.mHotFolderPictureBox = new System.Windows.Forms.PictureBox();
            this.mHotFolderStatusPictureBox = new System.Windows.Forms.PictureBox();
            this.mTopLinePanel = new System.Windows.Forms.Panel();
            this.mStatusGroupBox = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mStatusLabel = new System.Windows.Forms.Label();
            this.mConnectedWorkflowGroupBox = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mWorkflowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.mBottomLinePanel = new System.Windows.Forms.Panel();
            this.mTooltip = new System.Windows.Forms.ToolTip(this.components);
            this.mHotFolderPathLabel = new QUARORIO.Controls.QuarorioPathLabel();
            this.mHotFolderPathPictureBox = new System.Windows.Forms.PictureBox();
            this.mSpoolerPictureBox = new System.Windows.Forms.PictureBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.mSpoolerLabel = new System.Windows.Forms.Label();
            this.mConnectionGroupBox = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mHotFolderPanel.SuspendLayout();
            this.mImageTableLayoutPanel.SuspendLayout();
            this.mImagePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mHotFolderPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mHotFolderStatusPictureBox)).BeginInit();
            this.mStatusGroupBox.SuspendLayout();
            this.mConnectedWorkflowGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mHotFolderPathPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mSpoolerPictureBox)).BeginInit();
            this.mConnectionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHotFolderNameLabel
            // 
            this.mHotFolderNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mHotFolderNameLabel.Font = new System.Drawing.Font(FONT_NAME, 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mHotFolderNameLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mHotFolderNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mHotFolderNameLabel.Location = new System.Drawing.Point(10, 10);
            this.mHotFolderNameLabel.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.mHotFolderNameLabel.Name = "mHotFolderNameLabel";
            this.mHotFolderNameLabel.Size = new System.Drawing.Size(251, 20);
            this.mHotFolderNameLabel.TabIndex = 1;
            this.mHotFolderNameLabel.Text = "Hot Folder Name";
            this.mTooltip.SetToolTip(this.mHotFolderNameLabel, "Test");
            // 
            // mHotFolderPanel
            // 
            this.mHotFolderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mHotFolderPanel.Controls.Add(this.mImageTableLayoutPanel);
            this.mHotFolderPanel.Location = new System.Drawing.Point(8, 45);
            this.mHotFolderPanel.Margin = new System.Windows.Forms.Padding(8, 15, 8, 12);
            this.mHotFolderPanel.Name = "mHotFolderPanel";
            this.mHotFolderPanel.Size = new System.Drawing.Size(255, 91);
            this.mHotFolderPanel.TabIndex = 5;
            // 
            // mImageTableLayoutPanel
            // 
            this.mImageTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mImageTableLayoutPanel.ColumnCount = 3;
            this.mImageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mImageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 123F));
            this.mImageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mImageTableLayoutPanel.Controls.Add(this.mImagePanel, 1, 0);
            this.mImageTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mImageTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mImageTableLayoutPanel.Name = "mImageTableLayoutPanel";
            this.mImageTableLayoutPanel.RowCount = 1;
            this.mImageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mImageTableLayoutPanel.Size = new System.Drawing.Size(255, 91);
            this.mImageTableLayoutPanel.TabIndex = 0;
            // 
            // mImagePanel
            // 
            this.mImagePanel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mImagePanel.Controls.Add(this.mHotFolderPictureBox);
            this.mImagePanel.Controls.Add(this.mHotFolderStatusPictureBox);
            this.mImagePanel.Location = new System.Drawing.Point(66, 0);
            this.mImagePanel.Margin = new System.Windows.Forms.Padding(0);
            this.mImagePanel.Name = "mImagePanel";
            this.mImagePanel.Size = new System.Drawing.Size(123, 91);
            this.mImagePanel.TabIndex = 5;
            // 
            // mHotFolderPictureBox
            // 
            this.mHotFolderPictureBox.BackgroundImage = QUARORIO.CP.Properties.Resources._0320_070613_Info_Hotfolder;
            this.mHotFolderPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.mHotFolderPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mHotFolderPictureBox.Location = new System.Drawing.Point(0, 0);
            this.mHotFolderPictureBox.Margin = new System.Windows.Forms.Padding(0);
            this.mHotFolderPictureBox.Name = "mHotFolderPictureBox";
            this.mHotFolderPictureBox.Size = new System.Drawing.Size(91, 91);
            this.mHotFolderPictureBox.TabIndex = 39;
            this.mHotFolderPictureBox.TabStop = false;
            // 
            // mHotFolderStatusPictureBox
            // 
            this.mHotFolderStatusPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mHotFolderStatusPictureBox.Image = QUARORIO.CP.Properties.Resources.Infostatus_error;
            this.mHotFolderStatusPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mHotFolderStatusPictureBox.Location = new System.Drawing.Point(91, 56);
            this.mHotFolderStatusPictureBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 15);
            this.mHotFolderStatusPictureBox.Name = "mHotFolderStatusPictureBox";
            this.mHotFolderStatusPictureBox.Size = new System.Drawing.Size(32, 32);
            this.mHotFolderStatusPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.mHotFolderStatusPictureBox.TabIndex = 38;
            this.mHotFolderStatusPictureBox.TabStop = false;
            // 
            // mTopLinePanel
            // 
            this.mTopLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mTopLinePanel.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mTopLinePanel.Location = new System.Drawing.Point(8, 37);
            this.mTopLinePanel.Margin = new System.Windows.Forms.Padding(8, 3, 8, 7);
            this.mTopLinePanel.Name = "mTopLinePanel";
            this.mTopLinePanel.Size = new System.Drawing.Size(255, 1);
            this.mTopLinePanel.TabIndex = 4;
            // 
            // mStatusGroupBox
            // 
            this.mStatusGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mStatusGroupBox.Controls.Add(this.mStatusLabel);
            this.mStatusGroupBox.FullHeight = 60;
            this.mStatusGroupBox.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mStatusGroupBox.Location = new System.Drawing.Point(8, 151);
            this.mStatusGroupBox.Margin = new System.Windows.Forms.Padding(8, 3, 8, 10);
            this.mStatusGroupBox.Name = "mStatusGroupBox";
            this.mStatusGroupBox.Open = true;
            this.mStatusGroupBox.Size = new System.Drawing.Size(255, 60);
            this.mStatusGroupBox.TabIndex = 6;
            this.mStatusGroupBox.Title = "Status";
            this.mStatusGroupBox.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mStatusGroupBox.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.CollapseExpandGroupBoxChanged);
            // 
            // mStatusLabel
            // 
            this.mStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mStatusLabel.AutoEllipsis = true;
            this.mStatusLabel.Font = new System.Drawing.Font(FONT_NAME, 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mStatusLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mStatusLabel.Location = new System.Drawing.Point(20, 29);
            this.mStatusLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mStatusLabel.Name = "mStatusLabel";
            this.mStatusLabel.Size = new System.Drawing.Size(235, 29);
            this.mStatusLabel.TabIndex = 5;
            this.mStatusLabel.Text = "Status";
            this.mStatusLabel.UseCompatibleTextRendering = true;
            // 
            // mConnectedWorkflowGroupBox
            // 
            this.mConnectedWorkflowGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mConnectedWorkflowGroupBox.Controls.Add(this.mWorkflowLayoutPanel);
            this.mConnectedWorkflowGroupBox.FullHeight = 150;
            this.mConnectedWorkflowGroupBox.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mConnectedWorkflowGroupBox.Location = new System.Drawing.Point(8, 357);
            this.mConnectedWorkflowGroupBox.Margin = new System.Windows.Forms.Padding(8, 3, 8, 10);
            this.mConnectedWorkflowGroupBox.Name = "mConnectedWorkflowGroupBox";
            this.mConnectedWorkflowGroupBox.Open = true;
            this.mConnectedWorkflowGroupBox.Size = new System.Drawing.Size(255, 150);
            this.mConnectedWorkflowGroupBox.TabIndex = 46;
            this.mConnectedWorkflowGroupBox.Title = "Connected Workflows";
            this.mConnectedWorkflowGroupBox.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mConnectedWorkflowGroupBox.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.CollapseExpandGroupBoxChanged);
            this.mConnectedWorkflowGroupBox.SizeChanged += new System.EventHandler(this.ConnectedWorkflowGroupBoxSizeChanged);
            // 
            // mWorkflowLayoutPanel
            // 
            this.mWorkflowLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mWorkflowLayoutPanel.BackColor = System.Drawing.Color.White;
            this.mWorkflowLayoutPanel.Location = new System.Drawing.Point(20, 29);
            this.mWorkflowLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 7);
            this.mWorkflowLayoutPanel.Name = "mWorkflowLayoutPanel";
            this.mWorkflowLayoutPanel.Size = new System.Drawing.Size(226, 121);
            this.mWorkflowLayoutPanel.TabIndex = 47;
            // 
            // mBottomLinePanel
            // 
            this.mBottomLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mBottomLinePanel.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mBottomLinePanel.Location = new System.Drawing.Point(8, 518);
            this.mBottomLinePanel.Margin = new System.Windows.Forms.Padding(8, 3, 8, 7);
            this.mBottomLinePanel.Name = "mBottomLinePanel";
            this.mBottomLinePanel.Size = new System.Drawing.Size(255, 1);
            this.mBottomLinePanel.TabIndex = 47;
            // 
            // mTooltip
            // 
            this.mTooltip.AutoPopDelay = 0;
            this.mTooltip.InitialDelay = 500;
            this.mTooltip.ReshowDelay = 0;
            this.mTooltip.ShowAlways = true;
            // 
            // mHotFolderPathLabel
            // 
            this.mHotFolderPathLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mHotFolderPathLabel.Elipse = "...";
            this.mHotFolderPathLabel.Font = new System.Drawing.Font(FONT_NAME, 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mHotFolderPathLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mHotFolderPathLabel.Location = new System.Drawing.Point(58, 29);
            this.mHotFolderPathLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mHotFolderPathLabel.Name = "mHotFolderPathLabel";
            this.mHotFolderPathLabel.PageStr = null;
            this.mHotFolderPathLabel.PathStr = "Hot Folder Path";
            this.mHotFolderPathLabel.Size = new System.Drawing.Size(197, 32);
            this.mHotFolderPathLabel.TabIndex = 51;
            this.mHotFolderPathLabel.Text = "Hot Folder Path";
            this.mHotFolderPathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.mHotFolderPathLabel.UseCompatibleTextRendering = true;
            this.mHotFolderPathLabel.Visible = false;
            // 
            // mHotFolderPathPictureBox
            // 
            this.mHotFolderPathPictureBox.Image = QUARORIO.CP.Properties.Resources.HotfolderConnection;
            this.mHotFolderPathPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mHotFolderPathPictureBox.Location = new System.Drawing.Point(20, 29);
            this.mHotFolderPathPictureBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 15);
            this.mHotFolderPathPictureBox.Name = "mHotFolderPathPictureBox";
            this.mHotFolderPathPictureBox.Size = new System.Drawing.Size(32, 32);
            this.mHotFolderPathPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.mHotFolderPathPictureBox.TabIndex = 49;
            this.mHotFolderPathPictureBox.TabStop = false;
            // 
            // mSpoolerPictureBox
            // 
            this.mSpoolerPictureBox.Image = QUARORIO.CP.Properties.Resources.HotfolderSpooler;
            this.mSpoolerPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mSpoolerPictureBox.Location = new System.Drawing.Point(20, 75);
            this.mSpoolerPictureBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 15);
            this.mSpoolerPictureBox.Name = "mSpoolerPictureBox";
            this.mSpoolerPictureBox.Size = new System.Drawing.Size(32, 32);
            this.mSpoolerPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.mSpoolerPictureBox.TabIndex = 50;
            this.mSpoolerPictureBox.TabStop = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabel1.Font = new System.Drawing.Font(FONT_NAME, 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.linkLabel1.Location = new System.Drawing.Point(58, 29);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(197, 32);
            this.linkLabel1.TabIndex = 48;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "linkLabel1";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // mSpoolerLabel
            // 
            this.mSpoolerLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mSpoolerLabel.AutoEllipsis = true;
            this.mSpoolerLabel.Font = new System.Drawing.Font(FONT_NAME, 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mSpoolerLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mSpoolerLabel.Location = new System.Drawing.Point(58, 75);
            this.mSpoolerLabel.Margin = new System.Windows.Forms.Padding(3);
            this.mSpoolerLabel.Name = "mSpoolerLabel";
            this.mSpoolerLabel.Size = new System.Drawing.Size(197, 32);
            this.mSpoolerLabel.TabIndex = 52;
            this.mSpoolerLabel.Text = "Spooler Name";
            this.mSpoolerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.mSpoolerLabel.UseCompatibleTextRendering = true;
            // 
            // mConnectionGroupBox
            // 
            this.mConnectionGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mConnectionGroupBox.Controls.Add(this.mSpoolerLabel);
            this.mConnectionGroupBox.Controls.Add(this.linkLabel1);
            this.mConnectionGroupBox.Controls.Add(this.mSpoolerPictureBox);
            this.mConnectionGroupBox.Controls.Add(this.mHotFolderPathPictureBox);
            this.mConnectionGroupBox.Controls.Add(this.mHotFolderPathLabel);
            this.mConnectionGroupBox.FullHeight = 120;
            this.mConnectionGroupBox.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mConnectionGroupBox.Location = new System.Drawing.Point(8, 224);
            this.mConnectionGroupBox.Margin = new System.Windows.Forms.Padding(8, 3, 8, 10);
            this.mConnectionGroupBox.Name = "mConnectionGroupBox";
            this.mConnectionGroupBox.Open = true;
            this.mConnectionGroupBox.Size = new System.Drawing.Size(255, 120);
            this.mConnectionGroupBox.TabIndex = 7;
            this.mConnectionGroupBox.Title = "Connection";
            this.mConnectionGroupBox.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mConnectionGroupBox.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.CollapseExpandGroupBoxChanged);
            // 
            // HotfolderFastAreaGeneral
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(0, 12);
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mBottomLinePanel);
            this.Controls.Add(this.mConnectedWorkflowGroupBox);
            this.Controls.Add(this.mConnectionGroupBox);
            this.Controls.Add(this.mStatusGroupBox);
            this.Controls.Add(this.mHotFolderPanel);
            this.Controls.Add(this.mTopLinePanel);
            this.Controls.Add(this.mHotFolderNameLabel);
            this.Font = new System.Drawing.Font(FONT_NAME, 8.25F);
            this.Name = "HotfolderFastAreaGeneral";
            this.Size = new System.Drawing.Size(271, 550);
            this.mHotFolderPanel.ResumeLayout(false);
            this.mImageTableLayoutPanel.ResumeLayout(false);
            this.mImagePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mHotFolderPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mHotFolderStatusPictureBox)).EndInit();
            this.mStatusGroupBox.ResumeLayout(false);
            this.mConnectedWorkflowGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mHotFolderPathPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mSpoolerPictureBox)).EndInit();
            this.mConnectionGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label mHotFolderNameLabel;
        private System.Windows.Forms.Panel mHotFolderPanel;
        private System.Windows.Forms.TableLayoutPanel mImageTableLayoutPanel;
        private System.Windows.Forms.Panel mImagePanel;
        private System.Windows.Forms.PictureBox mHotFolderPictureBox;
        protected System.Windows.Forms.PictureBox mHotFolderStatusPictureBox;
        private System.Windows.Forms.Panel mTopLinePanel;
        private QUARORIO.Controls.QUARORIOGroupBox mStatusGroupBox;
        private System.Windows.Forms.Label mStatusLabel;
        private QUARORIO.Controls.QUARORIOGroupBox mConnectedWorkflowGroupBox;
        private System.Windows.Forms.FlowLayoutPanel mWorkflowLayoutPanel;
        private System.Windows.Forms.Panel mBottomLinePanel;
        private System.Windows.Forms.ToolTip mTooltip;
        private QUARORIO.Controls.QuarorioPathLabel mHotFolderPathLabel;
        protected System.Windows.Forms.PictureBox mHotFolderPathPictureBox;
        protected System.Windows.Forms.PictureBox mSpoolerPictureBox;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label mSpoolerLabel;
        private QUARORIO.Controls.QUARORIOGroupBox mConnectionGroupBox;
    }
}
