namespace QUARORIO.CP.GUIElements
{
    partial class SystemStandardsFastAreaGeneral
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
            this.lblName = new System.Windows.Forms.Label();
            this.pnlTopLine = new System.Windows.Forms.Panel();
            this.pbImage = new System.Windows.Forms.PictureBox();
            this.gbDescription = new QUARORIO.Controls.QUARORIOGroupBox();
            this.tbDescription = new System.Windows.Forms.Label();
            this.gbVersion = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lbVersion = new System.Windows.Forms.Label();
            this.gbColorManagement = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lvColorManagement = new System.Windows.Forms.ListView();
            this.columnColorManagement = new System.Windows.Forms.ColumnHeader();
            this.gbConnection = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lbConnection = new System.Windows.Forms.Label();
            this.gbPrintingCondition = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lbPrintingConditions = new System.Windows.Forms.Label();
            this.gbAdvancedSettings = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lbAdvancedSettings = new System.Windows.Forms.Label();
            this.gbActivationStatus = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblActivationStatus = new System.Windows.Forms.Label();
            this.gbOwner = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblOwner = new System.Windows.Forms.Label();
            this.gbCalibration = new QUARORIO.CP.Details.CaliSet.PrintSettingsGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            this.gbDescription.SuspendLayout();
            this.gbVersion.SuspendLayout();
            this.gbColorManagement.SuspendLayout();
            this.gbConnection.SuspendLayout();
            this.gbPrintingCondition.SuspendLayout();
            this.gbAdvancedSettings.SuspendLayout();
            this.gbActivationStatus.SuspendLayout();
            this.gbOwner.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblName.AutoEllipsis = true;
            this.lblName.BackColor = System.Drawing.Color.Transparent;
            this.lblName.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.lblName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblName.Location = new System.Drawing.Point(10, 10);
            this.lblName.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(243, 13);
            this.lblName.TabIndex = 28;
            this.lblName.Text = "Name";
            // 
            // pnlTopLine
            // 
            this.pnlTopLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTopLine.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.pnlTopLine.Location = new System.Drawing.Point(8, 30);
            this.pnlTopLine.Name = "pnlTopLine";
            this.pnlTopLine.Size = new System.Drawing.Size(245, 1);
            this.pnlTopLine.TabIndex = 36;
            // 
            // pbImage
            // 
            this.pbImage.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbImage.Location = new System.Drawing.Point(100, 50);
            this.pbImage.Margin = new System.Windows.Forms.Padding(3, 3, 3, 7);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(89, 100);
            this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbImage.TabIndex = 37;
            this.pbImage.TabStop = false;
            // 
            // gbDescription
            // 
            this.gbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDescription.Controls.Add(this.tbDescription);
            this.gbDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.gbDescription.FullHeight = 60;
            this.gbDescription.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.gbDescription.Location = new System.Drawing.Point(8, 160);
            this.gbDescription.Name = "gbDescription";
            this.gbDescription.Open = true;
            this.gbDescription.Size = new System.Drawing.Size(245, 60);
            this.gbDescription.TabIndex = 38;
            this.gbDescription.Title = "Description";
            this.gbDescription.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.gbDescription.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            this.gbDescription.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // tbDescription
            // 
            this.tbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDescription.AutoEllipsis = true;
            this.tbDescription.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tbDescription.ForeColor = System.Drawing.Color.Black;
            this.tbDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tbDescription.Location = new System.Drawing.Point(20, 28);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new System.Drawing.Size(225, 29);
            this.tbDescription.TabIndex = 49;
            this.tbDescription.Text = "Description";
            // 
            // gbVersion
            // 
            this.gbVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbVersion.Controls.Add(this.lbVersion);
            this.gbVersion.FullHeight = 60;
            this.gbVersion.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.gbVersion.Location = new System.Drawing.Point(8, 224);
            this.gbVersion.Name = "gbVersion";
            this.gbVersion.Open = true;
            this.gbVersion.Size = new System.Drawing.Size(245, 60);
            this.gbVersion.TabIndex = 49;
            this.gbVersion.Title = "Version";
            this.gbVersion.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.gbVersion.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            this.gbVersion.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // lbVersion
            // 
            this.lbVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbVersion.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbVersion.ForeColor = System.Drawing.Color.Black;
            this.lbVersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbVersion.Location = new System.Drawing.Point(20, 27);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(225, 29);
            this.lbVersion.TabIndex = 49;
            this.lbVersion.Text = "Version";
            // 
            // gbColorManagement
            // 
            this.gbColorManagement.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbColorManagement.BackColor = System.Drawing.Color.Transparent;
            this.gbColorManagement.Controls.Add(this.lvColorManagement);
            this.gbColorManagement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.gbColorManagement.FullHeight = 75;
            this.gbColorManagement.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.gbColorManagement.Location = new System.Drawing.Point(8, 530);
            this.gbColorManagement.Name = "gbColorManagement";
            this.gbColorManagement.Open = true;
            this.gbColorManagement.Size = new System.Drawing.Size(245, 75);
            this.gbColorManagement.TabIndex = 52;
            this.gbColorManagement.Title = "Color Management";
            this.gbColorManagement.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.gbColorManagement.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            this.gbColorManagement.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // lvColorManagement
            // 
            this.lvColorManagement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lvColorManagement.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvColorManagement.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnColorManagement});
            this.lvColorManagement.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lvColorManagement.ForeColor = System.Drawing.Color.Black;
            this.lvColorManagement.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvColorManagement.Location = new System.Drawing.Point(20, 29);
            this.lvColorManagement.MultiSelect = false;
            this.lvColorManagement.Name = "lvColorManagement";
            this.lvColorManagement.Scrollable = false;
            this.lvColorManagement.ShowGroups = false;
            this.lvColorManagement.ShowItemToolTips = true;
            this.lvColorManagement.Size = new System.Drawing.Size(225, 40);
            this.lvColorManagement.TabIndex = 50;
            this.lvColorManagement.UseCompatibleStateImageBehavior = false;
            this.lvColorManagement.View = System.Windows.Forms.View.Details;
            // 
            // gbConnection
            // 
            this.gbConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbConnection.Controls.Add(this.lbConnection);
            this.gbConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.gbConnection.FullHeight = 60;
            this.gbConnection.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.gbConnection.Location = new System.Drawing.Point(8, 278);
            this.gbConnection.Name = "gbConnection";
            this.gbConnection.Open = true;
            this.gbConnection.Size = new System.Drawing.Size(245, 60);
            this.gbConnection.TabIndex = 57;
            this.gbConnection.Title = "Version";
            this.gbConnection.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.gbConnection.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            this.gbConnection.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // lbConnection
            // 
            this.lbConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbConnection.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbConnection.ForeColor = System.Drawing.Color.Black;
            this.lbConnection.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbConnection.Location = new System.Drawing.Point(20, 27);
            this.lbConnection.Name = "lbConnection";
            this.lbConnection.Size = new System.Drawing.Size(225, 29);
            this.lbConnection.TabIndex = 49;
            this.lbConnection.Text = "Version";
            // 
            // gbPrintingCondition
            // 
            this.gbPrintingCondition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPrintingCondition.Controls.Add(this.lbPrintingConditions);
            this.gbPrintingCondition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.gbPrintingCondition.FullHeight = 60;
            this.gbPrintingCondition.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.gbPrintingCondition.Location = new System.Drawing.Point(7, 344);
            this.gbPrintingCondition.Name = "gbPrintingCondition";
            this.gbPrintingCondition.Open = true;
            this.gbPrintingCondition.Size = new System.Drawing.Size(245, 60);
            this.gbPrintingCondition.TabIndex = 58;
            this.gbPrintingCondition.Title = "Version";
            this.gbPrintingCondition.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.gbPrintingCondition.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            this.gbPrintingCondition.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // lbPrintingConditions
            // 
            this.lbPrintingConditions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbPrintingConditions.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbPrintingConditions.ForeColor = System.Drawing.Color.Black;
            this.lbPrintingConditions.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbPrintingConditions.Location = new System.Drawing.Point(20, 27);
            this.lbPrintingConditions.Name = "lbPrintingConditions";
            this.lbPrintingConditions.Size = new System.Drawing.Size(226, 29);
            this.lbPrintingConditions.TabIndex = 49;
            this.lbPrintingConditions.Text = "Version";
            // 
            // gbAdvancedSettings
            // 
            this.gbAdvancedSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAdvancedSettings.Controls.Add(this.lbAdvancedSettings);
            this.gbAdvancedSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.gbAdvancedSettings.FullHeight = 60;
            this.gbAdvancedSettings.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.gbAdvancedSettings.Location = new System.Drawing.Point(7, 405);
            this.gbAdvancedSettings.Name = "gbAdvancedSettings";
            this.gbAdvancedSettings.Open = true;
            this.gbAdvancedSettings.Size = new System.Drawing.Size(245, 60);
            this.gbAdvancedSettings.TabIndex = 59;
            this.gbAdvancedSettings.Title = "Version";
            this.gbAdvancedSettings.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.gbAdvancedSettings.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            this.gbAdvancedSettings.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // lbAdvancedSettings
            // 
            this.lbAdvancedSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbAdvancedSettings.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbAdvancedSettings.ForeColor = System.Drawing.Color.Black;
            this.lbAdvancedSettings.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbAdvancedSettings.Location = new System.Drawing.Point(20, 27);
            this.lbAdvancedSettings.Name = "lbAdvancedSettings";
            this.lbAdvancedSettings.Size = new System.Drawing.Size(226, 29);
            this.lbAdvancedSettings.TabIndex = 49;
            this.lbAdvancedSettings.Text = "Version";
            // 
            // gbActivationStatus
            // 
            this.gbActivationStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbActivationStatus.Controls.Add(this.lblActivationStatus);
            this.gbActivationStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.gbActivationStatus.FullHeight = 60;
            this.gbActivationStatus.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.gbActivationStatus.Location = new System.Drawing.Point(8, 577);
            this.gbActivationStatus.Name = "gbActivationStatus";
            this.gbActivationStatus.Open = true;
            this.gbActivationStatus.Size = new System.Drawing.Size(245, 60);
            this.gbActivationStatus.TabIndex = 61;
            this.gbActivationStatus.Title = "Status";
            this.gbActivationStatus.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.gbActivationStatus.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            this.gbActivationStatus.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // lblActivationStatus
            // 
            this.lblActivationStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblActivationStatus.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblActivationStatus.ForeColor = System.Drawing.Color.Black;
            this.lblActivationStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblActivationStatus.Location = new System.Drawing.Point(20, 27);
            this.lblActivationStatus.Name = "lblActivationStatus";
            this.lblActivationStatus.Size = new System.Drawing.Size(225, 29);
            this.lblActivationStatus.TabIndex = 49;
            this.lblActivationStatus.Text = "Activated";
            // 
            // gbOwner
            // 
            this.gbOwner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbOwner.Controls.Add(this.lblOwner);
            this.gbOwner.FullHeight = 60;
            this.gbOwner.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.gbOwner.Location = new System.Drawing.Point(8, 636);
            this.gbOwner.Name = "gbOwner";
            this.gbOwner.Open = true;
            this.gbOwner.Size = new System.Drawing.Size(245, 60);
            this.gbOwner.TabIndex = 62;
            this.gbOwner.Title = "Owner";
            this.gbOwner.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            // 
            // lblOwner
            // 
            this.lblOwner.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOwner.AutoEllipsis = true;
            this.lblOwner.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblOwner.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOwner.Location = new System.Drawing.Point(20, 28);
            this.lblOwner.Margin = new System.Windows.Forms.Padding(3);
            this.lblOwner.Name = "lblOwner";
            this.lblOwner.Size = new System.Drawing.Size(225, 17);
            this.lblOwner.TabIndex = 8;
            this.lblOwner.Text = "Custom";
            // 
            // gbCalibration
            // 
            this.gbCalibration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCalibration.BackColor = System.Drawing.Color.Transparent;
            this.gbCalibration.FullHeight = 60;
            this.gbCalibration.LineColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.gbCalibration.Location = new System.Drawing.Point(3, 464);
            this.gbCalibration.Name = "gbCalibration";
            this.gbCalibration.Open = true;
            this.gbCalibration.Size = new System.Drawing.Size(249, 60);
            this.gbCalibration.TabIndex = 60;
            this.gbCalibration.Title = "Print Settings";
            this.gbCalibration.TitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.gbCalibration.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            this.gbCalibration.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            // 
            // SystemStandardsFastAreaGeneral
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(0, 12);
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbOwner);
            this.Controls.Add(this.gbActivationStatus);
            this.Controls.Add(this.gbAdvancedSettings);
            this.Controls.Add(this.gbPrintingCondition);
            this.Controls.Add(this.gbConnection);
            this.Controls.Add(this.gbVersion);
            this.Controls.Add(this.gbDescription);
            this.Controls.Add(this.pbImage);
            this.Controls.Add(this.pnlTopLine);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.gbCalibration);
            this.Controls.Add(this.gbColorManagement);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "SystemStandardsFastAreaGeneral";
            this.Size = new System.Drawing.Size(262, 724);
            this.VisibleChanged += new System.EventHandler(this.SystemStandardsFastAreaGeneral_VisibleChanged);
            this.Resize += new System.EventHandler(this.OnResize);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.gbDescription.ResumeLayout(false);
            this.gbVersion.ResumeLayout(false);
            this.gbColorManagement.ResumeLayout(false);
            this.gbConnection.ResumeLayout(false);
            this.gbPrintingCondition.ResumeLayout(false);
            this.gbAdvancedSettings.ResumeLayout(false);
            this.gbActivationStatus.ResumeLayout(false);
            this.gbOwner.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Panel pnlTopLine;
        private System.Windows.Forms.PictureBox pbImage;
        private QUARORIO.Controls.QUARORIOGroupBox gbDescription;
        private System.Windows.Forms.Label tbDescription;
        private QUARORIO.CP.Details.CaliSet.PrintSettingsGroupBox gbCalibration;
        private QUARORIO.Controls.QUARORIOGroupBox gbVersion;
        private System.Windows.Forms.Label lbVersion;
        private QUARORIO.Controls.QUARORIOGroupBox gbColorManagement;
        private System.Windows.Forms.ListView lvColorManagement;
        private System.Windows.Forms.ColumnHeader columnColorManagement;
        private QUARORIO.Controls.QUARORIOGroupBox gbConnection;
        private System.Windows.Forms.Label lbConnection;
        private QUARORIO.Controls.QUARORIOGroupBox gbPrintingCondition;
        private System.Windows.Forms.Label lbPrintingConditions;
        private QUARORIO.Controls.QUARORIOGroupBox gbAdvancedSettings;
        private System.Windows.Forms.Label lbAdvancedSettings;
        private QUARORIO.Controls.QUARORIOGroupBox gbActivationStatus;
        private System.Windows.Forms.Label lblActivationStatus;
        private QUARORIO.Controls.QUARORIOGroupBox gbOwner;
        private System.Windows.Forms.Label lblOwner;
    }
}
