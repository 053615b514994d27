namespace QUARORIO.CP.Printer
{
    partial class PrinterJobSettingsCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrinterJobSettingsCtrl));
            this.mJobSettingsLabel = new System.Windows.Forms.Label();
            this.mBluePanel = new QUARORIO.Controls.QUARORIOTabPage2();
            this.mConfigPropertyEditor = new QUARORIO.Controls.PropertyControls.PropertyEditor();
            this.mBluePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mJobSettingsLabel
            // 
            resources.ApplyResources(this.mJobSettingsLabel, "mJobSettingsLabel");
            this.mJobSettingsLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this.mJobSettingsLabel.Name = "mJobSettingsLabel";
            // 
            // mBluePanel
            // 
            resources.ApplyResources(this.mBluePanel, "mBluePanel");
            this.mBluePanel.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.mBluePanel.Controls.Add(this.mConfigPropertyEditor);
            this.mBluePanel.Controls.Add(this.mJobSettingsLabel);
            this.mBluePanel.FrameColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mBluePanel.FrameMargin = 5;
            this.mBluePanel.FuncPanel = null;
            this.mBluePanel.Name = "mBluePanel";
            this.mBluePanel.PageMargin = 5;
            // 
            // mConfigPropertyEditor
            // 
            this.mConfigPropertyEditor.AlternatingRowBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            resources.ApplyResources(this.mConfigPropertyEditor, "mConfigPropertyEditor");
            this.mConfigPropertyEditor.BackColor = System.Drawing.Color.White;
            this.mConfigPropertyEditor.BrowseFileFilter = null;
            this.mConfigPropertyEditor.BrowseIcon = null;
            this.mConfigPropertyEditor.CategoryBackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this.mConfigPropertyEditor.CheckBoxOnLeft = false;
            this.mConfigPropertyEditor.ComboBoxIcon = null;
            this.mConfigPropertyEditor.CPSystem = null;
            this.mConfigPropertyEditor.DescriptionBackColor = System.Drawing.Color.White;
            this.mConfigPropertyEditor.DescriptionPanelMinSize = 80;
            this.mConfigPropertyEditor.DescriptionSplitterPosition = 252;
            this.mConfigPropertyEditor.DontBoldValueText = true;
            this.mConfigPropertyEditor.DoubleRowColor = false;
            this.mConfigPropertyEditor.EditableLists = false;
            this.mConfigPropertyEditor.FileFolderEditable = false;
            this.mConfigPropertyEditor.FilterNumberTypes = false;
            this.mConfigPropertyEditor.FixedDescriptionText = "Description";
            this.mConfigPropertyEditor.FrameBackColor = System.Drawing.Color.White;
            this.mConfigPropertyEditor.Grouped = true;
            this.mConfigPropertyEditor.GroupRowHeight = 24;
            this.mConfigPropertyEditor.Name = "mConfigPropertyEditor";
            this.mConfigPropertyEditor.PropertyDefaultGroupValue = false;
            this.mConfigPropertyEditor.PropertyDefaultValue = false;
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
            this.mConfigPropertyEditor.RowsBackColor = System.Drawing.Color.White;
            this.mConfigPropertyEditor.ShowAlterEditControl = false;
            this.mConfigPropertyEditor.ShowDescription = true;
            this.mConfigPropertyEditor.ShowDescriptionBorder = false;
            this.mConfigPropertyEditor.ShowEditBorder = true;
            this.mConfigPropertyEditor.ShowEditorSign = true;
            this.mConfigPropertyEditor.ShowFixedDescription = true;
            this.mConfigPropertyEditor.ShowPropertyEditorGroup = false;
            this.mConfigPropertyEditor.ShowPropertyGridBorder = true;
            this.mConfigPropertyEditor.SortByPriority = false;
            this.mConfigPropertyEditor.TabStop = false;
            this.mConfigPropertyEditor.ValidateFileFolderPath = false;
            this.mConfigPropertyEditor.OnPropertyValueChangedDescriptive += new System.EventHandler<QUARORIO.Controls.PropertyControls.PropertyValueChangedEventArgs>(this.ConfigPropertyEditorOnPropertyValueChanged);
            // 
            // PrinterJobSettingsCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mBluePanel);
            resources.ApplyResources(this, "$this");
            this.Name = "PrinterJobSettingsCtrl";
            this.mBluePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label mJobSettingsLabel;
        private QUARORIO.Controls.QUARORIOTabPage2 mBluePanel;
        private QUARORIO.Controls.PropertyControls.PropertyEditor mConfigPropertyEditor;
    }
}
