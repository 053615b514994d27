/*
 * Runs a multi-step spot colour iteration wizard with these steps in order: printer selection,
 * proof standard, spot colour selection, spot colour matching, and then the iteration itself. A
 * cancel page can be reached from every step. The constructor builds the pages with settings
 * restored from the application configuration, links them on a WizardController, and lets its
 * WizardItemChanged event swap each page into the content panel and set the buttons. Initialise
 * must follow construction: it hands the ISpotColorIterationController to every page and applies
 * the stored gamut tolerances. Leaving the match page with Next saves the chosen settings and
 * starts the iteration.
 */
using BasicTools.Logging;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Wizard.SpotColorIteration.Pages;
using QUARORIO.CP.Wizard.SpotColorIteration.Persistence;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.SDK.Controls;
using QUARORIO.SDK.WizardFramework;
using System;
using System.Windows.Forms;

namespace QUARORIO.CP.Wizard.SpotColorIteration {
    public partial class SpotColorSetIterationWizard : WizardBase {
        #region Private Members

        /// <summary>
        /// Set by Initialise and read without null checks by the button, page-event and FormClosing
        /// handlers.
        /// </summary>
        private ISpotColorIterationController _controller;

        private WizardController _wizardCtrl;

        private IWizardItem _selectPrinterItem;
        private IWizardItem _selectSpotColorsItem;
        private IWizardItem _selectProofStandardItem;
        private IWizardItem _matchSpotColorItem;
        private IWizardItem _matchSpotColorIterationItem;
        private IWizardItem _cancelItem;

        /// <summary>
        /// Holds the last step shown other than the cancel page. Resume returns to it, and the spot
        /// colour and standard change handlers act only when their page is this step.
        /// </summary>
        private IWizardItem _currentWizardItem;

        private SelectPrinterPage _selectPrinterPage;
        private SelectSpotColorsPage _selectSpotColorsPage;
        private SelectProofStandardPage _selectProofStandardPage;
        private MatchSpotColorsPage _matchSpotColorsPage;
        private CancelPage _cancelPage;
        private MatchSpotColorsIterationPage _matchSpotColorIterationPage;
        /// <summary>
        /// A shared persistence instance: CreatePages restores page settings from it and
        /// SavePersistence stores settings through it.
        /// </summary>
        private SpotColorIterationPersistence _spotColorIterationPersistence;
        #endregion

        #region Constructors

