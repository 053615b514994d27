namespace QUARORIO.CP.ExportImportGUI.Workflow.ImageProcessing
{
    partial class WFImageProcessingViewControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WFImageProcessingViewControl));
            this.mBluePanel = new QUARORIO.Controls.QUARORIOTabPage2();
            this._cropBoundingBox = new QUARORIO.CP.JobImageDlg.ImageTools.CropBoundingBoxControl();
            this.mPercentageLongEdgeSpin = new QUARORIO.Controls.StringEdit();
            this.mPercentageShortEdgeSpin = new QUARORIO.Controls.StringEdit();
            this.mInvertAllChannelsCheckBox = new System.Windows.Forms.CheckBox();
            this.mMirrorVerticalFlipCheckBox = new System.Windows.Forms.CheckBox();
            this.mPercentageMethodSeparatorComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mPercentageMethodLabel = new System.Windows.Forms.Label();
            this.mPercentageLongEdgeCheckBox = new System.Windows.Forms.CheckBox();
            this.mPercentageShortEdgeCheckBox = new System.Windows.Forms.CheckBox();
            this.mPercentageRadioButton = new System.Windows.Forms.RadioButton();
            this.mLengthMethodSeparatorComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mLongEdgeLengthEdit = new QUARORIO.Controls.StringEdit();
            this.mShortEdgeLengthEdit = new QUARORIO.Controls.StringEdit();
            this.mLengthMethodLabel = new System.Windows.Forms.Label();
            this.mLongEdgeLengthCheckBox = new System.Windows.Forms.CheckBox();
            this.mShortEdgeLengthCheckBox = new System.Windows.Forms.CheckBox();
            this.mLengthRadioButton = new System.Windows.Forms.RadioButton();
            this.mScalingCheckBox = new System.Windows.Forms.CheckBox();
            this.mLargeImageComboBox = new QUARORIO.Controls.QuarorioSeparatorComboBox();
            this.mImageLargerThanPaperSizeCheckBox = new System.Windows.Forms.CheckBox();
            this.mBluePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mBluePanel
            // 
            this.mBluePanel.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.mBluePanel.Controls.Add(this._cropBoundingBox);
            this.mBluePanel.Controls.Add(this.mPercentageLongEdgeSpin);
            this.mBluePanel.Controls.Add(this.mPercentageShortEdgeSpin);
            this.mBluePanel.Controls.Add(this.mInvertAllChannelsCheckBox);
            this.mBluePanel.Controls.Add(this.mMirrorVerticalFlipCheckBox);
            this.mBluePanel.Controls.Add(this.mPercentageMethodSeparatorComboBox);
            this.mBluePanel.Controls.Add(this.mPercentageMethodLabel);
            this.mBluePanel.Controls.Add(this.mPercentageLongEdgeCheckBox);
            this.mBluePanel.Controls.Add(this.mPercentageShortEdgeCheckBox);
            this.mBluePanel.Controls.Add(this.mPercentageRadioButton);
            this.mBluePanel.Controls.Add(this.mLengthMethodSeparatorComboBox);
            this.mBluePanel.Controls.Add(this.mLongEdgeLengthEdit);
            this.mBluePanel.Controls.Add(this.mShortEdgeLengthEdit);
            this.mBluePanel.Controls.Add(this.mLengthMethodLabel);
            this.mBluePanel.Controls.Add(this.mLongEdgeLengthCheckBox);
            this.mBluePanel.Controls.Add(this.mShortEdgeLengthCheckBox);
            this.mBluePanel.Controls.Add(this.mLengthRadioButton);
            this.mBluePanel.Controls.Add(this.mScalingCheckBox);
            this.mBluePanel.Controls.Add(this.mLargeImageComboBox);
            this.mBluePanel.Controls.Add(this.mImageLargerThanPaperSizeCheckBox);
            resources.ApplyResources(this.mBluePanel, "mBluePanel");
            this.mBluePanel.FrameColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mBluePanel.FrameMargin = 5;
            this.mBluePanel.FuncPanel = null;
            this.mBluePanel.Name = "mBluePanel";
            this.mBluePanel.PageMargin = 5;
            // 
            // _cropBoundingBox
            // 
            resources.ApplyResources(this._cropBoundingBox, "_cropBoundingBox");
            this._cropBoundingBox.BackColor = System.Drawing.Color.Transparent;
            this._cropBoundingBox.Name = "_cropBoundingBox";
            // 
            // mPercentageLongEdgeSpin
            // 
            this.mPercentageLongEdgeSpin.BackColor = System.Drawing.Color.White;
            this.mPercentageLongEdgeSpin.ForeColor = System.Drawing.Color.Black;
            this.mPercentageLongEdgeSpin.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mPercentageLongEdgeSpin, "mPercentageLongEdgeSpin");
            this.mPercentageLongEdgeSpin.MinVal = 0.01;
            this.mPercentageLongEdgeSpin.Name = "mPercentageLongEdgeSpin";
            this.mPercentageLongEdgeSpin.ReadOnly = false;
            this.mPercentageLongEdgeSpin.Value = 0.01;
            // 
            // mPercentageShortEdgeSpin
            // 
            this.mPercentageShortEdgeSpin.BackColor = System.Drawing.Color.White;
            this.mPercentageShortEdgeSpin.ForeColor = System.Drawing.Color.Black;
            this.mPercentageShortEdgeSpin.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mPercentageShortEdgeSpin, "mPercentageShortEdgeSpin");
            this.mPercentageShortEdgeSpin.MinVal = 0.01;
            this.mPercentageShortEdgeSpin.Name = "mPercentageShortEdgeSpin";
            this.mPercentageShortEdgeSpin.ReadOnly = false;
            this.mPercentageShortEdgeSpin.Value = 0.01;
            // 
            // mInvertAllChannelsCheckBox
            // 
            resources.ApplyResources(this.mInvertAllChannelsCheckBox, "mInvertAllChannelsCheckBox");
            this.mInvertAllChannelsCheckBox.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mInvertAllChannelsCheckBox.Name = "mInvertAllChannelsCheckBox";
            this.mInvertAllChannelsCheckBox.UseVisualStyleBackColor = true;
            // 
            // mMirrorVerticalFlipCheckBox
            // 
            resources.ApplyResources(this.mMirrorVerticalFlipCheckBox, "mMirrorVerticalFlipCheckBox");
            this.mMirrorVerticalFlipCheckBox.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mMirrorVerticalFlipCheckBox.Name = "mMirrorVerticalFlipCheckBox";
            this.mMirrorVerticalFlipCheckBox.UseVisualStyleBackColor = true;
            // 
            // mPercentageMethodSeparatorComboBox
            // 
            this.mPercentageMethodSeparatorComboBox.AutoAdjustItemHeight = false;
            this.mPercentageMethodSeparatorComboBox.AutoSizeDropDownWidth = true;
            this.mPercentageMethodSeparatorComboBox.BackColor = System.Drawing.Color.White;
            this.mPercentageMethodSeparatorComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mPercentageMethodSeparatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mPercentageMethodSeparatorComboBox.ForeColor = System.Drawing.Color.Black;
            this.mPercentageMethodSeparatorComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.mPercentageMethodSeparatorComboBox, "mPercentageMethodSeparatorComboBox");
            this.mPercentageMethodSeparatorComboBox.Name = "mPercentageMethodSeparatorComboBox";
            this.mPercentageMethodSeparatorComboBox.ParentDatagridViewRowIndex = 0;
            this.mPercentageMethodSeparatorComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mPercentageMethodSeparatorComboBox.SeparatorHeight = 1;
            this.mPercentageMethodSeparatorComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mPercentageMethodSeparatorComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mPercentageMethodSeparatorComboBox.ShowToolTip = true;
            this.mPercentageMethodSeparatorComboBox.UseBackColorForDisabledState = false;
            // 
            // mPercentageMethodLabel
            // 
            resources.ApplyResources(this.mPercentageMethodLabel, "mPercentageMethodLabel");
            this.mPercentageMethodLabel.ForeColor = System.Drawing.Color.Black;
            this.mPercentageMethodLabel.Name = "mPercentageMethodLabel";
            // 
            // mPercentageLongEdgeCheckBox
            // 
            resources.ApplyResources(this.mPercentageLongEdgeCheckBox, "mPercentageLongEdgeCheckBox");
            this.mPercentageLongEdgeCheckBox.ForeColor = System.Drawing.Color.Black;
            this.mPercentageLongEdgeCheckBox.Name = "mPercentageLongEdgeCheckBox";
            this.mPercentageLongEdgeCheckBox.UseVisualStyleBackColor = true;
            // 
            // mPercentageShortEdgeCheckBox
            // 
            resources.ApplyResources(this.mPercentageShortEdgeCheckBox, "mPercentageShortEdgeCheckBox");
            this.mPercentageShortEdgeCheckBox.ForeColor = System.Drawing.Color.Black;
            this.mPercentageShortEdgeCheckBox.Name = "mPercentageShortEdgeCheckBox";
            this.mPercentageShortEdgeCheckBox.UseVisualStyleBackColor = true;
            // 
            // mPercentageRadioButton
            // 
            resources.ApplyResources(this.mPercentageRadioButton, "mPercentageRadioButton");
            this.mPercentageRadioButton.Name = "mPercentageRadioButton";
            this.mPercentageRadioButton.TabStop = true;
            this.mPercentageRadioButton.UseVisualStyleBackColor = true;
            // 
            // mLengthMethodSeparatorComboBox
            // 
            this.mLengthMethodSeparatorComboBox.AutoAdjustItemHeight = false;
            this.mLengthMethodSeparatorComboBox.AutoSizeDropDownWidth = true;
            this.mLengthMethodSeparatorComboBox.BackColor = System.Drawing.Color.White;
            this.mLengthMethodSeparatorComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mLengthMethodSeparatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mLengthMethodSeparatorComboBox.ForeColor = System.Drawing.Color.Black;
            this.mLengthMethodSeparatorComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.mLengthMethodSeparatorComboBox, "mLengthMethodSeparatorComboBox");
            this.mLengthMethodSeparatorComboBox.Name = "mLengthMethodSeparatorComboBox";
            this.mLengthMethodSeparatorComboBox.ParentDatagridViewRowIndex = 0;
            this.mLengthMethodSeparatorComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mLengthMethodSeparatorComboBox.SeparatorHeight = 1;
            this.mLengthMethodSeparatorComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mLengthMethodSeparatorComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mLengthMethodSeparatorComboBox.ShowToolTip = true;
            this.mLengthMethodSeparatorComboBox.UseBackColorForDisabledState = false;
            // 
            // mLongEdgeLengthEdit
            // 
            this.mLongEdgeLengthEdit.BackColor = System.Drawing.Color.White;
            this.mLongEdgeLengthEdit.DisplayString = "mm";
            this.mLongEdgeLengthEdit.ForeColor = System.Drawing.Color.Black;
            this.mLongEdgeLengthEdit.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mLongEdgeLengthEdit, "mLongEdgeLengthEdit");
            this.mLongEdgeLengthEdit.MinVal = 0.01;
            this.mLongEdgeLengthEdit.Name = "mLongEdgeLengthEdit";
            this.mLongEdgeLengthEdit.ReadOnly = false;
            this.mLongEdgeLengthEdit.Value = 0.01;
            // 
            // mShortEdgeLengthEdit
            // 
            this.mShortEdgeLengthEdit.BackColor = System.Drawing.Color.White;
            this.mShortEdgeLengthEdit.DisplayString = "mm";
            this.mShortEdgeLengthEdit.ForeColor = System.Drawing.Color.Black;
            this.mShortEdgeLengthEdit.InnerBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mShortEdgeLengthEdit, "mShortEdgeLengthEdit");
            this.mShortEdgeLengthEdit.MinVal = 0.01;
            this.mShortEdgeLengthEdit.Name = "mShortEdgeLengthEdit";
            this.mShortEdgeLengthEdit.ReadOnly = false;
            this.mShortEdgeLengthEdit.Value = 0.01;
            // 
            // mLengthMethodLabel
            // 
            resources.ApplyResources(this.mLengthMethodLabel, "mLengthMethodLabel");
            this.mLengthMethodLabel.ForeColor = System.Drawing.Color.Black;
            this.mLengthMethodLabel.Name = "mLengthMethodLabel";
            // 
            // mLongEdgeLengthCheckBox
            // 
            resources.ApplyResources(this.mLongEdgeLengthCheckBox, "mLongEdgeLengthCheckBox");
            this.mLongEdgeLengthCheckBox.ForeColor = System.Drawing.Color.Black;
            this.mLongEdgeLengthCheckBox.Name = "mLongEdgeLengthCheckBox";
            this.mLongEdgeLengthCheckBox.UseVisualStyleBackColor = true;
            // 
            // mShortEdgeLengthCheckBox
            // 
            resources.ApplyResources(this.mShortEdgeLengthCheckBox, "mShortEdgeLengthCheckBox");
            this.mShortEdgeLengthCheckBox.ForeColor = System.Drawing.Color.Black;
            this.mShortEdgeLengthCheckBox.Name = "mShortEdgeLengthCheckBox";
            this.mShortEdgeLengthCheckBox.UseVisualStyleBackColor = true;
            // 
            // mLengthRadioButton
            // 
            resources.ApplyResources(this.mLengthRadioButton, "mLengthRadioButton");
            this.mLengthRadioButton.Name = "mLengthRadioButton";
            this.mLengthRadioButton.TabStop = true;
            this.mLengthRadioButton.UseVisualStyleBackColor = true;
            // 
            // mScalingCheckBox
            // 
            resources.ApplyResources(this.mScalingCheckBox, "mScalingCheckBox");
            this.mScalingCheckBox.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mScalingCheckBox.Name = "mScalingCheckBox";
            this.mScalingCheckBox.UseVisualStyleBackColor = true;
            // 
            // mLargeImageComboBox
            // 
            resources.ApplyResources(this.mLargeImageComboBox, "mLargeImageComboBox");
            this.mLargeImageComboBox.AutoAdjustItemHeight = false;
            this.mLargeImageComboBox.AutoSizeDropDownWidth = true;
            this.mLargeImageComboBox.BackColor = System.Drawing.Color.White;
            this.mLargeImageComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.mLargeImageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mLargeImageComboBox.ForeColor = System.Drawing.Color.Black;
            this.mLargeImageComboBox.FormattingEnabled = true;
            this.mLargeImageComboBox.Name = "mLargeImageComboBox";
            this.mLargeImageComboBox.ParentDatagridViewRowIndex = 0;
            this.mLargeImageComboBox.SeparatorColor = System.Drawing.SystemColors.ControlDark;
            this.mLargeImageComboBox.SeparatorHeight = 1;
            this.mLargeImageComboBox.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.mLargeImageComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.mLargeImageComboBox.ShowToolTip = true;
            this.mLargeImageComboBox.UseBackColorForDisabledState = false;
            // 
            // mImageLargerThanPaperSizeCheckBox
            // 
            resources.ApplyResources(this.mImageLargerThanPaperSizeCheckBox, "mImageLargerThanPaperSizeCheckBox");
            this.mImageLargerThanPaperSizeCheckBox.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mImageLargerThanPaperSizeCheckBox.Name = "mImageLargerThanPaperSizeCheckBox";
            this.mImageLargerThanPaperSizeCheckBox.UseVisualStyleBackColor = true;
            // 
            // WFImageProcessingViewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mBluePanel);
            resources.ApplyResources(this, "$this");
            this.Name = "WFImageProcessingViewControl";
            this.mBluePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private QUARORIO.Controls.QUARORIOTabPage2 mBluePanel;
        private System.Windows.Forms.CheckBox mImageLargerThanPaperSizeCheckBox;
        private System.Windows.Forms.CheckBox mScalingCheckBox;
        private QUARORIO.Controls.QuarorioSeparatorComboBox mLargeImageComboBox;
        private System.Windows.Forms.RadioButton mLengthRadioButton;
        private System.Windows.Forms.CheckBox mLongEdgeLengthCheckBox;
        private System.Windows.Forms.CheckBox mShortEdgeLengthCheckBox;
        private System.Windows.Forms.Label mLengthMethodLabel;
        private QUARORIO.Controls.StringEdit mLongEdgeLengthEdit;
        private QUARORIO.Controls.StringEdit mShortEdgeLengthEdit;
        private QUARORIO.Controls.QuarorioSeparatorComboBox mLengthMethodSeparatorComboBox;
        private System.Windows.Forms.CheckBox mInvertAllChannelsCheckBox;
        private System.Windows.Forms.CheckBox mMirrorVerticalFlipCheckBox;
        private QUARORIO.Controls.QuarorioSeparatorComboBox mPercentageMethodSeparatorComboBox;
        private System.Windows.Forms.Label mPercentageMethodLabel;
        private System.Windows.Forms.CheckBox mPercentageLongEdgeCheckBox;
        private System.Windows.Forms.CheckBox mPercentageShortEdgeCheckBox;
        private System.Windows.Forms.RadioButton mPercentageRadioButton;
        private QUARORIO.Controls.StringEdit mPercentageLongEdgeSpin;
        private QUARORIO.Controls.StringEdit mPercentageShortEdgeSpin;
        private QUARORIO.CP.JobImageDlg.ImageTools.CropBoundingBoxControl _cropBoundingBox;
    }
}
