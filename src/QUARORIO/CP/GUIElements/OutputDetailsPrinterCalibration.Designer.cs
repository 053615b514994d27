namespace QUARORIO.CP.GUIElements
{
    partial class OutputDetailsPrinterCalibration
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
            this.lblJobLabel = new System.Windows.Forms.Label();
            this.pnlImage = new System.Windows.Forms.Panel();
            this.lblPrinterName = new System.Windows.Forms.Label();
            this.pnlLine = new System.Windows.Forms.Panel();
            this.pnlPictures = new System.Windows.Forms.Panel();
            this.tlpPictures = new System.Windows.Forms.TableLayoutPanel();
            this.pnlInnerPicture = new System.Windows.Forms.Panel();
            this.pbPrinterPicture = new System.Windows.Forms.PictureBox();
            this.pbStatusPicture = new System.Windows.Forms.PictureBox();
            this.gbCaliSetName = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblCaliSetName = new System.Windows.Forms.Label();
            this.gbAutomaticCalibrationScheduler = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblNextCalibration = new System.Windows.Forms.Label();
            this.gbPrinterCalibrationRules = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblMaxAge = new System.Windows.Forms.Label();
            this.lblMaxDeltaEColor = new System.Windows.Forms.Label();
            this.lblMaxDeltaLBlack = new System.Windows.Forms.Label();
            this.lblAvgDeltaEColor = new System.Windows.Forms.Label();
            this.lblAvgDeltaLBlack = new System.Windows.Forms.Label();
            this.gbMeasuringDevices = new QUARORIO.Controls.QUARORIOGroupBox();
            this.gbPrintModes = new QUARORIO.Controls.QUARORIOGroupBox();
            this.gbPrinterIccProfile = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblPrinterIccProfile = new System.Windows.Forms.Label();
            this.gbDescription = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.gbCalibrationSetVersion = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblCalisetVersion = new System.Windows.Forms.Label();
            this.gbCalibrationStatus = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblLastCalibration = new System.Windows.Forms.Label();
            this.lblUsedMsrDevice = new System.Windows.Forms.Label();
            this.lblNextCalibrationRequired = new System.Windows.Forms.Label();
            this.lblLastCaliMaxDeltaE = new System.Windows.Forms.Label();
            this.lblLastCaliAverageDeltaE = new System.Windows.Forms.Label();
            this.pnlPictures.SuspendLayout();
            this.tlpPictures.SuspendLayout();
            this.pnlInnerPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPrinterPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatusPicture)).BeginInit();
            this.gbCaliSetName.SuspendLayout();
            this.gbAutomaticCalibrationScheduler.SuspendLayout();
            this.gbPrinterCalibrationRules.SuspendLayout();
            this.gbPrinterIccProfile.SuspendLayout();
            this.gbDescription.SuspendLayout();
            this.gbCalibrationSetVersion.SuspendLayout();
            this.gbCalibrationStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblJobLabel
            // 
            this.lblJobLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblJobLabel.AutoEllipsis = true;
            this.lblJobLabel.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblJobLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblJobLabel.Location = new System.Drawing.Point(20, 52);
            this.lblJobLabel.Margin = new System.Windows.Forms.Padding(3);
            this.lblJobLabel.Name = "lblJobLabel";
            this.lblJobLabel.Size = new System.Drawing.Size(0, 17);
            this.lblJobLabel.TabIndex = 3;
            this.lblJobLabel.Text = "0 Jobs In Queue";
            // 
            // pnlImage
            // 
            this.pnlImage.Location = new System.Drawing.Point(0, 0);
            this.pnlImage.Name = "pnlImage";
            this.pnlImage.Size = new System.Drawing.Size(200, 100);
            this.pnlImage.TabIndex = 0;
            // 
            // lblPrinterName
            // 
            this.lblPrinterName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPrinterName.AutoEllipsis = true;
            this.lblPrinterName.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lblPrinterName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.lblPrinterName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPrinterName.Location = new System.Drawing.Point(10, 10);
            this.lblPrinterName.Name = "lblPrinterName";
            this.lblPrinterName.Size = new System.Drawing.Size(244, 20);
            this.lblPrinterName.TabIndex = 28;
            this.lblPrinterName.Text = "Printer Name";
            // 
            // pnlLine
            // 
            this.pnlLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.pnlLine.Location = new System.Drawing.Point(8, 39);
            this.pnlLine.Name = "pnlLine";
            this.pnlLine.Size = new System.Drawing.Size(245, 1);
            this.pnlLine.TabIndex = 36;
            // 
            // pnlPictures
            // 
            this.pnlPictures.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPictures.Controls.Add(this.tlpPictures);
            this.pnlPictures.Location = new System.Drawing.Point(8, 50);
            this.pnlPictures.Name = "pnlPictures";
            this.pnlPictures.Size = new System.Drawing.Size(245, 100);
            this.pnlPictures.TabIndex = 45;
            // 
            // tlpPictures
            // 
            this.tlpPictures.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpPictures.ColumnCount = 3;
            this.tlpPictures.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPictures.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 126F));
            this.tlpPictures.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpPictures.Controls.Add(this.pnlInnerPicture, 1, 0);
            this.tlpPictures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpPictures.Location = new System.Drawing.Point(0, 0);
            this.tlpPictures.Name = "tlpPictures";
            this.tlpPictures.RowCount = 1;
            this.tlpPictures.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tlpPictures.Size = new System.Drawing.Size(245, 100);
            this.tlpPictures.TabIndex = 0;
            // 
            // pnlInnerPicture
            // 
            this.pnlInnerPicture.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pnlInnerPicture.Controls.Add(this.pbPrinterPicture);
            this.pnlInnerPicture.Controls.Add(this.pbStatusPicture);
            this.pnlInnerPicture.Location = new System.Drawing.Point(59, 0);
            this.pnlInnerPicture.Margin = new System.Windows.Forms.Padding(0);
            this.pnlInnerPicture.Name = "pnlInnerPicture";
            this.pnlInnerPicture.Size = new System.Drawing.Size(126, 100);
            this.pnlInnerPicture.TabIndex = 5;
            // 
            // pbPrinterPicture
            // 
            this.pbPrinterPicture.BackgroundImage = global::QUARORIO.CP.Properties.Resources.default_image;
            this.pbPrinterPicture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pbPrinterPicture.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbPrinterPicture.Location = new System.Drawing.Point(0, 0);
            this.pbPrinterPicture.Margin = new System.Windows.Forms.Padding(0);
            this.pbPrinterPicture.Name = "pbPrinterPicture";
            this.pbPrinterPicture.Size = new System.Drawing.Size(92, 100);
            this.pbPrinterPicture.TabIndex = 39;
            this.pbPrinterPicture.TabStop = false;
            // 
            // pbStatusPicture
            // 
            this.pbStatusPicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbStatusPicture.Image = global::QUARORIO.CP.Properties.Resources.status_32x32_Printer_NotCalibrated;
            this.pbStatusPicture.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbStatusPicture.Location = new System.Drawing.Point(94, 65);
            this.pbStatusPicture.Margin = new System.Windows.Forms.Padding(0, 3, 3, 15);
            this.pbStatusPicture.Name = "pbStatusPicture";
            this.pbStatusPicture.Size = new System.Drawing.Size(32, 32);
            this.pbStatusPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbStatusPicture.TabIndex = 38;
            this.pbStatusPicture.TabStop = false;
            // 
            // gbCaliSetName
            // 
            this.gbCaliSetName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCaliSetName.Controls.Add(this.lblCaliSetName);
            this.gbCaliSetName.FullHeight = 51;
            this.gbCaliSetName.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbCaliSetName.Location = new System.Drawing.Point(8, 328);
            this.gbCaliSetName.Name = "gbCaliSetName";
            this.gbCaliSetName.Open = true;
            this.gbCaliSetName.Size = new System.Drawing.Size(245, 51);
            this.gbCaliSetName.TabIndex = 54;
            this.gbCaliSetName.Title = "Calibration Set Name";
            this.gbCaliSetName.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbCaliSetName.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblCaliSetName
            // 
            this.lblCaliSetName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCaliSetName.AutoEllipsis = true;
            this.lblCaliSetName.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblCaliSetName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCaliSetName.Location = new System.Drawing.Point(20, 29);
            this.lblCaliSetName.Margin = new System.Windows.Forms.Padding(3);
            this.lblCaliSetName.Name = "lblCaliSetName";
            this.lblCaliSetName.Size = new System.Drawing.Size(223, 22);
            this.lblCaliSetName.TabIndex = 2;
            this.lblCaliSetName.Text = "calibration set name";
            // 
            // gbAutomaticCalibrationScheduler
            // 
            this.gbAutomaticCalibrationScheduler.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAutomaticCalibrationScheduler.Controls.Add(this.lblNextCalibration);
            this.gbAutomaticCalibrationScheduler.FullHeight = 99;
            this.gbAutomaticCalibrationScheduler.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbAutomaticCalibrationScheduler.Location = new System.Drawing.Point(8, 755);
            this.gbAutomaticCalibrationScheduler.Name = "gbAutomaticCalibrationScheduler";
            this.gbAutomaticCalibrationScheduler.Open = true;
            this.gbAutomaticCalibrationScheduler.Size = new System.Drawing.Size(245, 99);
            this.gbAutomaticCalibrationScheduler.TabIndex = 53;
            this.gbAutomaticCalibrationScheduler.Title = "Automatic Calibation Scheduler";
            this.gbAutomaticCalibrationScheduler.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbAutomaticCalibrationScheduler.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblNextCalibration
            // 
            this.lblNextCalibration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNextCalibration.AutoEllipsis = true;
            this.lblNextCalibration.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblNextCalibration.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNextCalibration.Location = new System.Drawing.Point(20, 29);
            this.lblNextCalibration.Margin = new System.Windows.Forms.Padding(3);
            this.lblNextCalibration.Name = "lblNextCalibration";
            this.lblNextCalibration.Size = new System.Drawing.Size(223, 22);
            this.lblNextCalibration.TabIndex = 54;
            this.lblNextCalibration.Text = "Next Calibration:";
            // 
            // gbPrinterCalibrationRules
            // 
            this.gbPrinterCalibrationRules.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPrinterCalibrationRules.Controls.Add(this.lblMaxAge);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblMaxDeltaEColor);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblMaxDeltaLBlack);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblAvgDeltaEColor);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblAvgDeltaLBlack);
            this.gbPrinterCalibrationRules.FullHeight = 143;
            this.gbPrinterCalibrationRules.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbPrinterCalibrationRules.Location = new System.Drawing.Point(8, 606);
            this.gbPrinterCalibrationRules.Name = "gbPrinterCalibrationRules";
            this.gbPrinterCalibrationRules.Open = true;
            this.gbPrinterCalibrationRules.Size = new System.Drawing.Size(245, 143);
            this.gbPrinterCalibrationRules.TabIndex = 52;
            this.gbPrinterCalibrationRules.Title = "Printer Calibration Rules";
            this.gbPrinterCalibrationRules.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbPrinterCalibrationRules.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblMaxAge
            // 
            this.lblMaxAge.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMaxAge.AutoEllipsis = true;
            this.lblMaxAge.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblMaxAge.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxAge.Location = new System.Drawing.Point(20, 29);
            this.lblMaxAge.Margin = new System.Windows.Forms.Padding(3);
            this.lblMaxAge.Name = "lblMaxAge";
            this.lblMaxAge.Size = new System.Drawing.Size(223, 22);
            this.lblMaxAge.TabIndex = 2;
            this.lblMaxAge.Text = "Maximum Age:";
            // 
            // lblMaxDeltaEColor
            // 
            this.lblMaxDeltaEColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMaxDeltaEColor.AutoEllipsis = true;
            this.lblMaxDeltaEColor.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblMaxDeltaEColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxDeltaEColor.Location = new System.Drawing.Point(20, 52);
            this.lblMaxDeltaEColor.Margin = new System.Windows.Forms.Padding(3);
            this.lblMaxDeltaEColor.Name = "lblMaxDeltaEColor";
            this.lblMaxDeltaEColor.Size = new System.Drawing.Size(223, 22);
            this.lblMaxDeltaEColor.TabIndex = 3;
            this.lblMaxDeltaEColor.Text = "Maximum delta E (Color):";
            // 
            // lblMaxDeltaLBlack
            // 
            this.lblMaxDeltaLBlack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMaxDeltaLBlack.AutoEllipsis = true;
            this.lblMaxDeltaLBlack.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxDeltaLBlack.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblMaxDeltaLBlack.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxDeltaLBlack.Location = new System.Drawing.Point(21, 98);
            this.lblMaxDeltaLBlack.Margin = new System.Windows.Forms.Padding(3);
            this.lblMaxDeltaLBlack.Name = "lblMaxDeltaLBlack";
            this.lblMaxDeltaLBlack.Size = new System.Drawing.Size(223, 22);
            this.lblMaxDeltaLBlack.TabIndex = 4;
            this.lblMaxDeltaLBlack.Text = "Maximum delta L (Color):";
            // 
            // lblAvgDeltaEColor
            // 
            this.lblAvgDeltaEColor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAvgDeltaEColor.AutoEllipsis = true;
            this.lblAvgDeltaEColor.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblAvgDeltaEColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAvgDeltaEColor.Location = new System.Drawing.Point(20, 75);
            this.lblAvgDeltaEColor.Margin = new System.Windows.Forms.Padding(3);
            this.lblAvgDeltaEColor.Name = "lblAvgDeltaEColor";
            this.lblAvgDeltaEColor.Size = new System.Drawing.Size(223, 22);
            this.lblAvgDeltaEColor.TabIndex = 53;
            this.lblAvgDeltaEColor.Text = "Average delta E (Color):";
            // 
            // lblAvgDeltaLBlack
            // 
            this.lblAvgDeltaLBlack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAvgDeltaLBlack.AutoEllipsis = true;
            this.lblAvgDeltaLBlack.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblAvgDeltaLBlack.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAvgDeltaLBlack.Location = new System.Drawing.Point(20, 121);
            this.lblAvgDeltaLBlack.Margin = new System.Windows.Forms.Padding(3);
            this.lblAvgDeltaLBlack.Name = "lblAvgDeltaLBlack";
            this.lblAvgDeltaLBlack.Size = new System.Drawing.Size(223, 22);
            this.lblAvgDeltaLBlack.TabIndex = 53;
            this.lblAvgDeltaLBlack.Text = "Average delta L (Black):";
            // 
            // gbMeasuringDevices
            // 
            this.gbMeasuringDevices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbMeasuringDevices.FullHeight = 53;
            this.gbMeasuringDevices.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbMeasuringDevices.Location = new System.Drawing.Point(8, 571);
            this.gbMeasuringDevices.Name = "gbMeasuringDevices";
            this.gbMeasuringDevices.Open = true;
            this.gbMeasuringDevices.Size = new System.Drawing.Size(245, 21);
            this.gbMeasuringDevices.TabIndex = 51;
            this.gbMeasuringDevices.Title = "Measuring Devices";
            this.gbMeasuringDevices.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbMeasuringDevices.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // gbPrintModes
            // 
            this.gbPrintModes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPrintModes.FullHeight = 96;
            this.gbPrintModes.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbPrintModes.Location = new System.Drawing.Point(8, 536);
            this.gbPrintModes.Name = "gbPrintModes";
            this.gbPrintModes.Open = true;
            this.gbPrintModes.Size = new System.Drawing.Size(245, 41);
            this.gbPrintModes.TabIndex = 50;
            this.gbPrintModes.Title = "Print Modes";
            this.gbPrintModes.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbPrintModes.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // gbPrinterIccProfile
            // 
            this.gbPrinterIccProfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPrinterIccProfile.Controls.Add(this.lblPrinterIccProfile);
            this.gbPrinterIccProfile.FullHeight = 51;
            this.gbPrinterIccProfile.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbPrinterIccProfile.Location = new System.Drawing.Point(8, 484);
            this.gbPrinterIccProfile.Name = "gbPrinterIccProfile";
            this.gbPrinterIccProfile.Open = true;
            this.gbPrinterIccProfile.Size = new System.Drawing.Size(245, 51);
            this.gbPrinterIccProfile.TabIndex = 49;
            this.gbPrinterIccProfile.Title = "Printer ICC Profile";
            this.gbPrinterIccProfile.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbPrinterIccProfile.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblPrinterIccProfile
            // 
            this.lblPrinterIccProfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPrinterIccProfile.AutoEllipsis = true;
            this.lblPrinterIccProfile.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblPrinterIccProfile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPrinterIccProfile.Location = new System.Drawing.Point(20, 29);
            this.lblPrinterIccProfile.Margin = new System.Windows.Forms.Padding(3);
            this.lblPrinterIccProfile.Name = "lblPrinterIccProfile";
            this.lblPrinterIccProfile.Size = new System.Drawing.Size(223, 22);
            this.lblPrinterIccProfile.TabIndex = 2;
            this.lblPrinterIccProfile.Text = "printer icc profile";
            // 
            // gbDescription
            // 
            this.gbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbDescription.Controls.Add(this.lblDescription);
            this.gbDescription.FullHeight = 51;
            this.gbDescription.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbDescription.Location = new System.Drawing.Point(8, 432);
            this.gbDescription.Name = "gbDescription";
            this.gbDescription.Open = true;
            this.gbDescription.Size = new System.Drawing.Size(245, 51);
            this.gbDescription.TabIndex = 48;
            this.gbDescription.Title = "Description";
            this.gbDescription.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbDescription.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.AutoEllipsis = true;
            this.lblDescription.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDescription.Location = new System.Drawing.Point(20, 29);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(3);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(223, 22);
            this.lblDescription.TabIndex = 2;
            this.lblDescription.Text = "description";
            // 
            // gbCalibrationSetVersion
            // 
            this.gbCalibrationSetVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCalibrationSetVersion.Controls.Add(this.lblCalisetVersion);
            this.gbCalibrationSetVersion.FullHeight = 45;
            this.gbCalibrationSetVersion.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbCalibrationSetVersion.Location = new System.Drawing.Point(8, 380);
            this.gbCalibrationSetVersion.Name = "gbCalibrationSetVersion";
            this.gbCalibrationSetVersion.Open = true;
            this.gbCalibrationSetVersion.Size = new System.Drawing.Size(245, 45);
            this.gbCalibrationSetVersion.TabIndex = 47;
            this.gbCalibrationSetVersion.Title = "Calibration Set Version";
            this.gbCalibrationSetVersion.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbCalibrationSetVersion.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblCalisetVersion
            // 
            this.lblCalisetVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCalisetVersion.AutoEllipsis = true;
            this.lblCalisetVersion.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblCalisetVersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCalisetVersion.Location = new System.Drawing.Point(20, 29);
            this.lblCalisetVersion.Margin = new System.Windows.Forms.Padding(3);
            this.lblCalisetVersion.Name = "lblCalisetVersion";
            this.lblCalisetVersion.Size = new System.Drawing.Size(223, 22);
            this.lblCalisetVersion.TabIndex = 2;
            this.lblCalisetVersion.Text = "v1";
            // 
            // gbCalibrationStatus
            // 
            this.gbCalibrationStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCalibrationStatus.Controls.Add(this.lblStatus);
            this.gbCalibrationStatus.Controls.Add(this.lblLastCalibration);
            this.gbCalibrationStatus.Controls.Add(this.lblUsedMsrDevice);
            this.gbCalibrationStatus.Controls.Add(this.lblNextCalibrationRequired);
            this.gbCalibrationStatus.Controls.Add(this.lblLastCaliMaxDeltaE);
            this.gbCalibrationStatus.Controls.Add(this.lblLastCaliAverageDeltaE);
            this.gbCalibrationStatus.FullHeight = 117;
            this.gbCalibrationStatus.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbCalibrationStatus.Location = new System.Drawing.Point(8, 160);
            this.gbCalibrationStatus.Name = "gbCalibrationStatus";
            this.gbCalibrationStatus.Open = true;
            this.gbCalibrationStatus.Size = new System.Drawing.Size(245, 161);
            this.gbCalibrationStatus.TabIndex = 46;
            this.gbCalibrationStatus.Title = "Calibration Status";
            this.gbCalibrationStatus.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbCalibrationStatus.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblStatus.Location = new System.Drawing.Point(20, 29);
            this.lblStatus.Margin = new System.Windows.Forms.Padding(3);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(223, 22);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "Status:";
            // 
            // lblLastCalibration
            // 
            this.lblLastCalibration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLastCalibration.AutoEllipsis = true;
            this.lblLastCalibration.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLastCalibration.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLastCalibration.Location = new System.Drawing.Point(20, 52);
            this.lblLastCalibration.Margin = new System.Windows.Forms.Padding(3);
            this.lblLastCalibration.Name = "lblLastCalibration";
            this.lblLastCalibration.Size = new System.Drawing.Size(223, 22);
            this.lblLastCalibration.TabIndex = 3;
            this.lblLastCalibration.Text = "Last Calibration:";
            // 
            // lblUsedMsrDevice
            // 
            this.lblUsedMsrDevice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUsedMsrDevice.AutoEllipsis = true;
            this.lblUsedMsrDevice.BackColor = System.Drawing.Color.Transparent;
            this.lblUsedMsrDevice.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblUsedMsrDevice.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblUsedMsrDevice.Location = new System.Drawing.Point(20, 75);
            this.lblUsedMsrDevice.Margin = new System.Windows.Forms.Padding(3);
            this.lblUsedMsrDevice.Name = "lblUsedMsrDevice";
            this.lblUsedMsrDevice.Size = new System.Drawing.Size(223, 22);
            this.lblUsedMsrDevice.TabIndex = 4;
            this.lblUsedMsrDevice.Text = "Used Measuring Device:";
            // 
            // lblNextCalibrationRequired
            // 
            this.lblNextCalibrationRequired.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNextCalibrationRequired.AutoEllipsis = true;
            this.lblNextCalibrationRequired.BackColor = System.Drawing.Color.Transparent;
            this.lblNextCalibrationRequired.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblNextCalibrationRequired.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNextCalibrationRequired.Location = new System.Drawing.Point(20, 98);
            this.lblNextCalibrationRequired.Margin = new System.Windows.Forms.Padding(3);
            this.lblNextCalibrationRequired.Name = "lblNextCalibrationRequired";
            this.lblNextCalibrationRequired.Size = new System.Drawing.Size(223, 22);
            this.lblNextCalibrationRequired.TabIndex = 54;
            this.lblNextCalibrationRequired.Text = "Next Calibration Required:";
            // 
            // lblLastCaliMaxDeltaE
            // 
            this.lblLastCaliMaxDeltaE.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLastCaliMaxDeltaE.AutoEllipsis = true;
            this.lblLastCaliMaxDeltaE.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLastCaliMaxDeltaE.Location = new System.Drawing.Point(20, 144);
            this.lblLastCaliMaxDeltaE.Margin = new System.Windows.Forms.Padding(3);
            this.lblLastCaliMaxDeltaE.Name = "lblLastCaliMaxDeltaE";
            this.lblLastCaliMaxDeltaE.Size = new System.Drawing.Size(223, 22);
            this.lblLastCaliMaxDeltaE.TabIndex = 55;
            this.lblLastCaliMaxDeltaE.Text = "Last Calibration Max ΔE:";
            // 
            // lblLastCaliAverageDeltaE
            // 
            this.lblLastCaliAverageDeltaE.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLastCaliAverageDeltaE.AutoEllipsis = true;
            this.lblLastCaliAverageDeltaE.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLastCaliAverageDeltaE.Location = new System.Drawing.Point(20, 121);
            this.lblLastCaliAverageDeltaE.Margin = new System.Windows.Forms.Padding(3);
            this.lblLastCaliAverageDeltaE.Name = "lblLastCaliAverageDeltaE";
            this.lblLastCaliAverageDeltaE.Size = new System.Drawing.Size(223, 22);
            this.lblLastCaliAverageDeltaE.TabIndex = 56;
            this.lblLastCaliAverageDeltaE.Text = "Last Calibration Average ΔE:";
            // 
            // OutputDetailsPrinterCalibration
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(0, 12);
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbCaliSetName);
            this.Controls.Add(this.gbAutomaticCalibrationScheduler);
            this.Controls.Add(this.gbPrinterCalibrationRules);
            this.Controls.Add(this.gbMeasuringDevices);
            this.Controls.Add(this.gbPrintModes);
            this.Controls.Add(this.gbPrinterIccProfile);
            this.Controls.Add(this.gbDescription);
            this.Controls.Add(this.gbCalibrationSetVersion);
            this.Controls.Add(this.gbCalibrationStatus);
            this.Controls.Add(this.pnlPictures);
            this.Controls.Add(this.pnlLine);
            this.Controls.Add(this.lblPrinterName);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "OutputDetailsPrinterCalibration";
            this.Size = new System.Drawing.Size(262, 926);
            this.pnlPictures.ResumeLayout(false);
            this.tlpPictures.ResumeLayout(false);
            this.pnlInnerPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbPrinterPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStatusPicture)).EndInit();
            this.gbCaliSetName.ResumeLayout(false);
            this.gbAutomaticCalibrationScheduler.ResumeLayout(false);
            this.gbPrinterCalibrationRules.ResumeLayout(false);
            this.gbPrinterIccProfile.ResumeLayout(false);
            this.gbDescription.ResumeLayout(false);
            this.gbCalibrationSetVersion.ResumeLayout(false);
            this.gbCalibrationStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblJobLabel;
        private System.Windows.Forms.Panel pnlImage;
        private System.Windows.Forms.Label lblPrinterName;
        private System.Windows.Forms.Panel pnlLine;
        private System.Windows.Forms.Panel pnlPictures;
        private System.Windows.Forms.TableLayoutPanel tlpPictures;
        private System.Windows.Forms.Panel pnlInnerPicture;
        private System.Windows.Forms.PictureBox pbPrinterPicture;
        protected System.Windows.Forms.PictureBox pbStatusPicture;
        private QUARORIO.Controls.QUARORIOGroupBox gbCalibrationStatus;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblLastCalibration;
        private System.Windows.Forms.Label lblUsedMsrDevice;
        private QUARORIO.Controls.QUARORIOGroupBox gbCalibrationSetVersion;
        private System.Windows.Forms.Label lblCalisetVersion;
        private QUARORIO.Controls.QUARORIOGroupBox gbDescription;
        private System.Windows.Forms.Label lblDescription;
        private QUARORIO.Controls.QUARORIOGroupBox gbPrinterIccProfile;
        private System.Windows.Forms.Label lblPrinterIccProfile;
        private QUARORIO.Controls.QUARORIOGroupBox gbPrintModes;
        private QUARORIO.Controls.QUARORIOGroupBox gbMeasuringDevices;
        private QUARORIO.Controls.QUARORIOGroupBox gbPrinterCalibrationRules;
        private System.Windows.Forms.Label lblMaxAge;
        private System.Windows.Forms.Label lblMaxDeltaEColor;
        private System.Windows.Forms.Label lblMaxDeltaLBlack;
        private System.Windows.Forms.Label lblAvgDeltaEColor;
        private System.Windows.Forms.Label lblAvgDeltaLBlack;
        private QUARORIO.Controls.QUARORIOGroupBox gbAutomaticCalibrationScheduler;
        private System.Windows.Forms.Label lblNextCalibration;
        private System.Windows.Forms.Label lblNextCalibrationRequired;
        private QUARORIO.Controls.QUARORIOGroupBox gbCaliSetName;
        private System.Windows.Forms.Label lblCaliSetName;
        private System.Windows.Forms.Label lblLastCaliMaxDeltaE;
        private System.Windows.Forms.Label lblLastCaliAverageDeltaE;
    }
}
