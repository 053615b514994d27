namespace QUARORIO.CP.Workflow.AddNestingTemplateDialog
{
    partial class NestingStrategyClustering
    {
        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestingStrategyClustering));
            this._clusterLabel = new System.Windows.Forms.Label();
            this._widthLabel = new System.Windows.Forms.Label();
            this._heightLabel = new System.Windows.Forms.Label();
            this._distanceLabel = new System.Windows.Forms.Label();
            this._widthStringEdit = new QUARORIO.Controls.StringEdit();
            this._heightStringEdit = new QUARORIO.Controls.StringEdit();
            this._distanceStringEdit = new QUARORIO.Controls.StringEdit();
            this._finishingRulesLabel = new System.Windows.Forms.Label();
            this._maximumImageAgeCheckBox = new System.Windows.Forms.CheckBox();
            this._maximumImageAgeStringEdit = new QUARORIO.Controls.StringEdit();
            this._numberOfImagesCheckBox = new System.Windows.Forms.CheckBox();
            this._numberOfImagesStringEdit = new QUARORIO.Controls.StringEdit();
            this._FilledRowsCheckBox = new System.Windows.Forms.CheckBox();
            this._numberOfFilledRowsStringEdit = new QUARORIO.Controls.StringEdit();
            this._fitToClusterSizeCheckBox = new System.Windows.Forms.CheckBox();
            this._fitToClusterSizeComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._fitToClusterSizeMethodLabel = new System.Windows.Forms.Label();
            this._fitToClusterSizeMethodComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this._LinePanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _clusterLabel
            // 
            resources.ApplyResources(this._clusterLabel, "_clusterLabel");
            this._clusterLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._clusterLabel.Name = "_clusterLabel";
            // 
            // _widthLabel
            // 
            resources.ApplyResources(this._widthLabel, "_widthLabel");
            this._widthLabel.Name = "_widthLabel";
            // 
            // _heightLabel
            // 
            resources.ApplyResources(this._heightLabel, "_heightLabel");
            this._heightLabel.Name = "_heightLabel";
            // 
            // _distanceLabel
            // 
            resources.ApplyResources(this._distanceLabel, "_distanceLabel");
            this._distanceLabel.Name = "_distanceLabel";
            // 
            // _widthStringEdit
            // 
            this._widthStringEdit.DisplayString = "mm";
            resources.ApplyResources(this._widthStringEdit, "_widthStringEdit");
            this._widthStringEdit.MaxVal = 1000D;
            this._widthStringEdit.Name = "_widthStringEdit";
            this._widthStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._widthStringEdit_DoubleChanged);
            // 
            // _heightStringEdit
            // 
            this._heightStringEdit.DisplayString = "mm";
            resources.ApplyResources(this._heightStringEdit, "_heightStringEdit");
            this._heightStringEdit.MaxVal = 1000D;
            this._heightStringEdit.Name = "_heightStringEdit";
            this._heightStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._heightStringEdit_DoubleChanged);
            // 
            // _distanceStringEdit
            // 
            this._distanceStringEdit.DisplayString = "mm";
            resources.ApplyResources(this._distanceStringEdit, "_distanceStringEdit");
            this._distanceStringEdit.MaxVal = 1000D;
            this._distanceStringEdit.Name = "_distanceStringEdit";
            this._distanceStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._distanceStringEdit_DoubleChanged);
            // 
            // _finishingRulesLabel
            // 
            resources.ApplyResources(this._finishingRulesLabel, "_finishingRulesLabel");
            this._finishingRulesLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
            this._finishingRulesLabel.Name = "_finishingRulesLabel";
            // 
            // _maximumImageAgeCheckBox
            // 
            resources.ApplyResources(this._maximumImageAgeCheckBox, "_maximumImageAgeCheckBox");
            this._maximumImageAgeCheckBox.Name = "_maximumImageAgeCheckBox";
            this._maximumImageAgeCheckBox.UseVisualStyleBackColor = true;
            this._maximumImageAgeCheckBox.CheckedChanged += new System.EventHandler(this._maximumImageAgeCheckBox_CheckedChanged);
            // 
            // _maximumImageAgeStringEdit
            // 
            this._maximumImageAgeStringEdit.DecimalPlaces = 0;
            this._maximumImageAgeStringEdit.DisplayString = "min";
            resources.ApplyResources(this._maximumImageAgeStringEdit, "_maximumImageAgeStringEdit");
            this._maximumImageAgeStringEdit.MaxVal = 1000D;
            this._maximumImageAgeStringEdit.Name = "_maximumImageAgeStringEdit";
            this._maximumImageAgeStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._maximumImageAgeStringEdit_DoubleChanged);
            // 
            // _numberOfImagesCheckBox
            // 
            resources.ApplyResources(this._numberOfImagesCheckBox, "_numberOfImagesCheckBox");
            this._numberOfImagesCheckBox.Name = "_numberOfImagesCheckBox";
            this._numberOfImagesCheckBox.UseVisualStyleBackColor = true;
            this._numberOfImagesCheckBox.CheckedChanged += new System.EventHandler(this._numberOfImagesCheckBox_CheckedChanged);
            // 
            // _numberOfImagesStringEdit
            // 
            this._numberOfImagesStringEdit.DecimalPlaces = 0;
            this._numberOfImagesStringEdit.DisplayString = "";
            resources.ApplyResources(this._numberOfImagesStringEdit, "_numberOfImagesStringEdit");
            this._numberOfImagesStringEdit.MaxVal = 1000D;
            this._numberOfImagesStringEdit.Name = "_numberOfImagesStringEdit";
            this._numberOfImagesStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._numberOfImagesStringEdit_DoubleChanged);
            // 
            // _FilledRowsCheckBox
            // 
            resources.ApplyResources(this._FilledRowsCheckBox, "_FilledRowsCheckBox");
            this._FilledRowsCheckBox.Name = "_FilledRowsCheckBox";
            this._FilledRowsCheckBox.UseVisualStyleBackColor = true;
            this._FilledRowsCheckBox.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // _numberOfFilledRowsStringEdit
            // 
            this._numberOfFilledRowsStringEdit.DecimalPlaces = 0;
            this._numberOfFilledRowsStringEdit.DisplayString = "";
            resources.ApplyResources(this._numberOfFilledRowsStringEdit, "_numberOfFilledRowsStringEdit");
            this._numberOfFilledRowsStringEdit.MaxVal = 1000D;
            this._numberOfFilledRowsStringEdit.Name = "_numberOfFilledRowsStringEdit";
            this._numberOfFilledRowsStringEdit.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this._numberOfFilledRowsStringEdit_DoubleChanged);
            // 
            // _fitToClusterSizeCheckBox
            // 
            resources.ApplyResources(this._fitToClusterSizeCheckBox, "_fitToClusterSizeCheckBox");
            this._fitToClusterSizeCheckBox.Name = "_fitToClusterSizeCheckBox";
            this._fitToClusterSizeCheckBox.UseVisualStyleBackColor = true;
            this._fitToClusterSizeCheckBox.CheckedChanged += new System.EventHandler(this._fitToClusterSizeCheckBox_CheckedChanged);
            // 
            // _fitToClusterSizeComboBox
            // 
            this._fitToClusterSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._fitToClusterSizeComboBox.DropDownWidth = 150;
            this._fitToClusterSizeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._fitToClusterSizeComboBox, "_fitToClusterSizeComboBox");
            this._fitToClusterSizeComboBox.Name = "_fitToClusterSizeComboBox";
            this._fitToClusterSizeComboBox.SelectedIndexChanged += new System.EventHandler(this._fitToClusterSizeComboBox_SelectedIndexChanged);
            // 
            // _fitToClusterSizeMethodLabel
            // 
            resources.ApplyResources(this._fitToClusterSizeMethodLabel, "_fitToClusterSizeMethodLabel");
            this._fitToClusterSizeMethodLabel.Name = "_fitToClusterSizeMethodLabel";
            // 
            // _fitToClusterSizeMethodComboBox
            // 
            this._fitToClusterSizeMethodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._fitToClusterSizeMethodComboBox.DropDownWidth = 150;
            this._fitToClusterSizeMethodComboBox.FormattingEnabled = true;
            resources.ApplyResources(this._fitToClusterSizeMethodComboBox, "_fitToClusterSizeMethodComboBox");
            this._fitToClusterSizeMethodComboBox.Name = "_fitToClusterSizeMethodComboBox";
            this._fitToClusterSizeMethodComboBox.SelectedIndexChanged += new System.EventHandler(this._fitToClusterSizeMethodComboBox_SelectedIndexChanged);
            // 
            // _LinePanel
            // 
            resources.ApplyResources(this._LinePanel, "_LinePanel");
            this._LinePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this._LinePanel.Name = "_LinePanel";
            // 
            // NestingStrategyClustering
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._LinePanel);
            this.Controls.Add(this._fitToClusterSizeMethodComboBox);
            this.Controls.Add(this._fitToClusterSizeMethodLabel);
            this.Controls.Add(this._fitToClusterSizeComboBox);
            this.Controls.Add(this._fitToClusterSizeCheckBox);
            this.Controls.Add(this._numberOfFilledRowsStringEdit);
            this.Controls.Add(this._FilledRowsCheckBox);
            this.Controls.Add(this._numberOfImagesStringEdit);
            this.Controls.Add(this._numberOfImagesCheckBox);
            this.Controls.Add(this._maximumImageAgeStringEdit);
            this.Controls.Add(this._maximumImageAgeCheckBox);
            this.Controls.Add(this._finishingRulesLabel);
            this.Controls.Add(this._distanceStringEdit);
            this.Controls.Add(this._heightStringEdit);
            this.Controls.Add(this._widthStringEdit);
            this.Controls.Add(this._distanceLabel);
            this.Controls.Add(this._heightLabel);
            this.Controls.Add(this._widthLabel);
            this.Controls.Add(this._clusterLabel);
            this.Name = "NestingStrategyClustering";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _clusterLabel;
        private System.Windows.Forms.Label _widthLabel;
        private System.Windows.Forms.Label _heightLabel;
        private System.Windows.Forms.Label _distanceLabel;
        private QUARORIO.Controls.StringEdit _widthStringEdit;
        private QUARORIO.Controls.StringEdit _heightStringEdit;
        private QUARORIO.Controls.StringEdit _distanceStringEdit;
        private System.Windows.Forms.Label _finishingRulesLabel;
        private System.Windows.Forms.CheckBox _maximumImageAgeCheckBox;
        private QUARORIO.Controls.StringEdit _maximumImageAgeStringEdit;
        private System.Windows.Forms.CheckBox _numberOfImagesCheckBox;
        private QUARORIO.Controls.StringEdit _numberOfImagesStringEdit;
        private System.Windows.Forms.CheckBox _FilledRowsCheckBox;
        private QUARORIO.Controls.StringEdit _numberOfFilledRowsStringEdit;
        private System.Windows.Forms.CheckBox _fitToClusterSizeCheckBox;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _fitToClusterSizeComboBox;
        private System.Windows.Forms.Label _fitToClusterSizeMethodLabel;
        private QUARORIO.Controls.QuarorioSeparatorComboBox _fitToClusterSizeMethodComboBox;
        private System.Windows.Forms.Panel _LinePanel;
    }
}
