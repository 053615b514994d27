namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    partial class MatchSpotColorsPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MatchSpotColorsPage));
            this._lblMatchSpotColorInfo = new System.Windows.Forms.Label();
            this._nudColorTolerance = new System.Windows.Forms.NumericUpDown();
            this._lblColorTolerance = new System.Windows.Forms.Label();
            this.lblLess = new System.Windows.Forms.Label();
            this._lblOptimizationMode = new System.Windows.Forms.Label();
            this._rbManualOptimization = new System.Windows.Forms.RadioButton();
            this._lblManualOptimizationInfo = new System.Windows.Forms.Label();
            this._pbManualOptimization = new System.Windows.Forms.PictureBox();
            this._rbAutomaticOptimization = new System.Windows.Forms.RadioButton();
            this._nudNumberOfCycles = new System.Windows.Forms.NumericUpDown();
            this._lblMaximumNumberOfCycles = new System.Windows.Forms.Label();
            this._lblAutomaticOptimizationInfo = new System.Windows.Forms.Label();
            this._pbAutomaticOptimization = new System.Windows.Forms.PictureBox();
            this._lblColorDiffFormula = new System.Windows.Forms.Label();
            this._cbDelta = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this._headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._nudColorTolerance)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbManualOptimization)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudNumberOfCycles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbAutomaticOptimization)).BeginInit();
            this.SuspendLayout();
            // 
            // _headerPanel
            // 
            resources.ApplyResources(this._headerPanel, "_headerPanel");
            // 
            // _descriptionLabel
            // 
            resources.ApplyResources(this._descriptionLabel, "_descriptionLabel");
            // 
            // _titleLabel
            // 
            resources.ApplyResources(this._titleLabel, "_titleLabel");
            // 
            // _pictureLabel
            // 
            resources.ApplyResources(this._pictureLabel, "_pictureLabel");
            // 
            // _lblMatchSpotColorInfo
            // 
            resources.ApplyResources(this._lblMatchSpotColorInfo, "_lblMatchSpotColorInfo");
            this._lblMatchSpotColorInfo.Name = "_lblMatchSpotColorInfo";
            // 
            // _nudColorTolerance
            // 
            this._nudColorTolerance.DecimalPlaces = 1;
            resources.ApplyResources(this._nudColorTolerance, "_nudColorTolerance");
            this._nudColorTolerance.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this._nudColorTolerance.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._nudColorTolerance.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this._nudColorTolerance.Name = "_nudColorTolerance";
            this._nudColorTolerance.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this._nudColorTolerance.ValueChanged += new System.EventHandler(this._nudColorTolerance_ValueChanged);
            // 
            // _lblColorTolerance
            // 
            resources.ApplyResources(this._lblColorTolerance, "_lblColorTolerance");
            this._lblColorTolerance.Name = "_lblColorTolerance";
            // 
            // lblLess
            // 
            resources.ApplyResources(this.lblLess, "lblLess");
            this.lblLess.Name = "lblLess";
            // 
            // _lblOptimizationMode
            // 
            resources.ApplyResources(this._lblOptimizationMode, "_lblOptimizationMode");
            this._lblOptimizationMode.Name = "_lblOptimizationMode";
            // 
            // _rbManualOptimization
            // 
            resources.ApplyResources(this._rbManualOptimization, "_rbManualOptimization");
            this._rbManualOptimization.Name = "_rbManualOptimization";
            this._rbManualOptimization.TabStop = true;
            this._rbManualOptimization.UseVisualStyleBackColor = true;
            this._rbManualOptimization.CheckedChanged += new System.EventHandler(this._rbManualOptimization_CheckedChanged);
            // 
            // _lblManualOptimizationInfo
            // 
            resources.ApplyResources(this._lblManualOptimizationInfo, "_lblManualOptimizationInfo");
            this._lblManualOptimizationInfo.Name = "_lblManualOptimizationInfo";
            // 
            // _pbManualOptimization
            // 
            resources.ApplyResources(this._pbManualOptimization, "_pbManualOptimization");
            this._pbManualOptimization.Name = "_pbManualOptimization";
            this._pbManualOptimization.TabStop = false;
            // 
            // _rbAutomaticOptimization
            // 
            resources.ApplyResources(this._rbAutomaticOptimization, "_rbAutomaticOptimization");
            this._rbAutomaticOptimization.Name = "_rbAutomaticOptimization";
            this._rbAutomaticOptimization.TabStop = true;
            this._rbAutomaticOptimization.UseVisualStyleBackColor = true;
            this._rbAutomaticOptimization.CheckedChanged += new System.EventHandler(this._rbAutomaticOptimization_CheckedChanged);
            // 
            // _nudNumberOfCycles
            // 
            resources.ApplyResources(this._nudNumberOfCycles, "_nudNumberOfCycles");
            this._nudNumberOfCycles.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._nudNumberOfCycles.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._nudNumberOfCycles.Name = "_nudNumberOfCycles";
            this._nudNumberOfCycles.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this._nudNumberOfCycles.ValueChanged += new System.EventHandler(this._nudMaximumNumberOfCycles_ValueChanged);
            // 
            // _lblMaximumNumberOfCycles
            // 
            resources.ApplyResources(this._lblMaximumNumberOfCycles, "_lblMaximumNumberOfCycles");
            this._lblMaximumNumberOfCycles.Name = "_lblMaximumNumberOfCycles";
            // 
            // _lblAutomaticOptimizationInfo
            // 
            resources.ApplyResources(this._lblAutomaticOptimizationInfo, "_lblAutomaticOptimizationInfo");
            this._lblAutomaticOptimizationInfo.Name = "_lblAutomaticOptimizationInfo";
            // 
            // _pbAutomaticOptimization
            // 
            resources.ApplyResources(this._pbAutomaticOptimization, "_pbAutomaticOptimization");
            this._pbAutomaticOptimization.Name = "_pbAutomaticOptimization";
            this._pbAutomaticOptimization.TabStop = false;
            // 
            // _lblColorDiffFormula
            // 
            resources.ApplyResources(this._lblColorDiffFormula, "_lblColorDiffFormula");
            this._lblColorDiffFormula.Name = "_lblColorDiffFormula";
            // 
            // _cbDelta
            // 
            this._cbDelta.AutoAdjustItemHeight = false;
            this._cbDelta.AutoSizeDropDownWidth = true;
            this._cbDelta.BackColor = System.Drawing.Color.White;
            this._cbDelta.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._cbDelta.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._cbDelta, "_cbDelta");
            this._cbDelta.ForeColor = System.Drawing.Color.Black;
            this._cbDelta.FormattingEnabled = true;
            this._cbDelta.Name = "_cbDelta";
            this._cbDelta.ParentDatagridViewRowIndex = 0;
            this._cbDelta.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this._cbDelta.SeparatorHeight = 1;
            this._cbDelta.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._cbDelta.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this._cbDelta.ShowToolTip = true;
            this._cbDelta.UseBackColorForDisabledState = false;
            this._cbDelta.SelectedIndexChanged += new System.EventHandler(this._cbDelta_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // MatchSpotColorsPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.label1);
            this.Controls.Add(this._cbDelta);
            this.Controls.Add(this._lblColorDiffFormula);
            this.Controls.Add(this._nudColorTolerance);
            this.Controls.Add(this._lblColorTolerance);
            this.Controls.Add(this.lblLess);
            this.Controls.Add(this._rbManualOptimization);
            this.Controls.Add(this._lblOptimizationMode);
            this.Controls.Add(this._lblManualOptimizationInfo);
            this.Controls.Add(this._pbManualOptimization);
            this.Controls.Add(this._nudNumberOfCycles);
            this.Controls.Add(this._rbAutomaticOptimization);
            this.Controls.Add(this._lblMaximumNumberOfCycles);
            this.Controls.Add(this._pbAutomaticOptimization);
            this.Controls.Add(this._lblAutomaticOptimizationInfo);
            this.Controls.Add(this._lblMatchSpotColorInfo);
            resources.ApplyResources(this, "$this");
            this.Name = "MatchSpotColorsPage";
            this.Controls.SetChildIndex(this._headerPanel, 0);
            this.Controls.SetChildIndex(this._lblMatchSpotColorInfo, 0);
            this.Controls.SetChildIndex(this._lblAutomaticOptimizationInfo, 0);
            this.Controls.SetChildIndex(this._pbAutomaticOptimization, 0);
            this.Controls.SetChildIndex(this._lblMaximumNumberOfCycles, 0);
            this.Controls.SetChildIndex(this._rbAutomaticOptimization, 0);
            this.Controls.SetChildIndex(this._nudNumberOfCycles, 0);
            this.Controls.SetChildIndex(this._pbManualOptimization, 0);
            this.Controls.SetChildIndex(this._lblManualOptimizationInfo, 0);
            this.Controls.SetChildIndex(this._lblOptimizationMode, 0);
            this.Controls.SetChildIndex(this._rbManualOptimization, 0);
            this.Controls.SetChildIndex(this.lblLess, 0);
            this.Controls.SetChildIndex(this._lblColorTolerance, 0);
            this.Controls.SetChildIndex(this._nudColorTolerance, 0);
            this.Controls.SetChildIndex(this._lblColorDiffFormula, 0);
            this.Controls.SetChildIndex(this._cbDelta, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this._headerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._nudColorTolerance)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbManualOptimization)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nudNumberOfCycles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbAutomaticOptimization)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label _lblMatchSpotColorInfo;
        private System.Windows.Forms.NumericUpDown _nudColorTolerance;
        private System.Windows.Forms.Label _lblColorTolerance;
        private System.Windows.Forms.Label lblLess;
        private System.Windows.Forms.Label _lblOptimizationMode;
        private System.Windows.Forms.RadioButton _rbManualOptimization;
        private System.Windows.Forms.Label _lblManualOptimizationInfo;
        private System.Windows.Forms.RadioButton _rbAutomaticOptimization;
        private System.Windows.Forms.NumericUpDown _nudNumberOfCycles;
        private System.Windows.Forms.Label _lblMaximumNumberOfCycles;
        private System.Windows.Forms.Label _lblAutomaticOptimizationInfo;
        private System.Windows.Forms.PictureBox _pbManualOptimization;
        private System.Windows.Forms.PictureBox _pbAutomaticOptimization;
        private System.Windows.Forms.Label _lblColorDiffFormula;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _cbDelta;
        private System.Windows.Forms.Label label1;
    }
}
