/*
 * Wraps a grouped property editor that fills the page and takes its colours from the current
 * product palette. At construction it shows the controller's printer settings object.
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
    /// <summary>
    /// Tab page of the wizard that shows the printer settings of the calibration in a property
    /// editor, like QuarorioCaliWizardMaintenancePage does for the maintenance functions.
    /// </summary>
    public class QuarorioCaliWizardPrinterSettingsPage : UserControl
    {
        private IContainer components;
        private PropertyEditor _PropertyEditor;

        public QuarorioCaliWizardPrinterSettingsPage(ICaliWizardBaseController caliWizard)
        {
            InitializeComponent();
            _PropertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.WizardMenueBackColor);
            _PropertyEditor.FrameBackColor = ProductPalette.Current.GetColor(ProductColors.WizardMenueBackColor);
            _PropertyEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.WizardHelpTextBackColor);
            // The splitter is set from the editor's height at construction, before docking has
            // resized it.
            _PropertyEditor.DescriptionSplitterPosition = _PropertyEditor.Size.Height;

            // Without a printer settings object, the editor stays empty.
            if (caliWizard.PrinterSettingsPropertyObject != null)
                _PropertyEditor.PropertyObject = caliWizard.PrinterSettingsPropertyObject;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._PropertyEditor = new PropertyEditor();
            this.SuspendLayout();
            // 
            // _PropertyEditor
            // 
            this._PropertyEditor.Dock = DockStyle.Fill;
            this._PropertyEditor.BackColor = Color.White;
            this._PropertyEditor.CausesValidation = false;
            this._PropertyEditor.DescriptionBackColor = Color.White;
            this._PropertyEditor.DescriptionPanelMinSize = 80;
            this._PropertyEditor.FixedDescriptionText = QuarorioCaliWizardResources.PropertyEditor_DescriptionText;
            this._PropertyEditor.Grouped = true;
            this._PropertyEditor.GroupRowHeight = 24;
            this._PropertyEditor.Name = "_PropertyEditor";
            this._PropertyEditor.PropertyDescriptionFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this._PropertyEditor.PropertyDescriptionTitleColor = Color.FromArgb(0, 70, 185);
            this._PropertyEditor.PropertyDescriptionTitleFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this._PropertyEditor.PropertyNameFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this._PropertyEditor.PropertyValueFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this._PropertyEditor.RowHeight = 24;
            this._PropertyEditor.ShowDescription = true;
            this._PropertyEditor.ShowEditBorder = true;
            this._PropertyEditor.ShowEditorSign = true;
            this._PropertyEditor.ShowFixedDescription = true;
            // 
            // QuarorioCaliWizardPrinterSettingsPage
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this._PropertyEditor);
            this.Name = "QuarorioCaliWizardPrinterSettingsPage";
            this.ResumeLayout(false);
        }
    }
}
