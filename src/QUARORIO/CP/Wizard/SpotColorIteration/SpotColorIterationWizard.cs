/*
 * Shows a wizard dialog holding a cancel page, an error page and a test page, each wrapped in a
 * WizardController item. The controller's WizardItemChanged event swaps the current item's page
 * into the content panel and sets button visibility. Initialise passes the
 * ISpotColorIterationController to the test page and must run before the form closes, because the
 * FormClosing handler calls Cancel on it.
 */
using QUARORIO.SDK.WizardFramework;
using QUARORIO.SDK.Controls;
using System;
using System.Windows.Forms;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CP.Wizard.SpotColorIteration.Pages;

namespace QUARORIO.CP.Wizard.SpotColorIteration {
    public partial class SpotColorIterationWizard : SDK.Controls.WizardBase {
        #region Private Members

        /// <summary>
        /// Set only by Initialise and read by the FormClosing handler without a null check.
        /// </summary>
        private ISpotColorIterationController _controller;

        /// <summary>
        /// Holds the wizard items and their navigation, and its events decide which page the form
        /// shows.
        /// </summary>
        private WizardController _wizardCtrl;

        private IWizardItem _cancelItem;
        private IWizardItem _errorItem;
        private IWizardItem _testItem;

        private CancelPage cancelPage;
        private ErrorPage errorPage;
        private SpotColorWizardTestPage testPage;

        #endregion

        #region Constructors

        /// <summary>
        /// Pages are created and the handlers attached before StartWizard, so any item change
        /// reported while starting is handled.
        /// </summary>
        public SpotColorIterationWizard() {
            InitializeComponent();

            _wizardCtrl = new WizardController();

            CreatePages();

            MapPreviousAndNextSteps();

            _wizardCtrl.WizardItemChanged += new EventHandler<WizardItemEventArgs>(_wizardCtrl_WizardItemChanged);
            _wizardCtrl.WizardFinished += new EventHandler<EventArgs>(_wizardCtrl_WizardFinished);
            _wizardCtrl.StartWizard();

            // The divider takes the palette's splitter colour, and with flat buttons the gradient
            // end gets the same colour, so no gradient shows.
            _dividerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.ButtonSplitterColor);
            if (ProductPalette.Current.UseFlatButtons) {
                _dividerPanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.ButtonSplitterColor);
            }
        }
        #endregion

        /// <summary>
        /// The test page is the only page that receives the controller.
        /// </summary>
        public void Initialise(ISpotColorIterationController controller) {
            _controller = controller;
            testPage.Initialise(controller);
        }

        #region Private Event Handler

        private void _wizardCtrl_WizardFinished(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Replaces the shown page with the new item's page. Back and Cancel are hidden when the
        /// item's context is Hide and shown for any other context.
        /// </summary>
        private void _wizardCtrl_WizardItemChanged(object sender, WizardItemEventArgs e) {
            // Clear content panel
            _contentPanel.Controls.Clear();

            if (e.WizardItem.BackButtonContext == WizardButtonContext.Hide) {
                _previousButton.Visible = false;
        }
            else {
                _previousButton.Visible = true;
            }

            if (e.WizardItem.CancelButtonContext == WizardButtonContext.Hide) {
                _cancelButton.Visible = false;
            } else {
                _cancelButton.Visible = true;
            }

            _contentPanel.Controls.Add(e.WizardItem.Page);

            (e.WizardItem.Page as WizardBasePage)?.UpdateUI();

            this.Invalidate(true);
        }
        #endregion


        /// <summary>
        /// The test item is the only one created with the extra true flag. The error and test items
        /// hide Back, and the cancel, error and test items use Close for Next.
        /// </summary>
        private void CreatePages() {
            cancelPage = new QUARORIO.CP.Wizard.SpotColorIteration.Pages.CancelPage();
            cancelPage.Dock = System.Windows.Forms.DockStyle.Fill;
            _cancelItem = _wizardCtrl.CreateWizardItem(cancelPage);
            _cancelItem.NextButtonContext = WizardButtonContext.Close;
            _cancelItem.CancelButtonContext = WizardButtonContext.Hide;

            errorPage = new QUARORIO.CP.Wizard.SpotColorIteration.Pages.ErrorPage();
            errorPage.Dock = System.Windows.Forms.DockStyle.Fill;
            _errorItem = _wizardCtrl.CreateWizardItem(errorPage);
            _errorItem.NextButtonContext = WizardButtonContext.Close;
            _errorItem.BackButtonContext = WizardButtonContext.Hide;

            testPage = new SpotColorWizardTestPage();
            testPage.Dock = DockStyle.Fill;
            _testItem = _wizardCtrl.CreateWizardItem(testPage, true);
            _testItem.CancelButtonContext = WizardButtonContext.Cancel;
            _testItem.NextButtonContext = WizardButtonContext.Close;
            _testItem.BackButtonContext = WizardButtonContext.Hide;
        }

        private void MapPreviousAndNextSteps() {

        }

        #region Private Methods

        #region Event Handler

        /// <summary>
        /// Next is re-enabled before closing, and closing then runs the FormClosing handler.
        /// </summary>
        private void _cancelButton_Click(object sender, EventArgs e) {
            _nextButton.Enabled = true;
            this.Close();
        }

        private void _nextButton_Click(object sender, EventArgs e) {
            this.Close();

            _wizardCtrl.NextStep();
        }

        private void _previousButton_Click(object sender, EventArgs e) {
            _nextButton.Enabled = true;

            _wizardCtrl.PreviousStep();
        }

        #endregion


        #endregion

        /// <summary>
        /// The form cancels the controller's work however it closes, whether through the buttons or
        /// the window frame.
        /// </summary>
        private void SpotColorIterationWizard_FormClosing(object sender, FormClosingEventArgs e) {
            _controller.Cancel();
        }
    }
}