        public SpotColorSetIterationWizard() {
            InitializeComponent();

            _wizardCtrl = new WizardController();

            // Assigned before CreatePages, which reads the restored page data from it.
            _spotColorIterationPersistence = SpotColorIterationPersistence.Instance;

            CreatePages();

            // Items must exist before they are linked, and the links must exist before
            // StartWizard.
            MapPreviousAndNextSteps();


            _wizardCtrl.WizardItemChanged += new EventHandler<WizardItemEventArgs>(_wizardCtrl_WizardItemChanged);
            _wizardCtrl.WizardFinished += new EventHandler<EventArgs>(_wizardCtrl_WizardFinished);
            _wizardCtrl.StartWizard();

            // The divider colour follows the product palette, and with flat buttons the gradient
            // end matches it.
            _dividerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.ButtonSplitterColor);
            if (ProductPalette.Current.UseFlatButtons) {
                _dividerPanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.ButtonSplitterColor);
            }
        }
        #endregion

        public void Initialise(ISpotColorIterationController controller) {
            _controller = controller;
            // The form title is used as a format string, so a {0} placeholder in it is replaced by
            // the spot colour name; a title without one stays unchanged.
            this.Text = string.Format(this.Text, _controller.SpotColorName);
            // The controller must also implement IDialogController, or this cast throws
            // InvalidCastException.
            this.Icon = ((IDialogController)_controller).ProductIcon;

            _selectPrinterPage.Initialise(controller);
            _selectSpotColorsPage.Initialise(controller);
            _selectProofStandardPage.Initialise(controller);
            _matchSpotColorsPage.Initialise(controller);
            _cancelPage.Initialise();
            _matchSpotColorIterationPage.Initialise(controller);
            // Runs after the pages are initialised and may overwrite the controller's gamut
            // tolerances and dummy flag with stored values.
            CheckPersistence();
        }

        #region Private Methods

        /// <summary>
        /// Every page except the iteration and cancel pages gets its persisted data before it is
        /// wrapped in an item. Only the printer item is created with the extra true flag.
        /// </summary>
        private void CreatePages() {
            _selectPrinterPage = new SelectPrinterPage();
            _selectPrinterPage.PersistenceData = _spotColorIterationPersistence.RestoreSelectPrinterPagePersistenceDataFromAppConfig();
            _selectPrinterPage.Dock = System.Windows.Forms.DockStyle.Fill;
            _selectPrinterItem = _wizardCtrl.CreateWizardItem(_selectPrinterPage, true);
            _selectPrinterItem.CancelButtonContext = WizardButtonContext.Cancel;
            _selectPrinterItem.NextButtonContext = WizardButtonContext.Next;
            _selectPrinterItem.BackButtonContext = WizardButtonContext.Hide;
            // A change in printer settings decides Next from the controller's gamut file
            // availability.
            _selectPrinterPage.PrintSettingsChanged += new EventHandler(_selectPrinterPage_PrintSettingsChanged);

            _selectSpotColorsPage = new SelectSpotColorsPage();
            _selectSpotColorsPage.PersistenceData = _spotColorIterationPersistence.RestoreSelectSpotColorsPagePersistenceDataFromAppConfig();
            _selectSpotColorsPage.Dock = System.Windows.Forms.DockStyle.Fill;
            _selectSpotColorsItem = _wizardCtrl.CreateWizardItem(_selectSpotColorsPage);
            _selectSpotColorsItem.CancelButtonContext = WizardButtonContext.Cancel;
            _selectSpotColorsItem.BackButtonContext = WizardButtonContext.Previous;
            _selectSpotColorsItem.NextButtonContext = WizardButtonContext.Next;
            _selectSpotColorsPage.SelectedSpotColorsChanged += new EventHandler(_selectSpotColorsPage_SelectedSpotColorsChanged);
            // When loading finishes, the selection check runs again, so Next matches the colours
            // selected once loading ends.
            _selectSpotColorsPage.SpotColorsLoaded += new EventHandler(_selectSpotColorsPage_SpotColorsLoaded);

            _selectProofStandardPage = new SelectProofStandardPage();
            _selectProofStandardPage.PersistenceData = _spotColorIterationPersistence.RestoreSelectProofStandardPagePersistenceDataFromAppConfig();
            _selectProofStandardPage.Dock = System.Windows.Forms.DockStyle.Fill;
            _selectProofStandardPage.SelectedStandardChanged += new EventHandler(_selectProofStandardPage_SelectedStandardChanged);
            _selectProofStandardItem = _wizardCtrl.CreateWizardItem(_selectProofStandardPage);
            _selectProofStandardItem.CancelButtonContext = WizardButtonContext.Cancel;
            _selectProofStandardItem.BackButtonContext = WizardButtonContext.Previous;
            _selectProofStandardItem.NextButtonContext = WizardButtonContext.Next;

            _matchSpotColorsPage = new MatchSpotColorsPage();
            _matchSpotColorsPage.PersistenceData = _spotColorIterationPersistence.RestoreMatchSpotColorsPagePersistenceDataFromAppConfig();
            _matchSpotColorsPage.Dock = System.Windows.Forms.DockStyle.Fill;
            _matchSpotColorItem = _wizardCtrl.CreateWizardItem(_matchSpotColorsPage);
            _matchSpotColorItem.CancelButtonContext = WizardButtonContext.Cancel;
            _matchSpotColorItem.BackButtonContext = WizardButtonContext.Previous;
            _matchSpotColorItem.NextButtonContext = WizardButtonContext.Next;

            _matchSpotColorIterationPage = new MatchSpotColorsIterationPage();
            _matchSpotColorIterationPage.Dock = System.Windows.Forms.DockStyle.Fill;
            _matchSpotColorIterationItem = _wizardCtrl.CreateWizardItem(_matchSpotColorIterationPage);
            _matchSpotColorIterationItem.CancelButtonContext = WizardButtonContext.Cancel;
            _matchSpotColorIterationItem.BackButtonContext = WizardButtonContext.Hide;
            // Both Back and Next are hidden here, so the page is left through Cancel or its
            // OnCloseWizard event.
            _matchSpotColorIterationItem.NextButtonContext = WizardButtonContext.Hide;
            _matchSpotColorIterationPage.OnCloseWizard += new EventHandler(_matchSpotColorIterationPage_OnCloseWizard);

            _cancelPage = new CancelPage();
            _cancelPage.Dock = System.Windows.Forms.DockStyle.Fill;
            _cancelItem = _wizardCtrl.CreateWizardItem(_cancelPage);
            // The cancel page offers Back, labelled Resume, and a silent close through Cancel; its
            // Next stays disabled.
            _cancelItem.BackButtonContext = WizardButtonContext.Previous;
            _cancelItem.CancelButtonContext = WizardButtonContext.CloseSilent;
        }

        private void MapPreviousAndNextSteps() {
            // The forward order is printer, proof standard, spot colours, match, iteration, which
            // differs from the creation order. Each step also gets a next link to the cancel item,
            // and the cancel item gets a previous link back to that step.
            _wizardCtrl.CreateWizardItemLinks(_selectPrinterItem, _selectProofStandardItem); // 0
            _wizardCtrl.CreateNextItemLink(_selectPrinterItem, _cancelItem);
            _wizardCtrl.CreatePreviousItemLink(_cancelItem, _selectPrinterItem);

            _wizardCtrl.CreateWizardItemLinks(_selectProofStandardItem, _selectSpotColorsItem); // 1
            _wizardCtrl.CreateNextItemLink(_selectProofStandardItem, _cancelItem);
            _wizardCtrl.CreatePreviousItemLink(_cancelItem, _selectProofStandardItem);


            _wizardCtrl.CreateWizardItemLinks(_selectSpotColorsItem, _matchSpotColorItem);  // 2
            _wizardCtrl.CreateNextItemLink(_selectSpotColorsItem, _cancelItem);
            _wizardCtrl.CreatePreviousItemLink(_cancelItem, _selectSpotColorsItem);


            _wizardCtrl.CreateWizardItemLinks(_matchSpotColorItem, _matchSpotColorIterationItem);  // 3
            _wizardCtrl.CreateNextItemLink(_matchSpotColorItem, _cancelItem);
            _wizardCtrl.CreatePreviousItemLink(_cancelItem, _matchSpotColorItem);

            // The iteration step has no forward step, only the cancel links.
            _wizardCtrl.CreateNextItemLink(_matchSpotColorIterationItem, _cancelItem);
            _wizardCtrl.CreatePreviousItemLink(_cancelItem, _matchSpotColorIterationItem);
        }

        /// <summary>
        /// Collects the current choices as name/value strings and stores them in one call at the
        /// end. Any exception while reading them, such as a null selected item or a chart tag that
        /// is not a ChartDataXMLEntry, is logged and nothing is stored.
        /// </summary>
        private void SavePersistence() {
            try {
                SpotColorIterationPersistenceData spotColorIterationPersistenceData = new SpotColorIterationPersistenceData();

                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "Printer",
                        _controller.SelectedPrinterItem.ID.ToString());

                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "PrintSettings",
                        _controller.SelectedCaliContainerBindingItem.ID.ToString());

                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "IsDotProofMode",
                        _controller.IsDotProofMode.ToString());

                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "ChartID",
                        ((_controller.SelectedChartItem.Tag as CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXMLEntry).ID.Value).ToString());

                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "ColorTolerance",
                        _controller.IterationTolerance.ToString());

                // The difference method is stored as its integer value, not its name.
                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "ColorDifferenceFormula",
                        ((int)_controller.SelectedDifferenceMethod).ToString());

                // Manual optimisation mode is read from the match page, not from the controller.
                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "IsManualOptimizationMode",
                        (_matchSpotColorsPage.IsManualOptimizationMode).ToString());

                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "MaximumNumberOfCycles",
                        _controller.IterationCycles.ToString());

                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "ProofStandard",
                        _controller.SelectedStandard.ID.ToString());

                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "GamutLowerTolerance",
                        _controller.GamutLowerTolerance.ToString());

                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "GamutUpperTolerance",
                        _controller.GamutUpperTolerance.ToString());

                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "IsDummyAvailable",
                        _controller.IsDummyAvailable.ToString());

                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(
                        "SpotcolorName",
                        _controller.SpotColorName);

                // The spot colour items are added through a separate overload.
                spotColorIterationPersistenceData.AddIterationWizardPersistenceData(_controller.SpotColorItems);

                _spotColorIterationPersistence.StoreIterationWizardPersistenceDataToConfigurationFile(spotColorIterationPersistenceData);
            }
            catch (Exception ex) {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Reads the stored gamut tolerances and dummy flag and applies each one that is present; a
        /// missing key leaves the controller value as it is.
        /// </summary>
        private void CheckPersistence() {
            SpotColorIterationPersistenceData spotColorIterationPersistenceData = _spotColorIterationPersistence.RestoreGamutTolerancesPersistenceDataFromAppConfig();

            if (spotColorIterationPersistenceData != null) {
                var puper = spotColorIterationPersistenceData.IterationWizardPersistenceData;

                if (puper != null && puper.Count > 0) {
                    if (puper.ContainsKey("GamutLowerTolerance")) {
                        double lowerTolerance = _controller.GamutLowerTolerance;
                        double.TryParse(puper["GamutLowerTolerance"], out lowerTolerance);
                        // A stored -1 keeps the current controller value: for example, "2.5" sets
                        // the lower tolerance to 2.5, while "-1" changes nothing.
                        if(lowerTolerance != -1) {
                            _controller.GamutLowerTolerance = lowerTolerance;
                        }
                    }

                    if (puper.ContainsKey("GamutUpperTolerance")) {
                        double upperTolerance = _controller.GamutUpperTolerance;
                        double.TryParse(puper["GamutUpperTolerance"], out upperTolerance);
                        if (upperTolerance != -1) {
                            _controller.GamutUpperTolerance = upperTolerance;
                        }
                    }

                    if (puper.ContainsKey("IsDummyAvailable")) {
                        bool isDummyAvailable = _controller.IsDummyAvailable;
                        // The dummy flag is applied only when the stored text parses as a boolean,
                        // such as "True" or "false".
                        if (bool.TryParse(puper["IsDummyAvailable"], out isDummyAvailable)) {
                            _controller.IsDummyAvailable = isDummyAvailable;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On the cancel page Back reads Resume and Cancel reads Close; every other page shows Back
        /// and Cancel.
        /// </summary>
        private void SetButtonLabels() {
            if (_wizardCtrl.CurrentItem == _cancelItem) {
                _previousButton.Text = Resources.SpotColorIterationWizard_Resume;
                _cancelButton.Text = Resources.SpotColorIterationWizard_Close;
            }
            else {
                _previousButton.Text = Resources.SpotColorIterationWizard_Back;
                _cancelButton.Text = Resources.SpotColorIterationWizard_Cancel;
            }
        }

        /// <summary>
        /// On the spot colour page, Next stays disabled while colours are still loading.
        /// </summary>
        private void CheckLoadProcess() {
            if (_wizardCtrl.CurrentItem.Page is SelectSpotColorsPage) {
                this._nextButton.Enabled = !this._selectSpotColorsPage.IsLoadingInProgress;
            }
        }
        #endregion

        #region Private Event Handler
        /// <summary>
        /// The iteration page can close the whole wizard itself.
        /// </summary>
        private void _matchSpotColorIterationPage_OnCloseWizard(object sender, EventArgs e) {
            this.Close();
        }

        private void _selectPrinterPage_PrintSettingsChanged(object sender, EventArgs e) {
            // Next is enabled only while the controller reports that a gamut file is available.
            _nextButton.Enabled = _controller.IsGamutFileAvailable;
        }

        private void _selectSpotColorsPage_SpotColorsLoaded(object sender, EventArgs e) {
            _selectSpotColorsPage_SelectedSpotColorsChanged(sender, e);
        }

        private void _selectSpotColorsPage_SelectedSpotColorsChanged(object sender, EventArgs e) {
            // Ignored unless the spot colour step is current. Next is then disabled when the
            // selected count is 0 and enabled for any other count.
            if (_currentWizardItem != _selectSpotColorsItem)
                return;

            if (_controller.SelectedSpotColorNumber == 0) {
                _nextButton.Enabled = false;
            }
            else {
                _nextButton.Enabled = true;
            }

        }
        
        private void _selectProofStandardPage_SelectedStandardChanged(object sender, EventArgs e) {
            // Ignored unless the standard step is current. Next is disabled while no standard is
            // selected.
            if (_currentWizardItem != _selectProofStandardItem)
                return;

            if (_controller.SelectedStandard == null) {
                _nextButton.Enabled = false;
            }
            else {
                _nextButton.Enabled = true;
            }
        }

        private void _wizardCtrl_WizardFinished(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Swaps the new item's page into the content panel, then sets the button labels,
        /// visibility and enabled state from the item's contexts.
        /// </summary>
        private void _wizardCtrl_WizardItemChanged(object sender, WizardItemEventArgs e) {
            // Clear content panel
            _contentPanel.Controls.Clear();
            SetButtonLabels();

            // The cancel page is not recorded, so Resume goes back to the step the user left.
            if (e.WizardItem != _cancelItem) {
                _currentWizardItem = e.WizardItem;
            }

            if (e.WizardItem.BackButtonContext == WizardButtonContext.Hide) {
                _previousButton.Visible = false;
            }
            else {
                _previousButton.Visible = true;
            }

            if (e.WizardItem.NextButtonContext == WizardButtonContext.Hide) {
                _nextButton.Visible = false;

            }
            else {
                _nextButton.Visible = true;
                // Next is re-enabled on each page change, so a disable from the previous page does
                // not carry over; on the cancel page it stays disabled.
                _nextButton.Enabled = true;
                if (e.WizardItem == _cancelItem)
                    _nextButton.Enabled = false;
            }

            if (e.WizardItem.CancelButtonContext == WizardButtonContext.Hide) {
                _cancelButton.Visible = false;
            }
            else {
                _cancelButton.Visible = true;
            }

            _contentPanel.Controls.Add(e.WizardItem.Page);

            (e.WizardItem.Page as WizardBasePage)?.UpdateUI();

            // Runs after the page is added, so a spot colour page that is still loading keeps Next
            // disabled.
            CheckLoadProcess();
            this.Invalidate(true);
        }

        private void _nextButton_Click(object sender, EventArgs e) {

            // Leaving the match page saves the settings and starts the iteration before moving on
            // to the iteration page.
            if (_wizardCtrl.CurrentItem.Page is MatchSpotColorsPage) {
                SavePersistence();
                _matchSpotColorIterationPage.StartIteration();
            }
            _wizardCtrl.NextStep();
        }

        /// <summary>
        /// On the cancel page, Cancel (labelled Close) cancels the controller and closes the form;
        /// on any other page it shows the cancel page.
        /// </summary>
        private void _cancelButton_Click(object sender, EventArgs e) {
            if (_wizardCtrl.CurrentItem == _cancelItem) {
                _controller.Cancel();
                this.Close();
            }
            else {
                _wizardCtrl.NextStep(_cancelItem);
            }
        }

        private void _previousButton_Click(object sender, EventArgs e) {
            if (_wizardCtrl.CurrentItem == _cancelItem) {
                // From the cancel page, Back (labelled Resume) returns to the remembered step
                // instead of following the default previous link.
                _wizardCtrl.PreviousStep(_currentWizardItem);
            }
            else {
                _wizardCtrl.PreviousStep();
            }
            
        }

        /// <summary>
        /// However the form closes, whether by a button, the iteration page or the window frame,
        /// the spot colour page is closed and the controller is cancelled.
        /// </summary>
        private void SpotColorSetIterationWizard_FormClosing(object sender, FormClosingEventArgs e) {
            _selectSpotColorsPage.Close();
            _controller.Cancel();
        }
        #endregion
    }
}
