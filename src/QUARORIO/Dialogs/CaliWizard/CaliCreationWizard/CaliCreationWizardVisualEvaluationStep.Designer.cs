namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard
{
    partial class CaliCreationWizardVisualEvaluationStep {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaliCreationWizardVisualEvaluationStep));
            this.tabChartPages = new QUARORIO.Controls.QuarorioTabControl();
            this.lblPrintCalibrationChart = new System.Windows.Forms.Label();
            this.SuspendLayout();
            resources.ApplyResources(this.tabChartPages, "tabChartPages");
            this.tabChartPages.BackColor = System.Drawing.Color.White;
            this.tabChartPages.BorderColor = System.Drawing.Color.FromArgb(174, 198, 222);
            this.tabChartPages.BorderDisabledColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.tabChartPages.HeaderColor = System.Drawing.Color.FromArgb(206, 225, 242);
            this.tabChartPages.HeaderDisabledColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.tabChartPages.HeaderDisabledTextColor = System.Drawing.Color.FromArgb(219, 219, 219);
            this.tabChartPages.HeaderHoverColor = System.Drawing.Color.FromArgb(237, 244, 251);
            this.tabChartPages.HeaderItemHeight = 34;
            this.tabChartPages.HeaderSelectedColor = System.Drawing.Color.White;
            this.tabChartPages.HeaderSelectedTextColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.tabChartPages.HeaderTextColor = System.Drawing.Color.Black;
            this.tabChartPages.HeaderTextFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.tabChartPages.Name = "tabChartPages";
            resources.ApplyResources(this.lblPrintCalibrationChart, "lblPrintCalibrationChart");
            this.lblPrintCalibrationChart.BackColor = System.Drawing.Color.White;
            this.lblPrintCalibrationChart.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.lblPrintCalibrationChart.Name = "lblPrintCalibrationChart";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblPrintCalibrationChart);
            this.Controls.Add(this.tabChartPages);
            resources.ApplyResources(this, "$this");
            this.Name = "CaliCreationWizardVisualEvaluationStep";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        private QUARORIO.Controls.QuarorioTabControl tabChartPages;
        private System.Windows.Forms.Label lblPrintCalibrationChart;
    }
}
