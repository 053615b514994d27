/*
 * Shows the calibration wizard's printer maintenance settings in a single property editor.
 * InitializeComponent builds the editor with fixed colours and fonts, and the constructor then
 * replaces some of those colours with the current product palette.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.Shared.Measurement;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.Dialogs.CaliWizard
{
    public class QuarorioCaliWizardMaintenancePage : UserControl
    {
        private IContainer components;
        private PropertyEditor _PropertyEditor;

        public QuarorioCaliWizardMaintenancePage(ICaliWizardBaseController caliWizard)
        {
            InitializeComponent();
            // These palette colours overwrite the fixed RGB values from InitializeComponent, so
            // they must be set after it runs.
            _PropertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.WizardMenueBackColor);
            _PropertyEditor.FrameBackColor = ProductPalette.Current.GetColor(ProductColors.WizardMenueBackColor);

            _PropertyEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.WizardHelpTextBackColor);
            // Uses the editor height as resized by the applied resources.
            _PropertyEditor.DescriptionSplitterPosition = _PropertyEditor.Size.Height;

            // When this is null, the editor keeps the null PropertyObject assigned in
            // InitializeComponent.
            if (caliWizard.PrinterMaintenancePropertyObject != null)
                _PropertyEditor.PropertyObject = caliWizard.PrinterMaintenancePropertyObject;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuarorioCaliWizardMaintenancePage));
            Font verdanaFont11 = null;
            this._PropertyEditor = new PropertyEditor();
            this.SuspendLayout();
            // 
            // _PropertyEditor
            // 
            this._PropertyEditor.AlternatingRowBackColor = Color.Empty;
            resources.ApplyResources(this._PropertyEditor, "_PropertyEditor");
            this._PropertyEditor.BackColor = Color.White;
            this._PropertyEditor.BrowseIcon = null;
            this._PropertyEditor.CategoryBackColor = Color.FromArgb(181, 203, 224);
            this._PropertyEditor.CausesValidation = false;
            this._PropertyEditor.CheckBoxOnLeft = false;
            this._PropertyEditor.ComboBoxIcon = null;
            this._PropertyEditor.DescriptionBackColor = Color.White;
            this._PropertyEditor.DescriptionPanelMinSize = 80;
            this._PropertyEditor.DoubleRowColor = false;
            this._PropertyEditor.EditableLists = false;
            this._PropertyEditor.FileFolderEditable = false;
            this._PropertyEditor.FilterNumberTypes = false;
            this._PropertyEditor.FixedDescriptionText = QuarorioCaliWizardResources.PropertyEditor_DescriptionText;
            this._PropertyEditor.FrameBackColor = Color.FromArgb(181, 203, 224);
            this._PropertyEditor.Grouped = true;
            this._PropertyEditor.GroupRowHeight = 24;
            this._PropertyEditor.Name = "_PropertyEditor";
            this._PropertyEditor.PropertyDescriptionBackColor = Color.FromArgb(239, 239, 239);
            verdanaFont11 = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this._PropertyEditor.PropertyDescriptionFont = verdanaFont11;
            this._PropertyEditor.PropertyDescriptionTitleColor = Color.FromArgb(0, 70, 185);
            this._PropertyEditor.PropertyDescriptionTitleFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this._PropertyEditor.PropertyNameFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this._PropertyEditor.PropertyObject = null;
            this._PropertyEditor.PropertyRowsReadOnly = false;
            this._PropertyEditor.PropertyValueFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this._PropertyEditor.QuestionType = default(PropertyEditorConstants.BoolDisplayType);
            this._PropertyEditor.ResetButton = null;
            this._PropertyEditor.RowHeight = 24;
            this._PropertyEditor.ShowAlterEditControl = false;
            this._PropertyEditor.ShowDescription = true;
            this._PropertyEditor.ShowDescriptionBorder = false;
            this._PropertyEditor.ShowEditBorder = true;
            this._PropertyEditor.ShowEditorSign = true;
            this._PropertyEditor.ShowFixedDescription = true;
            this._PropertyEditor.ShowPropertyGridBorder = false;
            this._PropertyEditor.ValidateFileFolderPath = false;
            // 
            // QuarorioCaliWizardMaintenancePage
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this._PropertyEditor);
            resources.ApplyResources(this, "$this");
            this.Name = "QuarorioCaliWizardMaintenancePage";
            this.ResumeLayout(false);
        }
    }
}
