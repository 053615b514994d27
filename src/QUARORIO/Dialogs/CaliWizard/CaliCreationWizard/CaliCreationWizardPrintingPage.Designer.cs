namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard
{
    partial class CaliCreationWizardPrintingPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaliCreationWizardPrintingPage));
            this._simulatePrintingCB = new System.Windows.Forms.CheckBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnStartPrinting = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picBoxCalibrationChart = new System.Windows.Forms.PictureBox();
            this.picInfo = new System.Windows.Forms.PictureBox();
            this.progressBarPrinting = new QUARORIO.Controls.QuarorioProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxCalibrationChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // _simulatePrintingCB
            // 
            resources.ApplyResources(this._simulatePrintingCB, "_simulatePrintingCB");
            this._simulatePrintingCB.Name = "_simulatePrintingCB";
            this._simulatePrintingCB.UseVisualStyleBackColor = true;
            // 
            // lblInfo
            // 
            resources.ApplyResources(this.lblInfo, "lblInfo");
            this.lblInfo.ForeColor = System.Drawing.Color.Black;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.UseCompatibleTextRendering = true;
            // 
            // btnStartPrinting
            // 
            resources.ApplyResources(this.btnStartPrinting, "btnStartPrinting");
            this.btnStartPrinting.ForeColor = System.Drawing.Color.Black;
            this.btnStartPrinting.Image = ((System.Drawing.Image)(QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Forward_Enabled));
            this.btnStartPrinting.Name = "btnStartPrinting";
            this.btnStartPrinting.Text = QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_btnStartPrinting_Text;
            this.btnStartPrinting.UseVisualStyleBackColor = true;
            this.btnStartPrinting.Click += new System.EventHandler(this.btnStartPrinting_Click);
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Name = "lblStatus";
            // 
            // picBoxCalibrationChart
            // 
            resources.ApplyResources(this.picBoxCalibrationChart, "picBoxCalibrationChart");
            this.picBoxCalibrationChart.BackColor = System.Drawing.Color.Gainsboro;
            this.picBoxCalibrationChart.Name = "picBoxCalibrationChart";
            this.picBoxCalibrationChart.TabStop = false;
            // 
            // picInfo
            // 
            this.picInfo.Image = ((System.Drawing.Image)(QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.Information_Enabled));
            resources.ApplyResources(this.picInfo, "picInfo");
            this.picInfo.Name = "picInfo";
            this.picInfo.TabStop = false;
            // 
            // progressBarPrinting
            // 
            resources.ApplyResources(this.progressBarPrinting, "progressBarPrinting");
            this.progressBarPrinting.BackColor = System.Drawing.Color.White;
            this.progressBarPrinting.BlocksColor = System.Drawing.Color.FromArgb(50, 163, 23);
            this.progressBarPrinting.BorderColor = System.Drawing.Color.FromArgb(127, 157, 185);
            this.progressBarPrinting.Name = "progressBarPrinting";
            this.progressBarPrinting.TabStop = false;
            this.progressBarPrinting.DoubleClick += new System.EventHandler(this.progressBarPrinting_Load);
            // 
            // CaliCreationWizardPrintingPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._simulatePrintingCB);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnStartPrinting);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.picBoxCalibrationChart);
            this.Controls.Add(this.progressBarPrinting);
            this.Controls.Add(this.picInfo);
            this.Name = "CaliCreationWizardPrintingPage";
            this.Resize += new System.EventHandler(this.CaliCreationWizardPrintingPage_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxCalibrationChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox _simulatePrintingCB;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button btnStartPrinting;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox picBoxCalibrationChart;
        private QUARORIO.Controls.QuarorioProgressBarControl progressBarPrinting;
        private System.Windows.Forms.PictureBox picInfo;
    }
}
