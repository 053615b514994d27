namespace QUARORIO.CP.Details
{
    public partial class CalibrationSetFastAreaGeneral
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationSetFastAreaGeneral));
            this.lblName = new System.Windows.Forms.Label();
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
            this.gbPrintSettings = new QUARORIO.CP.Details.CaliSet.PrintSettingsGroupBox();
            this.gbDescription.SuspendLayout();
            this.gbVersion.SuspendLayout();
            this.gbPrinterIccProfil.SuspendLayout();
            this.gbPrinterCalibrationRules.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.AutoEllipsis = true;
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.lblName.Name = "lblName";
            // 
            // gbDescription
            // 
            resources.ApplyResources(this.gbDescription, "gbDescription");
            this.gbDescription.Controls.Add(this.lblDescription);
            this.gbDescription.FullHeight = 100;
            this.gbDescription.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbDescription.Name = "gbDescription";
            this.gbDescription.Open = true;
            this.gbDescription.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbDescription.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.AutoEllipsis = true;
            this.lblDescription.Name = "lblDescription";
            // 
            // gbVersion
            // 
            resources.ApplyResources(this.gbVersion, "gbVersion");
            this.gbVersion.Controls.Add(this.lblVersion);
            this.gbVersion.FullHeight = 60;
            this.gbVersion.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbVersion.Name = "gbVersion";
            this.gbVersion.Open = true;
            this.gbVersion.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbVersion.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.AutoEllipsis = true;
            this.lblVersion.Name = "lblVersion";
            // 
            // gbPrinterIccProfil
            // 
            resources.ApplyResources(this.gbPrinterIccProfil, "gbPrinterIccProfil");
            this.gbPrinterIccProfil.Controls.Add(this.lblPrinterIccProfile);
            this.gbPrinterIccProfil.FullHeight = 60;
            this.gbPrinterIccProfil.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbPrinterIccProfil.Name = "gbPrinterIccProfil";
            this.gbPrinterIccProfil.Open = true;
            this.gbPrinterIccProfil.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbPrinterIccProfil.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblPrinterIccProfile
            // 
            resources.ApplyResources(this.lblPrinterIccProfile, "lblPrinterIccProfile");
            this.lblPrinterIccProfile.AutoEllipsis = true;
            this.lblPrinterIccProfile.Name = "lblPrinterIccProfile";
            // 
            // gbMeasurentDevices
            // 
            resources.ApplyResources(this.gbMeasurentDevices, "gbMeasurentDevices");
            this.gbMeasurentDevices.FullHeight = 60;
            this.gbMeasurentDevices.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbMeasurentDevices.Name = "gbMeasurentDevices";
            this.gbMeasurentDevices.Open = true;
            this.gbMeasurentDevices.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbMeasurentDevices.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // gbPrinterCalibrationRules
            // 
            resources.ApplyResources(this.gbPrinterCalibrationRules, "gbPrinterCalibrationRules");
            this.gbPrinterCalibrationRules.Controls.Add(this.lblMaxAge);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblMaxDeltaEColor);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblAvgDeltaEColor);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblMaxDeltaLBlack);
            this.gbPrinterCalibrationRules.Controls.Add(this.lblAvgDeltaLBlack);
            this.gbPrinterCalibrationRules.FullHeight = 134;
            this.gbPrinterCalibrationRules.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbPrinterCalibrationRules.Name = "gbPrinterCalibrationRules";
            this.gbPrinterCalibrationRules.Open = true;
            this.gbPrinterCalibrationRules.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbPrinterCalibrationRules.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // lblMaxAge
            // 
            resources.ApplyResources(this.lblMaxAge, "lblMaxAge");
            this.lblMaxAge.AutoEllipsis = true;
            this.lblMaxAge.Name = "lblMaxAge";
            // 
            // lblMaxDeltaEColor
            // 
            resources.ApplyResources(this.lblMaxDeltaEColor, "lblMaxDeltaEColor");
            this.lblMaxDeltaEColor.AutoEllipsis = true;
            this.lblMaxDeltaEColor.Name = "lblMaxDeltaEColor";
            // 
            // lblAvgDeltaEColor
            // 
            resources.ApplyResources(this.lblAvgDeltaEColor, "lblAvgDeltaEColor");
            this.lblAvgDeltaEColor.AutoEllipsis = true;
            this.lblAvgDeltaEColor.Name = "lblAvgDeltaEColor";
            // 
            // lblMaxDeltaLBlack
            // 
            resources.ApplyResources(this.lblMaxDeltaLBlack, "lblMaxDeltaLBlack");
            this.lblMaxDeltaLBlack.AutoEllipsis = true;
            this.lblMaxDeltaLBlack.BackColor = System.Drawing.Color.Transparent;
            this.lblMaxDeltaLBlack.Name = "lblMaxDeltaLBlack";
            // 
            // lblAvgDeltaLBlack
            // 
            resources.ApplyResources(this.lblAvgDeltaLBlack, "lblAvgDeltaLBlack");
            this.lblAvgDeltaLBlack.AutoEllipsis = true;
            this.lblAvgDeltaLBlack.Name = "lblAvgDeltaLBlack";
            // 
            // gbPrintSettings
            // 
            resources.ApplyResources(this.gbPrintSettings, "gbPrintSettings");
            this.gbPrintSettings.FullHeight = 91;
            this.gbPrintSettings.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.gbPrintSettings.Name = "gbPrintSettings";
            this.gbPrintSettings.Open = true;
            this.gbPrintSettings.TitleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this.gbPrintSettings.ShowHideChanged += new System.EventHandler<System.EventArgs>(this.OnCollapseExpand);
            // 
            // CalibrationSetFastAreaGeneral
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.gbPrintSettings);
            this.Controls.Add(this.gbPrinterCalibrationRules);
            this.Controls.Add(this.gbMeasurentDevices);
            this.Controls.Add(this.gbPrinterIccProfil);
            this.Controls.Add(this.gbVersion);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.gbDescription);
            this.Name = "CalibrationSetFastAreaGeneral";
            this.gbDescription.ResumeLayout(false);
            this.gbVersion.ResumeLayout(false);
            this.gbPrinterIccProfil.ResumeLayout(false);
            this.gbPrinterCalibrationRules.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private QUARORIO.Controls.QUARORIOGroupBox gbDescription;
        private QUARORIO.Controls.QUARORIOGroupBox gbVersion;
        private QUARORIO.Controls.QUARORIOGroupBox gbPrinterIccProfil;
        private QUARORIO.Controls.QUARORIOGroupBox gbMeasurentDevices;
        private QUARORIO.Controls.QUARORIOGroupBox gbPrinterCalibrationRules;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblPrinterIccProfile;
        private System.Windows.Forms.Label lblName;
        private QUARORIO.CP.Details.CaliSet.PrintSettingsGroupBox gbPrintSettings;
        private System.Windows.Forms.Label lblMaxAge;
        private System.Windows.Forms.Label lblMaxDeltaEColor;
        private System.Windows.Forms.Label lblMaxDeltaLBlack;
        private System.Windows.Forms.Label lblAvgDeltaEColor;
        private System.Windows.Forms.Label lblAvgDeltaLBlack;
        #endregion

    }
}
