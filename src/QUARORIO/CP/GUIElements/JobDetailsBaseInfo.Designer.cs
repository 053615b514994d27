namespace QUARORIO.CP.GUIElements
{
    partial class JobDetailsBaseInfo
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
            this.mNameLabel = new System.Windows.Forms.Label();
            this.mLinePanel = new System.Windows.Forms.Panel();
            this.mJobStatusPictureBox = new System.Windows.Forms.PictureBox();
            this.mErrorGroup = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mErrorPrompt = new System.Windows.Forms.Label();
            this.mJobSettingGroup = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mJobSettingsPanel = new System.Windows.Forms.Panel();
            this.mJobSettingsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mShowProtocolButton = new System.Windows.Forms.Button();
            this.mShowPJTButton = new System.Windows.Forms.Button();
            this.mImageSettingsGroup = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mImageSettingsPanel = new System.Windows.Forms.Panel();
            this.mImageSettingsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mSmallPreview = new QUARORIO.Controls.QuarorioSmallPreview();
            this.mPreviewPanel = new System.Windows.Forms.Panel();
            this.mPreviewTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mImagePanel = new System.Windows.Forms.Panel();
            this.mLastLine = new System.Windows.Forms.Panel();
            this.mPdfOutputIntentGroup = new QUARORIO.Controls.QUARORIOGroupBox();
            this.mPdfOutputIntentPanel = new System.Windows.Forms.Panel();
            this.mPdfOutputIntentLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mSaveJobReportProtocolButton = new System.Windows.Forms.Button();
            this.mReportToOpenColor = new System.Windows.Forms.Button();
            this.mErrorSendingReportToOpenColor = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.mJobStatusPictureBox)).BeginInit();
            this.mErrorGroup.SuspendLayout();
            this.mJobSettingGroup.SuspendLayout();
            this.mJobSettingsPanel.SuspendLayout();
            this.mImageSettingsGroup.SuspendLayout();
            this.mImageSettingsPanel.SuspendLayout();
            this.mPreviewPanel.SuspendLayout();
            this.mImagePanel.SuspendLayout();
            this.mPdfOutputIntentGroup.SuspendLayout();
            this.mPdfOutputIntentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mNameLabel
            // 
            this.mNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mNameLabel.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mNameLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mNameLabel.Location = new System.Drawing.Point(10, 10);
            this.mNameLabel.Name = "mNameLabel";
            this.mNameLabel.Size = new System.Drawing.Size(360, 20);
            this.mNameLabel.TabIndex = 28;
            this.mNameLabel.Text = "Job Name";
            // 
            // mLinePanel
            // 
            this.mLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mLinePanel.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mLinePanel.Location = new System.Drawing.Point(8, 39);
            this.mLinePanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 7);
            this.mLinePanel.Name = "mLinePanel";
            this.mLinePanel.Size = new System.Drawing.Size(370, 1);
            this.mLinePanel.TabIndex = 36;
            // 
            // mJobStatusPictureBox
            // 
            this.mJobStatusPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mJobStatusPictureBox.Image = global::QUARORIO.CP.Properties.Resources.Infostatus_finished;
            this.mJobStatusPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mJobStatusPictureBox.Location = new System.Drawing.Point(88, 53);
            this.mJobStatusPictureBox.Margin = new System.Windows.Forms.Padding(0, 3, 3, 15);
            this.mJobStatusPictureBox.Name = "mJobStatusPictureBox";
            this.mJobStatusPictureBox.Size = new System.Drawing.Size(32, 32);
            this.mJobStatusPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.mJobStatusPictureBox.TabIndex = 38;
            this.mJobStatusPictureBox.TabStop = false;
            // 
            // mErrorGroup
            // 
            this.mErrorGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mErrorGroup.Controls.Add(this.mErrorPrompt);
            this.mErrorGroup.FullHeight = 65;
            this.mErrorGroup.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mErrorGroup.Location = new System.Drawing.Point(8, 160);
            this.mErrorGroup.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.mErrorGroup.Name = "mErrorGroup";
            this.mErrorGroup.Open = true;
            this.mErrorGroup.Size = new System.Drawing.Size(370, 65);
            this.mErrorGroup.TabIndex = 39;
            this.mErrorGroup.Title = "Job Information";
            this.mErrorGroup.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mErrorGroup.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // mErrorPrompt
            // 
            this.mErrorPrompt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mErrorPrompt.AutoEllipsis = true;
            this.mErrorPrompt.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mErrorPrompt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mErrorPrompt.Location = new System.Drawing.Point(20, 29);
            this.mErrorPrompt.Margin = new System.Windows.Forms.Padding(3);
            this.mErrorPrompt.Name = "mErrorPrompt";
            this.mErrorPrompt.Size = new System.Drawing.Size(316, 27);
            this.mErrorPrompt.TabIndex = 4;
            this.mErrorPrompt.Text = "No Error";
            this.mErrorPrompt.UseCompatibleTextRendering = true;
            // 
            // mJobSettingGroup
            // 
            this.mJobSettingGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mJobSettingGroup.Controls.Add(this.mJobSettingsPanel);
            this.mJobSettingGroup.FullHeight = 274;
            this.mJobSettingGroup.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mJobSettingGroup.Location = new System.Drawing.Point(8, 238);
            this.mJobSettingGroup.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.mJobSettingGroup.Name = "mJobSettingGroup";
            this.mJobSettingGroup.Open = true;
            this.mJobSettingGroup.Size = new System.Drawing.Size(370, 274);
            this.mJobSettingGroup.TabIndex = 40;
            this.mJobSettingGroup.Title = "Job Settings";
            this.mJobSettingGroup.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mJobSettingGroup.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // mJobSettingsPanel
            // 
            this.mJobSettingsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mJobSettingsPanel.Controls.Add(this.mJobSettingsLayoutPanel);
            this.mJobSettingsPanel.Location = new System.Drawing.Point(3, 28);
            this.mJobSettingsPanel.Name = "mJobSettingsPanel";
            this.mJobSettingsPanel.Size = new System.Drawing.Size(363, 231);
            this.mJobSettingsPanel.TabIndex = 2;
            // 
            // mJobSettingsLayoutPanel
            // 
            this.mJobSettingsLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mJobSettingsLayoutPanel.ColumnCount = 1;
            this.mJobSettingsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mJobSettingsLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mJobSettingsLayoutPanel.Name = "mJobSettingsLayoutPanel";
            this.mJobSettingsLayoutPanel.RowCount = 1;
            this.mJobSettingsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mJobSettingsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mJobSettingsLayoutPanel.Size = new System.Drawing.Size(363, 231);
            this.mJobSettingsLayoutPanel.TabIndex = 0;
            // 
            // mShowProtocolButton
            // 
            this.mShowProtocolButton.AutoSize = true;
            this.mShowProtocolButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mShowProtocolButton.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mShowProtocolButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mShowProtocolButton.Location = new System.Drawing.Point(8, 1446);
            this.mShowProtocolButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.mShowProtocolButton.Name = "mShowProtocolButton";
            this.mShowProtocolButton.Size = new System.Drawing.Size(120, 26);
            this.mShowProtocolButton.TabIndex = 41;
            this.mShowProtocolButton.Text = "Show Log File";
            this.mShowProtocolButton.UseVisualStyleBackColor = true;
            this.mShowProtocolButton.Click += new System.EventHandler(this.mShowProtocolButton_Click);
            // 
            // mShowPJTButton
            // 
            this.mShowPJTButton.AutoSize = true;
            this.mShowPJTButton.Enabled = false;
            this.mShowPJTButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mShowPJTButton.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mShowPJTButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mShowPJTButton.Location = new System.Drawing.Point(8, 1446);
            this.mShowPJTButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.mShowPJTButton.Name = "mShowPJTButton";
            this.mShowPJTButton.Size = new System.Drawing.Size(130, 26);
            this.mShowPJTButton.TabIndex = 41;
            this.mShowPJTButton.Text = "Show Parse JobTree";
            this.mShowPJTButton.UseVisualStyleBackColor = true;
            this.mShowPJTButton.Visible = false;
            this.mShowPJTButton.Click += new System.EventHandler(this.mShowPJTButton_Click);
            // 
            // mImageSettingsGroup
            // 
            this.mImageSettingsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mImageSettingsGroup.Controls.Add(this.mImageSettingsPanel);
            this.mImageSettingsGroup.FullHeight = 147;
            this.mImageSettingsGroup.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mImageSettingsGroup.Location = new System.Drawing.Point(8, 525);
            this.mImageSettingsGroup.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.mImageSettingsGroup.Name = "mImageSettingsGroup";
            this.mImageSettingsGroup.Open = true;
            this.mImageSettingsGroup.Size = new System.Drawing.Size(370, 147);
            this.mImageSettingsGroup.TabIndex = 44;
            this.mImageSettingsGroup.Title = "Image Settings";
            this.mImageSettingsGroup.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mImageSettingsGroup.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // mImageSettingsPanel
            // 
            this.mImageSettingsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mImageSettingsPanel.Controls.Add(this.mImageSettingsLayoutPanel);
            this.mImageSettingsPanel.Location = new System.Drawing.Point(3, 28);
            this.mImageSettingsPanel.Name = "mImageSettingsPanel";
            this.mImageSettingsPanel.Size = new System.Drawing.Size(363, 110);
            this.mImageSettingsPanel.TabIndex = 3;
            // 
            // mImageSettingsLayoutPanel
            // 
            this.mImageSettingsLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mImageSettingsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mImageSettingsLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mImageSettingsLayoutPanel.Name = "mImageSettingsLayoutPanel";
            this.mImageSettingsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mImageSettingsLayoutPanel.Size = new System.Drawing.Size(363, 110);
            this.mImageSettingsLayoutPanel.TabIndex = 2;
            // 
            // mSmallPreview
            // 
            this.mSmallPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSmallPreview.BackColor = System.Drawing.Color.Transparent;
            this.mSmallPreview.BorderColor = System.Drawing.Color.FromArgb(217, 217, 217);
            this.mSmallPreview.Location = new System.Drawing.Point(0, 0);
            this.mSmallPreview.Margin = new System.Windows.Forms.Padding(0);
            this.mSmallPreview.MaximumSize = new System.Drawing.Size(88, 88);
            this.mSmallPreview.MinimumSize = new System.Drawing.Size(88, 88);
            this.mSmallPreview.Name = "mSmallPreview";
            this.mSmallPreview.PreviewImage = null;
            this.mSmallPreview.ShadowColor = System.Drawing.Color.FromArgb(115, 0, 0, 0);
            this.mSmallPreview.Size = new System.Drawing.Size(88, 88);
            this.mSmallPreview.TabIndex = 45;
            // 
            // mPreviewPanel
            // 
            this.mPreviewPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPreviewPanel.Controls.Add(this.mPreviewTableLayoutPanel);
            this.mPreviewPanel.Location = new System.Drawing.Point(7, 54);
            this.mPreviewPanel.Margin = new System.Windows.Forms.Padding(3, 15, 3, 12);
            this.mPreviewPanel.Name = "mPreviewPanel";
            this.mPreviewPanel.Size = new System.Drawing.Size(370, 91);
            this.mPreviewPanel.TabIndex = 46;
            // 
            // mPreviewTableLayoutPanel
            // 
            this.mPreviewTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mPreviewTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.mPreviewTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mPreviewTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPreviewTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mPreviewTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mPreviewTableLayoutPanel.Name = "mPreviewTableLayoutPanel";
            this.mPreviewTableLayoutPanel.RowCount = 1;
            this.mPreviewTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mPreviewTableLayoutPanel.Size = new System.Drawing.Size(370, 91);
            this.mPreviewTableLayoutPanel.TabIndex = 0;
            // 
            // mImagePanel
            // 
            this.mImagePanel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mImagePanel.Controls.Add(this.mJobStatusPictureBox);
            this.mImagePanel.Controls.Add(this.mSmallPreview);
            this.mImagePanel.Location = new System.Drawing.Point(139, 54);
            this.mImagePanel.Margin = new System.Windows.Forms.Padding(0);
            this.mImagePanel.Name = "mImagePanel";
            this.mImagePanel.Size = new System.Drawing.Size(120, 91);
            this.mImagePanel.TabIndex = 0;
            // 
            // mLastLine
            // 
            this.mLastLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mLastLine.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mLastLine.Location = new System.Drawing.Point(10, 895);
            this.mLastLine.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.mLastLine.Name = "mLastLine";
            this.mLastLine.Size = new System.Drawing.Size(360, 1);
            this.mLastLine.TabIndex = 47;
            // 
            // mPdfOutputIntentGroup
            // 
            this.mPdfOutputIntentGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPdfOutputIntentGroup.Controls.Add(this.mPdfOutputIntentPanel);
            this.mPdfOutputIntentGroup.FullHeight = 147;
            this.mPdfOutputIntentGroup.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mPdfOutputIntentGroup.Location = new System.Drawing.Point(8, 685);
            this.mPdfOutputIntentGroup.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.mPdfOutputIntentGroup.Name = "mPdfOutputIntentGroup";
            this.mPdfOutputIntentGroup.Open = true;
            this.mPdfOutputIntentGroup.Size = new System.Drawing.Size(370, 147);
            this.mPdfOutputIntentGroup.TabIndex = 48;
            this.mPdfOutputIntentGroup.Title = "PDF Output Intent";
            this.mPdfOutputIntentGroup.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mPdfOutputIntentGroup.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // mPdfOutputIntentPanel
            // 
            this.mPdfOutputIntentPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPdfOutputIntentPanel.Controls.Add(this.mPdfOutputIntentLayoutPanel);
            this.mPdfOutputIntentPanel.Location = new System.Drawing.Point(3, 28);
            this.mPdfOutputIntentPanel.Name = "mPdfOutputIntentPanel";
            this.mPdfOutputIntentPanel.Size = new System.Drawing.Size(363, 110);
            this.mPdfOutputIntentPanel.TabIndex = 3;
            // 
            // mPdfOutputIntentLayoutPanel
            // 
            this.mPdfOutputIntentLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPdfOutputIntentLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.mPdfOutputIntentLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mPdfOutputIntentLayoutPanel.Name = "mPdfOutputIntentLayoutPanel";
            this.mPdfOutputIntentLayoutPanel.Size = new System.Drawing.Size(363, 110);
            this.mPdfOutputIntentLayoutPanel.TabIndex = 2;
            // 
            // mSaveJobReportProtocolButton
            // 
            this.mSaveJobReportProtocolButton.AutoSize = true;
            this.mSaveJobReportProtocolButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.mSaveJobReportProtocolButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mSaveJobReportProtocolButton.Location = new System.Drawing.Point(8, 1482);
            this.mSaveJobReportProtocolButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.mSaveJobReportProtocolButton.Name = "mSaveJobReportProtocolButton";
            this.mSaveJobReportProtocolButton.Size = new System.Drawing.Size(120, 26);
            this.mSaveJobReportProtocolButton.TabIndex = 43;
            this.mSaveJobReportProtocolButton.Text = "Save Job Report";
            this.mSaveJobReportProtocolButton.UseVisualStyleBackColor = true;
            // 
            // mReportToOpenColor
            // 
            this.mReportToOpenColor.Location = new System.Drawing.Point(8, 1518);
            this.mReportToOpenColor.Name = "mReportToOpenColor";
            this.mReportToOpenColor.Size = new System.Drawing.Size(168, 26);
            this.mReportToOpenColor.TabIndex = 54;
            this.mReportToOpenColor.Text = "Report to OpenColor";
            this.mReportToOpenColor.UseVisualStyleBackColor = true;
            this.mReportToOpenColor.Click += new System.EventHandler(this.mReportToOpenColor_Click);
            // 
            // mErrorSendingReportToOpenColor
            // 
            this.mErrorSendingReportToOpenColor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mErrorSendingReportToOpenColor.AutoEllipsis = true;
            this.mErrorSendingReportToOpenColor.Location = new System.Drawing.Point(8, 1547);
            this.mErrorSendingReportToOpenColor.Name = "mErrorSendingReportToOpenColor";
            this.mErrorSendingReportToOpenColor.Size = new System.Drawing.Size(316, 27);
            this.mErrorSendingReportToOpenColor.TabIndex = 55;
            this.mErrorSendingReportToOpenColor.Text = "label1";
            // 
            // JobDetailsBaseInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(250, 0);
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.mErrorSendingReportToOpenColor);
            this.Controls.Add(this.mReportToOpenColor);
            this.Controls.Add(this.mSaveJobReportProtocolButton);
            this.Controls.Add(this.mPdfOutputIntentGroup);
            this.Controls.Add(this.mImagePanel);
            this.Controls.Add(this.mLastLine);
            this.Controls.Add(this.mPreviewPanel);
            this.Controls.Add(this.mImageSettingsGroup);
            this.Controls.Add(this.mJobSettingGroup);
            this.Controls.Add(this.mErrorGroup);
            this.Controls.Add(this.mLinePanel);
            this.Controls.Add(this.mNameLabel);
            this.Controls.Add(this.mShowProtocolButton);
            this.Controls.Add(this.mShowPJTButton);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "JobDetailsBaseInfo";
            this.Size = new System.Drawing.Size(387, 1580);
            this.VisibleChanged += new System.EventHandler(this.JobDetailsBaseInfoVisibleChanged);
            this.Resize += new System.EventHandler(this.JobDetailsBaseInfoResize);
            ((System.ComponentModel.ISupportInitialize)(this.mJobStatusPictureBox)).EndInit();
            this.mErrorGroup.ResumeLayout(false);
            this.mJobSettingGroup.ResumeLayout(false);
            this.mJobSettingsPanel.ResumeLayout(false);
            this.mImageSettingsGroup.ResumeLayout(false);
            this.mImageSettingsPanel.ResumeLayout(false);
            this.mPreviewPanel.ResumeLayout(false);
            this.mImagePanel.ResumeLayout(false);
            this.mPdfOutputIntentGroup.ResumeLayout(false);
            this.mPdfOutputIntentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        protected System.Windows.Forms.Label mNameLabel;
        protected System.Windows.Forms.Panel mLinePanel;
        protected System.Windows.Forms.PictureBox mJobStatusPictureBox;
        protected QUARORIO.Controls.QUARORIOGroupBox mErrorGroup;
        protected System.Windows.Forms.Label mErrorPrompt;
        protected QUARORIO.Controls.QUARORIOGroupBox mJobSettingGroup;
        protected System.Windows.Forms.Panel mJobSettingsPanel;
        protected System.Windows.Forms.TableLayoutPanel mJobSettingsLayoutPanel;
        protected System.Windows.Forms.Button mShowProtocolButton;
        protected System.Windows.Forms.Button mShowPJTButton;
        protected QUARORIO.Controls.QUARORIOGroupBox mImageSettingsGroup;
        protected System.Windows.Forms.Panel mImageSettingsPanel;
        protected System.Windows.Forms.TableLayoutPanel mImageSettingsLayoutPanel;
        protected QUARORIO.Controls.QuarorioSmallPreview mSmallPreview;
        private System.Windows.Forms.Panel mPreviewPanel;
        private System.Windows.Forms.TableLayoutPanel mPreviewTableLayoutPanel;
        private System.Windows.Forms.Panel mImagePanel;
        private System.Windows.Forms.Panel mLastLine;
        protected QUARORIO.Controls.QUARORIOGroupBox mPdfOutputIntentGroup;
        protected System.Windows.Forms.Panel mPdfOutputIntentPanel;
        protected System.Windows.Forms.TableLayoutPanel mPdfOutputIntentLayoutPanel;
        protected System.Windows.Forms.Button mSaveJobReportProtocolButton;
        private System.Windows.Forms.Button mReportToOpenColor;
        private System.Windows.Forms.Label mErrorSendingReportToOpenColor;
    }
}
