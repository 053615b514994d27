/*
 * Shows one printer's workflow print settings in a read-only property grid. The constructor sets
 * up the editor, applies palette colours, then calls FillPropertyGrid. FillPropertyGrid builds a
 * PrinterWorkflowSettings from the printer's type, loads the workflow's stored calibration XML and
 * paper values for the printer id into it, and hands it to the editor as a property page. The
 * built object stays in _printer, where callers can read it through PrinterWorkflowSettings or
 * compare it with another one. F1 opens context help, and Dispose detaches the page from the
 * editor.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.Localized.Resources;
using QUARORIO.CP.Printer;
using BasicTools.Help;

namespace QUARORIO.CP.ExportImportGUI.Workflow.PrintSettings
{
    [QUARORIO.Tools.Attributes.QUARORIOContextHelp("34")] // WORKFLOW_ADVANCED_PRINTER_SETTINGS
    public partial class WFAdvancedPrinterSettingsViewControl : QUARORIO.Dialogs.QuarorioPersistentUserControl
    {
        /// <summary>
        /// Group names passed to the property page; FillPropertyGrid's groups array picks which of
        /// them go in.
        /// </summary>
        private const string PAPER_GROUP_STR = "WfPaper";
        private const string SHEET_PAPER_GROUP_STR = "WfSheetPaper";
        private const string ROLL_PAPER_GROUP_STR = "WfRollPaper";
        private const string HORIZONTAL_BORDERLESS_STR = "WfHorizontalBorderless";
        private const string HORIZONTAL_BORDERLESS_READONLY_STR = "WfHorizontalBorderlessReadonly";
        private const string VERTICAL_BORDERLESS_READONLY_STR = "WfVerticalBorderlessReadonly";
        private const string VERTICAL_BORDERLESS_STR = "WfVerticalBorderless";
        private const string HARDWARE_EX_GROUP_STR = "HardwareEx";
        private const string SETTINGS_EX_GROUP_STR = "Settings";
        private const string PROCESSING_EX_GROUP_STR = "Processing";
        private const string MARGINS_GROUP_STR = "WfMargins";
        /// <summary>
        /// Section names for the sections array, passed in the order Paper, Margins, Advanced,
        /// Printer.
        /// </summary>
        private const string PAPER_CATORGARY_STR = "Paper";
        private const string MARGINS_CATORGARY_STR = "Margins (Unprintable Area)";
        private const string ADVANCED_CATORGARY_STR = "Advanced";
        private const string PRINTER_CATORGARY_STR = "Printer";
        private const string PRINTER_XML_START = "<Printer>";
        private const string PRINTER_XML_END = "</Printer>";
        private const string HARDWARE_XML_STR = "Hardware";
        private const string SETTINGS_XML_STR = "Settings";
        private const string EXTRA_XML_STR = "Extra";
        /// <summary>
        /// Null until FillPropertyGrid runs in the constructor, which sets it to a newly built
        /// instance.
        /// </summary>
        private PrinterWorkflowSettings _printer;

        /// <summary>
        /// Returns the same instance the editor displays, not a copy.
        /// </summary>
        public PrinterWorkflowSettings PrinterWorkflowSettings
        {
            get { return _printer; }
        }

        /// <summary>
        /// InitializeComponent must run first because Init and FillPropertyGrid use the editor
        /// field it creates. workflow.WFPrinterSettings must hold an entry for printerId, since
        /// FillPropertyGrid indexes it repeatedly.
        /// </summary>
        public WFAdvancedPrinterSettingsViewControl(QUARORIO.CPTypes.System.ICPSystem cpSystem, QUARORIO.Types.IWorkflow workflow, Guid printerId)
        {
            InitializeComponent();

            Init();

            RefreshControls(cpSystem, workflow, printerId);
            
            // Set after the designer resources were applied, so the localized text replaces the
            // designer's fixed "Information" string.
            mAdvancedPrinterSettingsPropertyEditor.FixedDescriptionText = QUARORIO.Localized.Resources.Properties.Resources.PropertyEditor_InformationText;
            // Uses the editor's height as laid out by the designer resources at this point.
            mAdvancedPrinterSettingsPropertyEditor.DescriptionSplitterPosition = this.mAdvancedPrinterSettingsPropertyEditor.Size.Height;
        }

        /// <summary>
        /// Replaces the designer's hard-coded colours with the current product palette. The
        /// description background takes the same palette entry as the alternating rows.
        /// </summary>
        private void Init()
        {
            //
            // - Setup Colors
            //
            mAdvancedPrinterSettingsPropertyEditor.AlternatingRowBackColor = ProductPalette.Current.GetColor(ProductColors.PropertyGridAlternateRowBackground);
            mAdvancedPrinterSettingsPropertyEditor.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.PropertyGridCategoryBackground);
            mAdvancedPrinterSettingsPropertyEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.PropertyGridAlternateRowBackground);
        }
        
        /// <summary>
        /// Only Dispose calls this, on its disposing path.
        /// </summary>
        private void CleanUp()
        {
            //— 
            //   The cleanup method should be called if the view gets removed from the logic.
            // — 
            mAdvancedPrinterSettingsPropertyEditor.PropertyObject = null;
        }
        
        /// <summary>
        /// Returns true when either argument or _printer is null, so a missing side counts as
        /// equal. Otherwise the two GetXML strings must match, and then the four margins,
        /// WfPaperSize and WfUseLoadedPaperSize are compared one by one. Example: identical XML but
        /// top margins of 5 and 6 gives false at the first field check.
        /// </summary>
        public bool ComparePrinterWorkflowSettingsIsEquals(PrinterWorkflowSettings printer)
        {
            if (_printer != null && printer != null)
            {
                string xml1 = this._printer.GetXML();
                string xml2 = printer.GetXML();
                if (xml1.Equals(xml2))
                {
                    if (this._printer.CurrentWorkflowSettings.WfTopMargin != printer.CurrentWorkflowSettings.WfTopMargin)
                        return false;
                    if (this._printer.CurrentWorkflowSettings.WfBottomMargin != printer.CurrentWorkflowSettings.WfBottomMargin)
                        return false;
                    if (this._printer.CurrentWorkflowSettings.WfLeftMargin != printer.CurrentWorkflowSettings.WfLeftMargin)
                        return false;
                    if (this._printer.CurrentWorkflowSettings.WfRightMargin != printer.CurrentWorkflowSettings.WfRightMargin)
                        return false;
                    if (this._printer.CurrentWorkflowSettings.WfPaperSize != printer.CurrentWorkflowSettings.WfPaperSize)
                        return false;
                    if (this._printer.CurrentWorkflowSettings.WfUseLoadedPaperSize != printer.CurrentWorkflowSettings.WfUseLoadedPaperSize)
                        return false;
                }
                else
                    return false;
            }
            // Reached when both sides matched on every check, or when a null skipped all the
            // checks.
            return true;
        }

        /// <summary>
        /// Sets the back colour of every editor row at once. The caller chooses the colour and must
        /// pass another value to clear it.
        /// </summary>
        public void HighlightPrinterSettingsPropertyEditor(System.Drawing.Color color)
        {
            mAdvancedPrinterSettingsPropertyEditor.RowsBackColor = color;   
        }
        
        /// <summary>
        /// Couples the property page with the settings object it wraps. FillPropertyGrid stores one
        /// in the editor's Tag, so code holding the editor can reach both.
        /// </summary>
        internal class PageBindingPair
        {
            private QUARORIO.Tools.Attributes.QUARORIOPropertyPage _page;
            private PrinterWorkflowSettings _object;

            public PageBindingPair( QUARORIO.Tools.Attributes.QUARORIOPropertyPage page, PrinterWorkflowSettings obj )
            {
                _object = obj;
                _page = page;
            }

            public QUARORIO.Tools.Attributes.QUARORIOPropertyPage Page
            {
                get { return _page; }
            }

            public PrinterWorkflowSettings WorkflowSettings
            {
                get { return _object; }
            }
        }

        #region Private Functions
        
        /// <summary>
        /// Delegates straight to FillPropertyGrid.
        /// </summary>
        private void RefreshControls(QUARORIO.CPTypes.System.ICPSystem cpSystem, QUARORIO.Types.IWorkflow workflow, Guid printerId)
        {
            FillPropertyGrid(cpSystem, workflow, printerId);
        }
        
        /// <summary>
        /// Builds a new _printer on each call, so any earlier instance is no longer the one shown.
        /// </summary>
        private void FillPropertyGrid(QUARORIO.CPTypes.System.ICPSystem cpSystem, QUARORIO.Types.IWorkflow workflow, Guid printerId)
        {
            string[] groups = new string[] { SHEET_PAPER_GROUP_STR
                                           ,ROLL_PAPER_GROUP_STR
                                           ,PAPER_GROUP_STR
                                           ,MARGINS_GROUP_STR
                                           ,PROCESSING_EX_GROUP_STR
                                           ,HORIZONTAL_BORDERLESS_READONLY_STR
                                           ,VERTICAL_BORDERLESS_READONLY_STR
                                           ,HARDWARE_EX_GROUP_STR
                                           ,SETTINGS_XML_STR};

            string[] sections = new string[] {PAPER_CATORGARY_STR
                                             ,MARGINS_CATORGARY_STR
                                            ,ADVANCED_CATORGARY_STR
                                            ,PRINTER_CATORGARY_STR};
            
            Type resourceType = ResourceTypes.GetPrinterPropertiesRessourceType();

            // The printer pool maps printerId to a printer type ID, and the type pool creates the
            // settings object for that type.
            _printer = cpSystem.SystemPools.PrinterTypePool.CreatePrinterWorkflowSettingsFromType(cpSystem.SystemPools.PrinterPool.GetPrinterTypeID(printerId));
            // Gives the media a fresh printer-type settings object for the same type before any
            // stored values are loaded.
            _printer.Media.PrinterTypeSettings = cpSystem.SystemPools.PrinterTypePool.GetNewPrinterTypeSettings(cpSystem.SystemPools.PrinterPool.GetPrinterTypeID(printerId));
            // Loads the workflow's stored media ID and the hardware, settings and advanced
            // calibration parts for this printer.
            _printer.SetXml(workflow.WFPrinterSettings[printerId].MediaID,
                            workflow.WFPrinterSettings[printerId].CalibrationSet.Hardware,
                            workflow.WFPrinterSettings[printerId].CalibrationSet.Settings,
                            workflow.WFPrinterSettings[printerId].CalibrationSet.PrinterAdvanced);
            // These paper values are assigned after SetXml. As a result, the object holds the
            // workflow's stored paper size, orientation, fixed length, borderless flags and
            // margins, whatever SetXml set for them.
            _printer.Media.PaperSize = workflow.WFPrinterSettings[printerId].PaperSize;
            _printer.CurrentWorkflowSettings.WfPaperOrientation = workflow.WFPrinterSettings[printerId].PaperSettings.PaperOrientation;
            _printer.CurrentWorkflowSettings.WfUseFixedLength = workflow.WFPrinterSettings[printerId].PaperSettings.FixedLength;
            _printer.CurrentWorkflowSettings.WfFixedLength = workflow.WFPrinterSettings[printerId].PaperSettings.FixedLengthSize;
            _printer.CurrentWorkflowSettings.WfHorizontalBorderless = workflow.WFPrinterSettings[printerId].PaperSettings.HorizontalBorderless;
            _printer.CurrentWorkflowSettings.WfVerticalBorderless = workflow.WFPrinterSettings[printerId].PaperSettings.VerticalBorderless;
            _printer.CurrentWorkflowSettings.WfLeftMargin = workflow.WFPrinterSettings[printerId].PaperSettings.LeftMargin;
            _printer.CurrentWorkflowSettings.WfRightMargin = workflow.WFPrinterSettings[printerId].PaperSettings.RightMargin;
            _printer.CurrentWorkflowSettings.WfTopMargin = workflow.WFPrinterSettings[printerId].PaperSettings.TopMargin;
            _printer.CurrentWorkflowSettings.WfBottomMargin = workflow.WFPrinterSettings[printerId].PaperSettings.BottomMargin;
            //
            // - Create the property editor page object.
            //
            QUARORIO.Tools.Attributes.QUARORIOPropertyPage propertyGridPage = new QUARORIO.Tools.Attributes.QUARORIOPropertyPage(new object[] { _printer }, resourceType, sections, false, groups);

            PageBindingPair pair = new PageBindingPair(propertyGridPage, _printer);

            // The view only displays settings, so every row is made read-only.
            mAdvancedPrinterSettingsPropertyEditor.PropertyRowsReadOnly = true;
            mAdvancedPrinterSettingsPropertyEditor.Tag = pair;

            //
            // - Fill the page with prepared object.
            //
            mAdvancedPrinterSettingsPropertyEditor.PropertyObject = propertyGridPage;
        }

        /// <summary>
        /// Catches F1 before child controls handle it. Returning true marks the key as handled, and
        /// all other keys go to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                var helpInstance = global::BasicTools.Help.QuarorioRipHelp.Instance;
                // Passes this control, which carries the class's context-help attribute.
                helpInstance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        /// <summary>
        /// CleanUp and components.Dispose run only on the disposing path and only when components
        /// is not null. The base disposal always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                CleanUp();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
