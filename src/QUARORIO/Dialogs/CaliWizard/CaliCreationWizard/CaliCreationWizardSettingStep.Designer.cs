using System;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Tools.Attributes;
using System.ComponentModel;
using QUARORIO.Dialogs.CaliWizard.Properties;
using QUARORIO.Controls.PropertyControls;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls;

namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard
{
    partial class CaliCreationWizardSettingStep
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CaliCreationWizardSettingStep));
            this._propertyEditor = new QUARORIO.Controls.PropertyControls.PropertyEditor();
            this._ignoreOpenColorCB = new System.Windows.Forms.CheckBox();
            this._errorPictureBox = new System.Windows.Forms.PictureBox();
            this._lblValidationError = new System.Windows.Forms.Label();
            this._btnFindInstr = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._errorPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _propertyEditor
            // 
            this._propertyEditor.AlternatingRowBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            resources.ApplyResources(this._propertyEditor, "_propertyEditor");
            this._propertyEditor.BackColor = System.Drawing.Color.White;
            this._propertyEditor.BrowseFileFilter = null;
            this._propertyEditor.BrowseIcon = null;
            this._propertyEditor.CategoryBackColor = System.Drawing.Color.FromArgb(181, 203, 224);
            this._propertyEditor.CheckBoxOnLeft = false;
            this._propertyEditor.ComboBoxIcon = null;
            this._propertyEditor.CPSystem = null;
            this._propertyEditor.DescriptionBackColor = System.Drawing.Color.White;
            this._propertyEditor.DescriptionPanelMinSize = 0;
            this._propertyEditor.DescriptionSplitterPosition = 280;
            this._propertyEditor.DontBoldValueText = true;
            this._propertyEditor.DoubleRowColor = false;
            this._propertyEditor.EditableLists = false;
            this._propertyEditor.FileFolderEditable = false;
            this._propertyEditor.FilterNumberTypes = false;
            this._propertyEditor.FixedDescriptionText = "";
            this._propertyEditor.ForeColor = System.Drawing.SystemColors.ControlText;
            this._propertyEditor.FrameBackColor = System.Drawing.Color.White;
            this._propertyEditor.Grouped = true;
            this._propertyEditor.GroupRowHeight = 0;
            this._propertyEditor.Name = "_propertyEditor";
            this._propertyEditor.PropertyDefaultGroupValue = false;
            this._propertyEditor.PropertyDefaultValue = false;
            this._propertyEditor.PropertyDescriptionBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
            this._propertyEditor.PropertyDescriptionFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this._propertyEditor.PropertyDescriptionTitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
            this._propertyEditor.PropertyDescriptionTitleFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this._propertyEditor.PropertyNameFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._propertyEditor.PropertyObject = null;
            this._propertyEditor.PropertyRowsReadOnly = false;
            this._propertyEditor.PropertyValueFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this._propertyEditor.QuestionType = QUARORIO.Controls.PropertyControls.PropertyEditorConstants.BoolDisplayType.YesNo;
            this._propertyEditor.ResetButton = null;
            this._propertyEditor.RowHeight = 0;
            this._propertyEditor.RowsBackColor = System.Drawing.Color.White;
            this._propertyEditor.ShowAlterEditControl = false;
            this._propertyEditor.ShowDescription = true;
            this._propertyEditor.ShowDescriptionBorder = true;
            this._propertyEditor.ShowEditBorder = true;
            this._propertyEditor.ShowEditorSign = false;
            this._propertyEditor.ShowFixedDescription = false;
            this._propertyEditor.ShowPropertyEditorGroup = false;
            this._propertyEditor.ShowPropertyGridBorder = true;
            this._propertyEditor.SortByPriority = true;
            this._propertyEditor.ValidateFileFolderPath = false;
            // 
            // _ignoreOpenColorCB
            // 
            resources.ApplyResources(this._ignoreOpenColorCB, "_ignoreOpenColorCB");
            this._ignoreOpenColorCB.Name = "_ignoreOpenColorCB";
            this._ignoreOpenColorCB.UseVisualStyleBackColor = true;
            // 
            // _errorPictureBox
            // 
            resources.ApplyResources(this._errorPictureBox, "_errorPictureBox");
            this._errorPictureBox.Name = "_errorPictureBox";
            this._errorPictureBox.TabStop = false;
            // 
            // _lblValidationError
            // 
            resources.ApplyResources(this._lblValidationError, "_lblValidationError");
            this._lblValidationError.ForeColor = System.Drawing.Color.FromArgb(255, 128, 128);
            this._lblValidationError.Name = "_lblValidationError";
            // 
            // _btnFindInstr
            // 
            resources.ApplyResources(this._btnFindInstr, "_btnFindInstr");
            this._btnFindInstr.ForeColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this._btnFindInstr.Name = "_btnFindInstr";
            this._btnFindInstr.Text = QUARORIO.Dialogs.CaliWizard.QuarorioCaliWizardResources.QuarorioCaliWizardSettingsStep_btnFindInstr_Text;
            this._btnFindInstr.UseVisualStyleBackColor = true;
            // 
            // CaliCreationWizardSettingStep
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._btnFindInstr);
            this.Controls.Add(this._lblValidationError);
            this.Controls.Add(this._errorPictureBox);
            this.Controls.Add(this._ignoreOpenColorCB);
            this.Controls.Add(this._propertyEditor);
            resources.ApplyResources(this, "$this");
            this.Name = "CaliCreationWizardSettingStep";
            this.SizeChanged += new System.EventHandler(this.CaliCreationWizardSettingStep_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this._errorPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private PropertyEditor _propertyEditor;
        private CheckBox _ignoreOpenColorCB;
        private PictureBox _errorPictureBox;
        private Label _lblValidationError;
        private Button _btnFindInstr;
    }
}
