/*
 * Wizard step that shows tabs for visual-validation printing, printer settings and printer
 * maintenance, each added only when the wizard provides the matching object. Tabs are built on the
 * first InitStep after construction or ResetStep, and rebuilt whenever the wizard raises
 * OnCaliWizardChanged. The printing page's start and finish events set two flags that decide
 * whether Back and Next are enabled.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Controls;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Events;
using CPTools;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard
{
    public partial class CaliCreationWizardVisualEvaluationStep : CaliCreationWizardPageBase
    {
        #region ---------- CTOR --------------------------------------------------------------------------------------
        public CaliCreationWizardVisualEvaluationStep() : base() {
            InitializeComponent();

            // Palette colors are applied after InitializeComponent so they override the designer
            // values.
            tabChartPages.HeaderColor = ProductPalette.Current.GetColor(ProductColors.CwTabHeaderBackgroundBrush);
            tabChartPages.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.CwBackgroundBrush);
            // User painting with double buffering reduces flicker when the tabs are redrawn.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // Any change of the wizard rebuilds all tabs.
            OnCaliWizardChanged += new EventHandler<Shared.Measurement.Events.CaliWizardChangedEventArgs>(QuarorioCaliWizardPrintingStep_OnCaliWizardChanged);

            this.BackColor = System.Drawing.Color.White;
            // The fixed minimum size and the positions from the constants replace those loaded
            // from resources in InitializeComponent.
            this.MinimumSize = new System.Drawing.Size(692, 445);

            lblPrintCalibrationChart.ForeColor = QuarorioCaliWizardConstants.GroupFontColor;

            lblPrintCalibrationChart.Location = QuarorioCaliWizardConstants.QuarorioCaliWizardPrintingSteplblPrintCalibrationChartLocation;
            tabChartPages.Location = QuarorioCaliWizardConstants.QuarorioCaliWizardPrintingSteptabChartPagesLocation;
            tabChartPages.Size = QuarorioCaliWizardConstants.QuarorioCaliWizardPrintingSteptabChartPagesSize;
            tabChartPages.TabIndex = 2;
        }
        #endregion

        #region ---------- public ------------------------------------------------------------------------------------
        /// <summary>
        /// Clearing the flag makes the next InitStep rebuild the tabs and ask for a new successful
        /// print.
        /// </summary>
        public override void ResetStep()
        {
            base.ResetStep();
            _isInitialised = false;
        }
        #endregion


        #region ---------- protected ---------------------------------------------------------------------------------
        protected void CleanUp()
        {
        }
        #endregion

        #region ---------- private -----------------------------------------------------------------------------------

        /// <summary>
        /// Removes tabs one at a time at index 0 until none remain, then adds them again from the
        /// current wizard; the printing flags are left as they are.
        /// </summary>
        private void QuarorioCaliWizardPrintingStep_OnCaliWizardChanged(object sender, Shared.Measurement.Events.CaliWizardChangedEventArgs e) {
            while (tabChartPages.TabPages.Count > 0) {
                tabChartPages.RemoveTabPage(0);
            }
            InitForm();
        }

        private bool _inPrinting = false;
        private bool _printingFinished = false;
        private bool _isInitialised;

        /// <summary>
        /// Only the first call after construction or ResetStep rebuilds the tabs. Later calls, such
        /// as on returning to this step, keep the tabs and the print state and only refresh the
        /// buttons.
        /// </summary>
        public override void InitStep() {
            if (!_isInitialised) {
                _printingFinished = false;
                while (tabChartPages.TabPages.Count > 0) {
                    tabChartPages.RemoveTabPage(0);
                }

                InitForm();
                _isInitialised = true;
            }

            SetupWizardButton();
        }

        /// <summary>
        /// Tabs are added in this order: visual validation, printer settings, maintenance.
        /// </summary>
        private void InitForm() {
            //fill tabpages
            SetChartPageTabs();
            SetPrinterSettingsTab();
            SetMaintenanceTab();
        }

        private void SetChartPageTabs() {
            if (CaliWizard.VisualValidation != null) {
                // The page's status is reset before it is shown, and its printing events drive the
                // wizard buttons.
                CaliCreationWizardPrintingPage page = new CaliCreationWizardPrintingPage(CaliWizard);
                page.PrintingStarted += new EventHandler<EventArgs>(PrintingPage_PrintingStarted);
                page.PrintingFinished += new EventHandler<Shared.Measurement.Events.MeasureStepPrintedEventArgs>(PrintingPage_PrintingFinished);
                page.ResetStatus();
                tabChartPages.AddNewTab("Visual Validation Page", page);
            }
        }

        private void PrintingPage_PrintingStarted(object sender, EventArgs e) {
            _inPrinting = true;
            _printingFinished = false;
            SetupWizardButton();
        }

        /// <summary>
        /// Next becomes available only when the print reported success; a failed print leaves it
        /// disabled.
        /// </summary>
        private void PrintingPage_PrintingFinished(object sender, Shared.Measurement.Events.MeasureStepPrintedEventArgs e) {
            _inPrinting = false;
            _printingFinished = e.Success;
            SetupWizardButton();
        }

        private void SetMaintenanceTab() {
            if (CaliWizard.PrinterMaintenancePropertyObject != null) {
                tabChartPages.AddNewTab(QuarorioCaliWizardResources.QuarorioCaliWizardPrintingStep_PrintingStepTab_MaintenaceTab_Text, new QuarorioCaliWizardMaintenancePage(CaliWizard));
            }
        }

        private void SetPrinterSettingsTab() {
            if (CaliWizard.CalisetCreationSettings.PrinterCalisetBinding != null) {
                tabChartPages.AddNewTab(QuarorioCaliWizardResources.PrinterSettings, new QuarorioCaliWizardPrinterSettingsPage(CaliWizard));
            }
        }

        /// <summary>
        /// With visual validation, both buttons are locked during printing and Next also needs a
        /// finished print: a successful finished print enables Back and Next, while printing
        /// disables both. Without visual validation, Next is always enabled and Back is left
        /// untouched.
        /// </summary>
        private void SetupWizardButton() {
            if (CaliWizard.VisualValidation != null) {
                BackEnabled(!_inPrinting);
                NextEnabled(!_inPrinting && _printingFinished);
            } else {
                NextEnabled(true);
            }
        }
        #endregion



        #region ---------- override ------------------------------------------------------------------------------
        /// <summary>
        /// CleanUp and component disposal run only for an explicit Dispose, not when disposing is
        /// false.
        /// </summary>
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
        #endregion
    }
}
