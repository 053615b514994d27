namespace QUARORIO.Dialogs.CaliWizard
{
    partial class QuarorioCaliWizardCalibrationResults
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioCaliWizardCalibrationResults));
            this.picAverage = new System.Windows.Forms.PictureBox();
            this.picMax = new System.Windows.Forms.PictureBox();
            this.lblPatches = new System.Windows.Forms.Label();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblAverage = new System.Windows.Forms.Label();
            this.lblAverageValue = new System.Windows.Forms.Label();
            this.lblMaxValue = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picAverage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMax)).BeginInit();
            this.SuspendLayout();
            // 
            // picAverage
            // 
            resources.ApplyResources(this.picAverage, "picAverage");
            this.picAverage.Name = "picAverage";
            this.picAverage.TabStop = false;
            // 
            // picMax
            // 
            resources.ApplyResources(this.picMax, "picMax");
            this.picMax.Name = "picMax";
            this.picMax.TabStop = false;
            // 
            // lblPatches
            // 
            this.lblPatches.AutoEllipsis = true;
            resources.ApplyResources(this.lblPatches, "lblPatches");
            this.lblPatches.ForeColor = System.Drawing.Color.Black;
            this.lblPatches.Name = "lblPatches";
            // 
            // lblMax
            // 
            resources.ApplyResources(this.lblMax, "lblMax");
            this.lblMax.AutoEllipsis = true;
            this.lblMax.ForeColor = System.Drawing.Color.Black;
            this.lblMax.Name = "lblMax";
            // 
            // lblAverage
            // 
            resources.ApplyResources(this.lblAverage, "lblAverage");
            this.lblAverage.AutoEllipsis = true;
            this.lblAverage.ForeColor = System.Drawing.Color.Black;
            this.lblAverage.Name = "lblAverage";
            // 
            // lblAverageValue
            // 
            resources.ApplyResources(this.lblAverageValue, "lblAverageValue");
            this.lblAverageValue.ForeColor = System.Drawing.Color.Black;
            this.lblAverageValue.Name = "lblAverageValue";
            // 
            // lblMaxValue
            // 
            resources.ApplyResources(this.lblMaxValue, "lblMaxValue");
            this.lblMaxValue.ForeColor = System.Drawing.Color.Black;
            this.lblMaxValue.Name = "lblMaxValue";
            // 
            // QuarorioCaliWizardCalibrationResults
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblMaxValue);
            this.Controls.Add(this.lblAverageValue);
            this.Controls.Add(this.lblAverage);
            this.Controls.Add(this.lblMax);
            this.Controls.Add(this.lblPatches);
            this.Controls.Add(this.picMax);
            this.Controls.Add(this.picAverage);
            this.MinimumSize = new System.Drawing.Size(153, 58);
            this.Name = "QuarorioCaliWizardCalibrationResults";
            ((System.ComponentModel.ISupportInitialize)(this.picAverage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMax)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox picAverage;
        private System.Windows.Forms.PictureBox picMax;
        private System.Windows.Forms.Label lblPatches;
        private System.Windows.Forms.Label lblMax;
        private System.Windows.Forms.Label lblAverage;
        private System.Windows.Forms.Label lblAverageValue;
        private System.Windows.Forms.Label lblMaxValue;
    }
}
