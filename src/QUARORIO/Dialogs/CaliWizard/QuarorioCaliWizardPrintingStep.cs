/*
 * Builds one tab per chart page of the controller's measure step, each holding a printing page. It
 * does this the first time it is shown after a reset or a controller change. A page's start event
 * disables Back and Next and is forwarded. The controller's OnPrinted event records the printed
 * page, re-enables Back, recomputes Next and forwards the end of the print. _printedPages is the
 * shared state and is locked wherever it is read or written.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// The printing step of the cali wizard: one tab with a printing page for each page of the
    /// test chart. It reports when a print starts and when it ends, and enables Next once every
    /// page of the chart has been printed successfully.
    /// </summary>
    public class QuarorioCaliWizardPrintingStep : BaseCaliWizardStep
    {
        private readonly BaseCaliWizardForm _caliWizardForm;
        private readonly bool _isWhiteLinearization;
        /// <summary>
        /// Holds each chart page at most once. Only successful prints that carry a chart page are
        /// added.
        /// </summary>
        private readonly List<IChartPage> _printedPages = new List<IChartPage>();
        private readonly TabControl _tabChartPages;
        /// <summary>
        /// Cleared by ResetStep and by a controller change, so the next InitStep rebuilds the tabs
        /// from the current chart.
        /// </summary>
        private bool _isInitialised;

        public event EventHandler<QuarorioCaliWizardPrintingStartedEventArgs> OnQuarorioCaliWizardPrintingStarted;
        public event EventHandler<QuarorioCaliWizardPrintingEndedEventArgs> OnQuarorioCaliWizardPrintingEnded;

        public QuarorioCaliWizardPrintingStep(BaseCaliWizardForm caliWizardForm, bool isWhiteLinearization)
        {
            _caliWizardForm = caliWizardForm;
            _isWhiteLinearization = isWhiteLinearization;
            _tabChartPages = new TabControl();
            _tabChartPages.Dock = DockStyle.Fill;
            Controls.Add(_tabChartPages);
            // Rewires OnPrinted whenever the form assigns a controller.
            OnCaliWizardChanged += QuarorioCaliWizardPrintingStep_OnCaliWizardChanged;
        }

        public override void InitStep()
        {
            base.InitStep();
            // Without a controller, measure step or chart, no tabs are built, and SetNextButton
            // then disables Next.
            if (!_isInitialised && CaliWizard != null && CaliWizard.MeasureStep != null && CaliWizard.MeasureStep.Chart != null)
            {
                _tabChartPages.TabPages.Clear();
                foreach (IChartPage chartPage in CaliWizard.MeasureStep.Chart.Pages)
                {
                    QuarorioCaliWizardPrintingPage page = new QuarorioCaliWizardPrintingPage(_caliWizardForm, CaliWizard, _isWhiteLinearization);
                    page.ChartPage = chartPage;
                    // HasPrint is copied once, when the page is made.
                    page.HasPrint = CaliWizard.MeasureStep.HasPrint;
                    page.Dock = DockStyle.Fill;
                    // Only the start of a print is taken from the page. The end arrives through
                    // the controller's OnPrinted.
                    page.OnQuarorioCaliWizardPrintingStarted += Page_OnQuarorioCaliWizardPrintingStarted;
                    TabPage tab = new TabPage(chartPage.Name);
                    tab.Controls.Add(page);
                    _tabChartPages.TabPages.Add(tab);
                }
                _isInitialised = true;
            }
            SetNextButton();
        }

        public override void ResetStep()
        {
            base.ResetStep();
            // Tabs are kept here and only have their status reset. The next InitStep rebuilds them
            // because this flag is cleared.
            _isInitialised = false;
            lock (_printedPages)
            {
                _printedPages.Clear();
            }
            foreach (TabPage tab in _tabChartPages.TabPages)
            {
                foreach (Control page in tab.Controls)
                {
                    if (page is QuarorioCaliWizardPrintingPage)
                    {
                        ((QuarorioCaliWizardPrintingPage)page).ResetStatus();
                    }
                }
            }
        }

        private void QuarorioCaliWizardPrintingStep_OnCaliWizardChanged(object sender, CaliWizardChangedEventArgs e)
        {
            if (CaliWizard != null)
            {
                // Removing before adding keeps a single subscription when the same controller is
                // assigned again.
                CaliWizard.OnPrinted -= CaliWizard_OnPrinted;
                CaliWizard.OnPrinted += CaliWizard_OnPrinted;
            }
            _isInitialised = false;
        }

        private void Page_OnQuarorioCaliWizardPrintingStarted(object sender, QuarorioCaliWizardPrintingStartedEventArgs e)
        {
            BackEnabled(false);
            NextEnabled(false);
            if (OnQuarorioCaliWizardPrintingStarted != null)
            {
                OnQuarorioCaliWizardPrintingStarted(this, e);
            }
        }

        private void CaliWizard_OnPrinted(object sender, CaliWizardPrintedEventArgs e)
        {
            // A failed print, or one without a chart page, is not recorded. Back is still
            // re-enabled and Next re-evaluated below.
            if (e.Success && e.ChartPage != null)
            {
                lock (_printedPages)
                {
                    if (!_printedPages.Contains(e.ChartPage))
                    {
                        _printedPages.Add(e.ChartPage);
                    }
                }
            }
            BackEnabled(true);
            SetNextButton();
            if (OnQuarorioCaliWizardPrintingEnded != null)
            {
                OnQuarorioCaliWizardPrintingEnded(this, new QuarorioCaliWizardPrintingEndedEventArgs(e.Success, e.Message));
            }
        }

        /// <summary>
        /// Next is enabled when the chart needs no print or every page of it has been printed.
        /// </summary>
        private void SetNextButton()
        {
            // For example, with chart pages A and B and only A recorded, allPrinted turns false at
            // B; once B is printed, Next is enabled. Recorded pages that are not in the current
            // chart do not count.
            if (CaliWizard == null || CaliWizard.MeasureStep == null || CaliWizard.MeasureStep.Chart == null)
            {
                NextEnabled(false);
                return;
            }
            if (!CaliWizard.MeasureStep.HasPrint)
            {
                NextEnabled(true);
                return;
            }
            bool allPrinted = true;
            lock (_printedPages)
            {
                foreach (IChartPage chartPage in CaliWizard.MeasureStep.Chart.Pages)
                {
                    if (!_printedPages.Contains(chartPage))
                    {
                        allPrinted = false;
                        break;
                    }
                }
            }
            NextEnabled(allPrinted);
        }
    }
}
