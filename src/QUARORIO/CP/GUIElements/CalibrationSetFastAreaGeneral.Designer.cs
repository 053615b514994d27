namespace QUARORIO.CP.GUIElements
{
    partial class CalibrationSetFastAreaGeneral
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
            this.lblName = new System.Windows.Forms.Label();
            this.gbPrintSettings = new QUARORIO.Controls.QUARORIOGroupBox();
            this.gbDescription = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.gbVersion = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.gbPrinterIccProfil = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblPrinterIccProfile = new System.Windows.Forms.Label();
            this.gbMeasurentDevices = new QUARORIO.Controls.QUARORIOGroupBox();
            this.gbPrinterCalibrationRules = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblMaxAge = new System.Windows.Forms.Label();
            this.lblMaxDeltaEColor = new System.Windows.Forms.Label();
            this.lblAvgDeltaEColor = new System.Windows.Forms.Label();
            this.lblMaxDeltaLBlack = new System.Windows.Forms.Label();
            this.lblAvgDeltaLBlack = new System.Windows.Forms.Label();
            this.gbActivationStatus = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblActivationStatus = new System.Windows.Forms.Label();
            this.gbOwner = new QUARORIO.Controls.QUARORIOGroupBox();
            this.lblOwner = new System.Windows.Forms.Label();
            this.gbDescription.SuspendLayout();
            this.gbVersion.SuspendLayout();
            this.gbPrinterIccProfil.SuspendLayout();
            this.gbPrinterCalibrationRules.SuspendLayout();
            this.gbActivationStatus.SuspendLayout();
            this.gbOwner.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lblName.AutoEllipsis = true;
            this.lblName.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.lblName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblName.Location = new System.Drawing.Point(10, 10);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(245, 30);
            this.lblName.TabIndex = 16;
            this.lblName.Text = "Calibration Set Name";
            // 
            // gbPrintSettings
            // 
            this.gbPrintSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gbPrintSettings.FullHeight = 91;
            this.gbPrintSettings.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbPrintSettings.Location = new System.Drawing.Point(8, 219);
            this.gbPrintSettings.Name = "gbPrintSettings";
            this.gbPrintSettings.Open = true;
            this.gbPrintSettings.Size = new System.Drawing.Size(245, 91);
            this.gbPrintSettings.TabIndex = 17;
            this.gbPrintSettings.Title = "Print Settings";
            this.gbPrintSettings.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbPrintSettings.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // gbDescription
            // 
            this.gbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gbDescription.Controls.Add(this.lblDescription);
            this.gbDescription.FullHeight = 60;
            this.gbDescription.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbDescription.Location = new System.Drawing.Point(8, 103);
            this.gbDescription.Name = "gbDescription";
            this.gbDescription.Open = true;
            this.gbDescription.Size = new System.Drawing.Size(245, 60);
            this.gbDescription.TabIndex = 0;
            this.gbDescription.Title = "Description";
            this.gbDescription.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbDescription.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblDescription
            // 
            this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescription.AutoEllipsis = true;
            this.lblDescription.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDescription.Location = new System.Drawing.Point(20, 28);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(3);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(210, 17);
            this.lblDescription.TabIndex = 8;
            this.lblDescription.Text = "Description";
            // 
            // gbVersion
            // 
            this.gbVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gbVersion.Controls.Add(this.lblVersion);
            this.gbVersion.FullHeight = 60;
            this.gbVersion.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbVersion.Location = new System.Drawing.Point(8, 47);
            this.gbVersion.Name = "gbVersion";
            this.gbVersion.Open = true;
            this.gbVersion.Size = new System.Drawing.Size(245, 60);
            this.gbVersion.TabIndex = 1;
            this.gbVersion.Title = "Version";
            this.gbVersion.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbVersion.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lblVersion.AutoEllipsis = true;
            this.lblVersion.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblVersion.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblVersion.Location = new System.Drawing.Point(20, 28);
            this.lblVersion.Margin = new System.Windows.Forms.Padding(3);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(210, 17);
            this.lblVersion.TabIndex = 9;
            this.lblVersion.Text = "Version";
            // 
            // gbPrinterIccProfil
            // 
            this.gbPrinterIccProfil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gbPrinterIccProfil.Controls.Add(this.lblPrinterIccProfile);
            this.gbPrinterIccProfil.FullHeight = 60;
            this.gbPrinterIccProfil.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbPrinterIccProfil.Location = new System.Drawing.Point(8, 165);
            this.gbPrinterIccProfil.Name = "gbPrinterIccProfil";
            this.gbPrinterIccProfil.Open = true;
            this.gbPrinterIccProfil.Size = new System.Drawing.Size(245, 60);
            this.gbPrinterIccProfil.TabIndex = 4;
            this.gbPrinterIccProfil.Title = "Printer ICC Profile";
            this.gbPrinterIccProfil.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbPrinterIccProfil.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblPrinterIccProfile
            // 
            this.lblPrinterIccProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPrinterIccProfile.AutoEllipsis = true;
            this.lblPrinterIccProfile.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblPrinterIccProfile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPrinterIccProfile.Location = new System.Drawing.Point(20, 28);
            this.lblPrinterIccProfile.Margin = new System.Windows.Forms.Padding(3);
            this.lblPrinterIccProfile.Name = "lblPrinterIccProfile";
            this.lblPrinterIccProfile.Size = new System.Drawing.Size(210, 13);
            this.lblPrinterIccProfile.TabIndex = 12;
            this.lblPrinterIccProfile.Text = "Printer ICC Profile";
            // 
            // gbMeasurentDevices
            // 
            this.gbMeasurentDevices.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gbMeasurentDevices.FullHeight = 60;
            this.gbMeasurentDevices.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbMeasurentDevices.Location = new System.Drawing.Point(8, 279);
            this.gbMeasurentDevices.Name = "gbMeasurentDevices";
            this.gbMeasurentDevices.Open = true;
            this.gbMeasurentDevices.Size = new System.Drawing.Size(245, 60);
            this.gbMeasurentDevices.TabIndex = 6;
            this.gbMeasurentDevices.Title = "Measurement Devices";
            this.gbMeasurentDevices.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbMeasurentDevices.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // gbPrinterCalibrationRules
            // 
            this.gbPrinterCalibrationRules.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gbPrinterCalibrationRules.Controls.Add(this.lblMaxAge);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblMaxDeltaEColor);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblAvgDeltaEColor);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblMaxDeltaLBlack);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblAvgDeltaLBlack);
            this.gbPrinterCalibrationRules.FullHeight = 134;
            this.gbPrinterCalibrationRules.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbPrinterCalibrationRules.Location = new System.Drawing.Point(8, 340);
            this.gbPrinterCalibrationRules.Name = "gbPrinterCalibrationRules";
            this.gbPrinterCalibrationRules.Open = true;
            this.gbPrinterCalibrationRules.Size = new System.Drawing.Size(245, 134);
            this.gbPrinterCalibrationRules.TabIndex = 7;
            this.gbPrinterCalibrationRules.Title = "Printer Calibration Rules";
            this.gbPrinterCalibrationRules.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbPrinterCalibrationRules.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblMaxAge
            // 
            this.lblMaxAge.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lblMaxAge.AutoEllipsis = true;
            this.lblMaxAge.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblMaxAge.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxAge.Location = new System.Drawing.Point(20, 29);
            this.lblMaxAge.Margin = new System.Windows.Forms.Padding(3);
            this.lblMaxAge.Name = "lblMaxAge";
            this.lblMaxAge.Size = new System.Drawing.Size(191, 17);
            this.lblMaxAge.TabIndex = 54;
            this.lblMaxAge.Text = "Maximum Age:";
            // 
            // lblMaxDeltaEColor
            // 
            this.lblMaxDeltaEColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lblMaxDeltaEColor.AutoEllipsis = true;
            this.lblMaxDeltaEColor.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblMaxDeltaEColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxDeltaEColor.Location = new System.Drawing.Point(20, 52);
            this.lblMaxDeltaEColor.Margin = new System.Windows.Forms.Padding(3);
            this.lblMaxDeltaEColor.Name = "lblMaxDeltaEColor";
            this.lblMaxDeltaEColor.Size = new System.Drawing.Size(191, 17);
            this.lblMaxDeltaEColor.TabIndex = 55;
            this.lblMaxDeltaEColor.Text = "Maximum delta E (Color):";
            // 
            // lblAvgDeltaEColor
            // 
            this.lblAvgDeltaEColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lblAvgDeltaEColor.AutoEllipsis = true;
            this.lblAvgDeltaEColor.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblAvgDeltaEColor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAvgDeltaEColor.Location = new System.Drawing.Point(20, 75);
            this.lblAvgDeltaEColor.Margin = new System.Windows.Forms.Padding(3);
            this.lblAvgDeltaEColor.Name = "lblAvgDeltaEColor";
            this.lblAvgDeltaEColor.Size = new System.Drawing.Size(191, 17);
            this.lblAvgDeltaEColor.TabIndex = 58;
            this.lblAvgDeltaEColor.Text = "Average delta E (Color):";
            // 
            // lblMaxDeltaLBlack
            // 
            this.lblMaxDeltaLBlack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lblMaxDeltaLBlack.AutoEllipsis = true;
            this.lblMaxDeltaLBlack.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxDeltaLBlack.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblMaxDeltaLBlack.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMaxDeltaLBlack.Location = new System.Drawing.Point(20, 98);
            this.lblMaxDeltaLBlack.Margin = new System.Windows.Forms.Padding(3);
            this.lblMaxDeltaLBlack.Name = "lblMaxDeltaLBlack";
            this.lblMaxDeltaLBlack.Size = new System.Drawing.Size(191, 17);
            this.lblMaxDeltaLBlack.TabIndex = 56;
            this.lblMaxDeltaLBlack.Text = "Maximum delta L (Color):";
            // 
            // lblAvgDeltaLBlack
            // 
            this.lblAvgDeltaLBlack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.lblAvgDeltaLBlack.AutoEllipsis = true;
            this.lblAvgDeltaLBlack.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblAvgDeltaLBlack.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAvgDeltaLBlack.Location = new System.Drawing.Point(20, 121);
            this.lblAvgDeltaLBlack.Margin = new System.Windows.Forms.Padding(3);
            this.lblAvgDeltaLBlack.Name = "lblAvgDeltaLBlack";
            this.lblAvgDeltaLBlack.Size = new System.Drawing.Size(191, 17);
            this.lblAvgDeltaLBlack.TabIndex = 57;
            this.lblAvgDeltaLBlack.Text = "Average delta L (Black):";
            // 
            // gbActivationStatus
            // 
            this.gbActivationStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gbActivationStatus.Controls.Add(this.lblActivationStatus);
            this.gbActivationStatus.FullHeight = 60;
            this.gbActivationStatus.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbActivationStatus.Location = new System.Drawing.Point(8, 513);
            this.gbActivationStatus.Name = "gbActivationStatus";
            this.gbActivationStatus.Open = true;
            this.gbActivationStatus.Size = new System.Drawing.Size(245, 60);
            this.gbActivationStatus.TabIndex = 57;
            this.gbActivationStatus.Title = "Status";
            this.gbActivationStatus.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            // 
            // lblActivationStatus
            // 
            this.lblActivationStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblActivationStatus.AutoEllipsis = true;
            this.lblActivationStatus.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblActivationStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblActivationStatus.Location = new System.Drawing.Point(20, 28);
            this.lblActivationStatus.Margin = new System.Windows.Forms.Padding(3);
            this.lblActivationStatus.Name = "lblActivationStatus";
            this.lblActivationStatus.Size = new System.Drawing.Size(210, 17);
            this.lblActivationStatus.TabIndex = 8;
            this.lblActivationStatus.Text = "Activated";
            // 
            // gbOwner
            // 
            this.gbOwner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gbOwner.Controls.Add(this.lblOwner);
            this.gbOwner.FullHeight = 60;
            this.gbOwner.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbOwner.Location = new System.Drawing.Point(8, 579);
            this.gbOwner.Name = "gbOwner";
            this.gbOwner.Open = true;
            this.gbOwner.Size = new System.Drawing.Size(245, 60);
            this.gbOwner.TabIndex = 58;
            this.gbOwner.Title = "Owner";
            this.gbOwner.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            // 
            // lblOwner
            // 
            this.lblOwner.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOwner.AutoEllipsis = true;
            this.lblOwner.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblOwner.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblOwner.Location = new System.Drawing.Point(20, 28);
            this.lblOwner.Margin = new System.Windows.Forms.Padding(3);
            this.lblOwner.Name = "lblOwner";
            this.lblOwner.Size = new System.Drawing.Size(210, 17);
            this.lblOwner.TabIndex = 8;
            this.lblOwner.Text = "Custom";
            // 
            // CalibrationSetFastAreaGeneral
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoScrollMargin = new System.Drawing.Size(0, 12);
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbOwner);
            this.Controls.Add(this.gbPrintSettings);
            this.Controls.Add(this.gbPrinterCalibrationRules);
            this.Controls.Add(this.gbMeasurentDevices);
            this.Controls.Add(this.gbPrinterIccProfil);
            this.Controls.Add(this.gbVersion);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.gbDescription);
            this.Controls.Add(this.gbActivationStatus);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "CalibrationSetFastAreaGeneral";
            this.Size = new System.Drawing.Size(262, 671);
            this.gbDescription.ResumeLayout(false);
            this.gbVersion.ResumeLayout(false);
            this.gbPrinterIccProfil.ResumeLayout(false);
            this.gbPrinterCalibrationRules.ResumeLayout(false);
            this.gbActivationStatus.ResumeLayout(false);
            this.gbOwner.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label lblName;
        private QUARORIO.Controls.QUARORIOGroupBox gbDescription;
        private QUARORIO.Controls.QUARORIOGroupBox gbVersion;
        private QUARORIO.Controls.QUARORIOGroupBox gbPrinterIccProfil;
        private QUARORIO.Controls.QUARORIOGroupBox gbMeasurentDevices;
        private QUARORIO.Controls.QUARORIOGroupBox gbPrinterCalibrationRules;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblPrinterIccProfile;
        private QUARORIO.Controls.QUARORIOGroupBox gbPrintSettings;
        private System.Windows.Forms.Label lblMaxAge;
        private System.Windows.Forms.Label lblMaxDeltaEColor;
        private System.Windows.Forms.Label lblMaxDeltaLBlack;
        private System.Windows.Forms.Label lblAvgDeltaEColor;
        private System.Windows.Forms.Label lblAvgDeltaLBlack;
        private QUARORIO.Controls.QUARORIOGroupBox gbActivationStatus;
        private System.Windows.Forms.Label lblActivationStatus;
        private QUARORIO.Controls.QUARORIOGroupBox gbOwner;
        private System.Windows.Forms.Label lblOwner;
    }
}
