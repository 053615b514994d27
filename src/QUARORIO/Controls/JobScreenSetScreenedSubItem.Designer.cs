namespace QUARORIO.Controls
{
    partial class JobScreenSetScreenedSubItem
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.mScreenedComboBox = new QuarorioSeparatorComboBox();
            this.mScreenedLabel = new System.Windows.Forms.Label();
            this.mComboPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.mComboPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mScreenedComboBox
            // 
            this.mScreenedComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mScreenedComboBox.AutoAdjustItemHeight = false;
            this.mScreenedComboBox.AutoSizeDropDownWidth = true;
            this.mScreenedComboBox.BackColor = System.Drawing.Color.White;
            this.mScreenedComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mScreenedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mScreenedComboBox.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mScreenedComboBox.ForeColor = System.Drawing.Color.Black;
            this.mScreenedComboBox.FormattingEnabled = true;
            this.mScreenedComboBox.Location = new System.Drawing.Point(3, 2);
            this.mScreenedComboBox.Margin = new System.Windows.Forms.Padding(0);
            this.mScreenedComboBox.Name = "mScreenedComboBox";
            this.mScreenedComboBox.ParentDatagridViewRowIndex = 0;
            this.mScreenedComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mScreenedComboBox.SeparatorHeight = 1;
            this.mScreenedComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mScreenedComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mScreenedComboBox.ShowToolTip = true;
            this.mScreenedComboBox.Size = new System.Drawing.Size(130, 22);
            this.mScreenedComboBox.TabIndex = 2;
            this.mScreenedComboBox.UseBackColorForDisabledState = false;
            this.mScreenedComboBox.SelectedValueChanged += new System.EventHandler(this.AngleComboBoxSelectedValueChanged);
            // 
            // mScreenedLabel
            // 
            this.mScreenedLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.mScreenedLabel.AutoEllipsis = true;
            this.mScreenedLabel.BackColor = System.Drawing.Color.Transparent;
            this.mScreenedLabel.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mScreenedLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.mScreenedLabel.Location = new System.Drawing.Point(3, 1);
            this.mScreenedLabel.Margin = new System.Windows.Forms.Padding(3, 3, 1, 0);
            this.mScreenedLabel.Name = "mScreenedLabel";
            this.mScreenedLabel.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.mScreenedLabel.Size = new System.Drawing.Size(113, 22);
            this.mScreenedLabel.TabIndex = 3;
            this.mScreenedLabel.Text = "Screened";
            this.mScreenedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.mScreenedLabel.UseCompatibleTextRendering = true;
            this.mScreenedLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MouseClicked);
            // 
            // mComboPictureBox
            // 
            this.mComboPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.mComboPictureBox.BackgroundImage = global::QUARORIO.Controls.Properties.Resources.QUARORIOCombo;
            this.mComboPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.mComboPictureBox.Location = new System.Drawing.Point(116, 1);
            this.mComboPictureBox.Margin = new System.Windows.Forms.Padding(1, 2, 10, 0);
            this.mComboPictureBox.Name = "mComboPictureBox";
            this.mComboPictureBox.Size = new System.Drawing.Size(19, 22);
            this.mComboPictureBox.TabIndex = 4;
            this.mComboPictureBox.TabStop = false;
            this.mComboPictureBox.EnabledChanged += new System.EventHandler(this.mComboPictureBox_EnabledChanged);
            this.mComboPictureBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MouseClicked);
            // 
            // JobScreenSetScreenedSubItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mComboPictureBox);
            this.Controls.Add(this.mScreenedLabel);
            this.Controls.Add(this.mScreenedComboBox);
            this.Name = "JobScreenSetScreenedSubItem";
            this.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.Size = new System.Drawing.Size(136, 23);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MouseClicked);
            ((System.ComponentModel.ISupportInitialize)(this.mComboPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private QuarorioSeparatorComboBox mScreenedComboBox;
        private System.Windows.Forms.Label mScreenedLabel;
        private System.Windows.Forms.PictureBox mComboPictureBox;
    }
}
