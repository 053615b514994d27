namespace QUARORIO.Dialogs.CaliWizard
{
    partial class BaseCaliWizardForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseCaliWizardForm));
            this.pnlStepVisArea = new System.Windows.Forms.Panel();
            this.visualStepsControl = new QUARORIO.Controls.QuarorioVisualStepsControl();
            this.pnlTitle = new System.Windows.Forms.Panel();
            this.quarorioCaliWizardTitle = new QuarorioCaliWizardTitle();
            this.pnlControlContainer = new System.Windows.Forms.Panel();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlStepVisArea.SuspendLayout();
            this.pnlTitle.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStepVisArea
            // 
            resources.ApplyResources(this.pnlStepVisArea, "pnlStepVisArea");
            this.pnlStepVisArea.BackColor = System.Drawing.Color.White;
            this.pnlStepVisArea.Controls.Add(this.visualStepsControl);
            this.pnlStepVisArea.MinimumSize = new System.Drawing.Size(260, 600);
            this.pnlStepVisArea.Name = "pnlStepVisArea";
            // 
            // visualStepsControl
            // 
            resources.ApplyResources(this.visualStepsControl, "visualStepsControl");
            this.visualStepsControl.HeaderColor = System.Drawing.Color.White;
            this.visualStepsControl.IsWhiteLinearization = false;
            this.visualStepsControl.Logo = ((System.Drawing.Image)(resources.GetObject("visualStepsControl.Logo")));
            this.visualStepsControl.LogoPosition = new System.Drawing.Point(15, 7);
            ((System.Windows.Forms.Control)this.visualStepsControl).MaximumSize = new System.Drawing.Size(260, 5000);
            ((System.Windows.Forms.Control)this.visualStepsControl).MinimumSize = new System.Drawing.Size(260, 600);
            ((System.Windows.Forms.Control)this.visualStepsControl).Name = "visualStepsControl";
            this.visualStepsControl.StepsImageSize = new System.Drawing.Size(64, 64);
            ((System.Windows.Forms.Control)this.visualStepsControl).TabStop = false;
            // 
            // pnlTitle
            // 
            resources.ApplyResources(this.pnlTitle, "pnlTitle");
            this.pnlTitle.Controls.Add(this.quarorioCaliWizardTitle);
            this.pnlTitle.MinimumSize = new System.Drawing.Size(690, 87);
            this.pnlTitle.Name = "pnlTitle";
            // 
            // quarorioCaliWizardTitle
            // 
            resources.ApplyResources(this.quarorioCaliWizardTitle, "quarorioCaliWizardTitle");
            this.quarorioCaliWizardTitle.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            this.quarorioCaliWizardTitle.CalibrationSet = "Calibration set label";
            this.quarorioCaliWizardTitle.Instrument = "Instrument label";
            this.quarorioCaliWizardTitle.IsCustomCali = false;
            this.quarorioCaliWizardTitle.MaximumSize = new System.Drawing.Size(0, 87);
            this.quarorioCaliWizardTitle.MeasurementSearch = false;
            this.quarorioCaliWizardTitle.Media = "Media label";
            this.quarorioCaliWizardTitle.MinimumSize = new System.Drawing.Size(692, 87);
            this.quarorioCaliWizardTitle.Name = "quarorioCaliWizardTitle";
            this.quarorioCaliWizardTitle.Printer = "Printer label";
            this.quarorioCaliWizardTitle.ShowLoadingCircle = false;
            this.quarorioCaliWizardTitle.TabStop = false;
            // 
            // pnlControlContainer
            // 
            resources.ApplyResources(this.pnlControlContainer, "pnlControlContainer");
            this.pnlControlContainer.BackColor = System.Drawing.Color.White;
            this.pnlControlContainer.MinimumSize = new System.Drawing.Size(690, 466);
            this.pnlControlContainer.Name = "pnlControlContainer";
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Image = QuarorioCaliWizardResources.Back_Enabled;
            this.btnBack.MinimumSize = new System.Drawing.Size(115, 24);
            this.btnBack.Name = "btnBack";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.Image = QuarorioCaliWizardResources.Forward_Enabled;
            this.btnNext.MinimumSize = new System.Drawing.Size(115, 24);
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // pnlButtons
            // 
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.BackColor = System.Drawing.Color.White;
            this.pnlButtons.Controls.Add(this.btnNext);
            this.pnlButtons.Controls.Add(this.btnBack);
            this.pnlButtons.MinimumSize = new System.Drawing.Size(690, 45);
            this.pnlButtons.Name = "pnlButtons";
            // 
            // BaseCaliWizardForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlControlContainer);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlTitle);
            this.Controls.Add(this.pnlStepVisArea);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.QuarorioBaseCaliWizardForm_FormClosing);
            this.pnlStepVisArea.ResumeLayout(false);
            this.pnlTitle.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlStepVisArea;
        private System.Windows.Forms.Panel pnlTitle;
        private System.Windows.Forms.Panel pnlControlContainer;
        protected System.Windows.Forms.Button btnBack;
        protected System.Windows.Forms.Button btnNext;
        protected QUARORIO.Controls.QuarorioVisualStepsControl visualStepsControl;
        private System.Windows.Forms.Panel pnlButtons;
        protected QuarorioCaliWizardTitle quarorioCaliWizardTitle;
    }
}
