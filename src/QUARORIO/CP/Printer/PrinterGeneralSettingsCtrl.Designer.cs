namespace QUARORIO.CP.Printer
{
    partial class PrinterGeneralSettingsCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterGeneralSettingsCtrl));
            this.mSelectPrinterLabel = new System.Windows.Forms.Label();
            this.mBluePanel = new QUARORIO.Controls.QUARORIOTabPage2();
            this.mInnerPanel = new System.Windows.Forms.Panel();
            this.mPrinterModelComboBox = new System.Windows.Forms.ComboBox();
            this.mConfigPropertyEditor = new QUARORIO.Controls.PropertyControls.PropertyEditor();
            this.mBluePanel.SuspendLayout();
            this.mInnerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mSelectPrinterLabel
            // 
            resources.ApplyResources(this.mSelectPrinterLabel, "mSelectPrinterLabel");
            this.mSelectPrinterLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mSelectPrinterLabel.Name = "mSelectPrinterLabel";
            this.mSelectPrinterLabel.Click += new System.EventHandler(this.mSelectPrinterLabel_Click);
            // 
            // mBluePanel
            // 
            resources.ApplyResources(this.mBluePanel, "mBluePanel");
            this.mBluePanel.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.mBluePanel.Controls.Add(this.mInnerPanel);
            this.mBluePanel.FrameColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mBluePanel.FrameMargin = 5;
            this.mBluePanel.FuncPanel = null;
            this.mBluePanel.Name = "mBluePanel";
            this.mBluePanel.PageMargin = 5;
            // 
            // mInnerPanel
            // 
            resources.ApplyResources(this.mInnerPanel, "mInnerPanel");
            this.mInnerPanel.BackColor = System.Drawing.Color.White;
            this.mInnerPanel.Controls.Add(this.mPrinterModelComboBox);
            this.mInnerPanel.Controls.Add(this.mConfigPropertyEditor);
            this.mInnerPanel.Controls.Add(this.mSelectPrinterLabel);
            this.mInnerPanel.Name = "mInnerPanel";
            // 
            // mPrinterModelComboBox
            // 
            resources.ApplyResources(this.mPrinterModelComboBox, "mPrinterModelComboBox");
            this.mPrinterModelComboBox.BackColor = System.Drawing.Color.White;
            this.mPrinterModelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mPrinterModelComboBox.DropDownWidth = 484;
            this.mPrinterModelComboBox.ForeColor = System.Drawing.Color.Black;
            this.mPrinterModelComboBox.FormattingEnabled = true;
            this.mPrinterModelComboBox.Name = "mPrinterModelComboBox";
            this.mPrinterModelComboBox.SelectedIndexChanged += new System.EventHandler(this.PrinterModelComboBoxSelectedIndexChanged);
            // 
            // mConfigPropertyEditor
            // 
            this.mConfigPropertyEditor.AlternatingRowBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            resources.ApplyResources(this.mConfigPropertyEditor, "mConfigPropertyEditor");
            this.mConfigPropertyEditor.BackColor = System.Drawing.Color.White;
            this.mConfigPropertyEditor.BrowseIcon = null;
            this.mConfigPropertyEditor.CategoryBackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mConfigPropertyEditor.CheckBoxOnLeft = false;
            this.mConfigPropertyEditor.ComboBoxIcon = null;
            this.mConfigPropertyEditor.DescriptionBackColor = System.Drawing.Color.White;
            this.mConfigPropertyEditor.DescriptionPanelMinSize = 80;
            this.mConfigPropertyEditor.DoubleRowColor = false;
            this.mConfigPropertyEditor.DontBoldValueText = true;
            this.mConfigPropertyEditor.EditableLists = false;
            this.mConfigPropertyEditor.FileFolderEditable = false;
            this.mConfigPropertyEditor.FilterNumberTypes = false;
            this.mConfigPropertyEditor.FixedDescriptionText = "Description";
            this.mConfigPropertyEditor.FrameBackColor = System.Drawing.Color.White;
            this.mConfigPropertyEditor.Grouped = true;
            this.mConfigPropertyEditor.GroupRowHeight = 24;
            this.mConfigPropertyEditor.Name = "mConfigPropertyEditor";
            this.mConfigPropertyEditor.PropertyDescriptionBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.mConfigPropertyEditor.PropertyDescriptionFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mConfigPropertyEditor.PropertyDescriptionTitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mConfigPropertyEditor.PropertyDescriptionTitleFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.mConfigPropertyEditor.PropertyNameFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mConfigPropertyEditor.PropertyObject = null;
            this.mConfigPropertyEditor.PropertyRowsReadOnly = false;
            this.mConfigPropertyEditor.PropertyValueFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mConfigPropertyEditor.QuestionType = QUARORIO.Controls.PropertyControls.PropertyEditorConstants.BoolDisplayType.YesNo;
            this.mConfigPropertyEditor.ResetButton = null;
            this.mConfigPropertyEditor.RowHeight = 24;
            this.mConfigPropertyEditor.ShowAlterEditControl = false;
            this.mConfigPropertyEditor.ShowDescription = true;
            this.mConfigPropertyEditor.ShowDescriptionBorder = false;
            this.mConfigPropertyEditor.ShowEditBorder = true;
            this.mConfigPropertyEditor.ShowEditorSign = true;
            this.mConfigPropertyEditor.ShowFixedDescription = true;
            this.mConfigPropertyEditor.ShowPropertyGridBorder = true;
            this.mConfigPropertyEditor.TabStop = false;
            this.mConfigPropertyEditor.ValidateFileFolderPath = false;
            this.mConfigPropertyEditor.OnPropertyValueChangedDescriptive += new System.EventHandler<QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs>(this.ConfigPropertyEditorOnPropertyValueChanged);
            // 
            // PrinterGeneralSettingsCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mBluePanel);
            resources.ApplyResources(this, "$this");
            this.Name = "PrinterGeneralSettingsCtrl";
            this.mBluePanel.ResumeLayout(false);
            this.mInnerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label mSelectPrinterLabel;
        private QUARORIO.Controls.QUARORIOTabPage2 mBluePanel;
        private System.Windows.Forms.Panel mInnerPanel;
        private QUARORIO.Controls.PropertyControls.PropertyEditor mConfigPropertyEditor;
        private System.Windows.Forms.ComboBox mPrinterModelComboBox;
    }
}
