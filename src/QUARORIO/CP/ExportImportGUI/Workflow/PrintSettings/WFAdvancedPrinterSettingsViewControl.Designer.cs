namespace QUARORIO.CP.ExportImportGUI.Workflow.PrintSettings
{
    partial class WFAdvancedPrinterSettingsViewControl
    {
        private System.ComponentModel.IContainer components;
        private QUARORIO.Controls.PropertyControls.PropertyEditor mAdvancedPrinterSettingsPropertyEditor;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WFAdvancedPrinterSettingsViewControl));
            this.mAdvancedPrinterSettingsPropertyEditor = new QUARORIO.Controls.PropertyControls.PropertyEditor();
            this.SuspendLayout();
            // 
            // mAdvancedPrinterSettingsPropertyEditor
            // 
            this.mAdvancedPrinterSettingsPropertyEditor.AlternatingRowBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            resources.ApplyResources(this.mAdvancedPrinterSettingsPropertyEditor, "mAdvancedPrinterSettingsPropertyEditor");
            this.mAdvancedPrinterSettingsPropertyEditor.BackColor = System.Drawing.Color.White;
            this.mAdvancedPrinterSettingsPropertyEditor.BrowseFileFilter = null;
            this.mAdvancedPrinterSettingsPropertyEditor.BrowseIcon = null;
            this.mAdvancedPrinterSettingsPropertyEditor.CategoryBackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mAdvancedPrinterSettingsPropertyEditor.CheckBoxOnLeft = false;
            this.mAdvancedPrinterSettingsPropertyEditor.ComboBoxIcon = null;
            this.mAdvancedPrinterSettingsPropertyEditor.CPSystem = null;
            this.mAdvancedPrinterSettingsPropertyEditor.DescriptionBackColor = System.Drawing.Color.White;
            this.mAdvancedPrinterSettingsPropertyEditor.DescriptionPanelMinSize = 80;
            this.mAdvancedPrinterSettingsPropertyEditor.DontBoldValueText = true;
            this.mAdvancedPrinterSettingsPropertyEditor.DoubleRowColor = false;
            this.mAdvancedPrinterSettingsPropertyEditor.EditableLists = false;
            this.mAdvancedPrinterSettingsPropertyEditor.FileFolderEditable = false;
            this.mAdvancedPrinterSettingsPropertyEditor.FilterNumberTypes = false;
            this.mAdvancedPrinterSettingsPropertyEditor.FixedDescriptionText = "Information";
            this.mAdvancedPrinterSettingsPropertyEditor.FrameBackColor = System.Drawing.Color.White;
            this.mAdvancedPrinterSettingsPropertyEditor.Grouped = true;
            this.mAdvancedPrinterSettingsPropertyEditor.GroupRowHeight = 24;
            this.mAdvancedPrinterSettingsPropertyEditor.Name = "mAdvancedPrinterSettingsPropertyEditor";
            this.mAdvancedPrinterSettingsPropertyEditor.PropertyDefaultGroupValue = false;
            this.mAdvancedPrinterSettingsPropertyEditor.PropertyDefaultValue = false;
            this.mAdvancedPrinterSettingsPropertyEditor.PropertyDescriptionBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this.mAdvancedPrinterSettingsPropertyEditor.PropertyDescriptionFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mAdvancedPrinterSettingsPropertyEditor.PropertyDescriptionTitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mAdvancedPrinterSettingsPropertyEditor.PropertyDescriptionTitleFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mAdvancedPrinterSettingsPropertyEditor.PropertyNameFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mAdvancedPrinterSettingsPropertyEditor.PropertyObject = null;
            this.mAdvancedPrinterSettingsPropertyEditor.PropertyRowsReadOnly = false;
            this.mAdvancedPrinterSettingsPropertyEditor.PropertyValueFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mAdvancedPrinterSettingsPropertyEditor.QuestionType = QUARORIO.Controls.PropertyControls.PropertyEditorConstants.BoolDisplayType.YesNo;
            this.mAdvancedPrinterSettingsPropertyEditor.ResetButton = null;
            this.mAdvancedPrinterSettingsPropertyEditor.RowHeight = 24;
            this.mAdvancedPrinterSettingsPropertyEditor.ShowAlterEditControl = false;
            this.mAdvancedPrinterSettingsPropertyEditor.ShowDescription = true;
            this.mAdvancedPrinterSettingsPropertyEditor.ShowDescriptionBorder = false;
            this.mAdvancedPrinterSettingsPropertyEditor.ShowEditBorder = false;
            this.mAdvancedPrinterSettingsPropertyEditor.ShowEditorSign = true;
            this.mAdvancedPrinterSettingsPropertyEditor.ShowFixedDescription = true;
            this.mAdvancedPrinterSettingsPropertyEditor.ShowPropertyEditorGroup = false;
            this.mAdvancedPrinterSettingsPropertyEditor.ShowPropertyGridBorder = false;
            this.mAdvancedPrinterSettingsPropertyEditor.SortByPriority = false;
            this.mAdvancedPrinterSettingsPropertyEditor.TabStop = false;
            this.mAdvancedPrinterSettingsPropertyEditor.ValidateFileFolderPath = false;
            // 
            // WFAdvancedPrinterSettingsViewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mAdvancedPrinterSettingsPropertyEditor);
            resources.ApplyResources(this, "$this");
            this.Name = "WFAdvancedPrinterSettingsViewControl";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
