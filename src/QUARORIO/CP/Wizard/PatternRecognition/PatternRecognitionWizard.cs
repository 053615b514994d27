/*
 * Runs a two-step wizard that creates a pattern: a file-loading page, then a pattern-definition
 * page, stepped through by a WizardController that raises item-changed and finished events. The
 * constructor creates the pages and links them before it starts the wizard, and every step change
 * rebuilds the page panel and the button states. Moving between pages syncs file combinations in
 * both directions between the load page and the pattern controller. Error-list changes from the
 * controller's observer are moved onto the UI thread and rebuild the warning strip. Finish saves
 * the pattern and Cancel removes it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Wizard.PatternRecognition.Pages;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes.Interfaces.Controller.Patterns;
using QUARORIO.SDK.WizardFramework;
using QUARORIO.UIErrorUpdater;
using BasicTools.Help;
using QUARORIO.Controls;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using System.Drawing;
using QUARORIO.SDK.Controls;
using QUARORIO.Types;

namespace QUARORIO.CP.Wizard.PatternRecognition
{
    public partial class PatternRecognitionWizard : WizardBase
    {
        #region Members

        /// <summary>
        /// Pattern controller shared with both pages; it holds file combinations, validation,
        /// examples and the save and remove operations.
        /// </summary>
        private IPatternController _controller;
        private WizardController _wizardController;
        /// <summary>
        /// These items are compared by reference against the controller's current item to know
        /// which step is shown.
        /// </summary>
        private IWizardItem _loadFilesItem;
        private IWizardItem _definePatternItem;

        private LoadFilesPage _loadFilesPage;
        private DefinePatternPage _definePatternPage;
        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run before InitDialog, which uses designer controls; the
        /// handlers are attached before StartWizard so that any item change it raises reaches them.
        /// </summary>
        public PatternRecognitionWizard(IPatternController controller)
        {
            this._controller = controller;
            InitializeComponent();

            _wizardController = new WizardController();
            InitDialog();
            _wizardController.WizardItemChanged += _wizardController_WizardItemChanged;
            _wizardController.WizardFinished += _wizardController_WizardFinished;
            _wizardController.StartWizard();

            // With flat buttons the gradient color is set to the same palette color as the
            // background, so both ends of the divider use one color.
            _dividerPanel.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.BigButtonsDividerColor);
            if (global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.UseFlatButtons)
                _dividerPanel.GradientColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.BigButtonsDividerColor);    
        }

        private void _wizardController_WizardItemChanged(object sender, WizardItemEventArgs e)
        {
            // The old page is removed before SwitchPage so only the new item's page ends up in the
            // panel.
            _wizardPagePanel.Controls.Clear();

            // SwitchPage disables Next; it is enabled again only when UpdateErrorUI runs after an
            // error-list change.
            SwitchPage();

            if (e.WizardItem.BackButtonContext == WizardButtonContext.None)
                _previousButton.Visible = false;
            else
                _previousButton.Visible = true;

            // Only the label changes here; the click handler decides between finishing and
            // stepping by checking the current item.
            if (e.WizardItem.NextButtonContext == WizardButtonContext.Finish)
                _nextButton.Text = Resources.PatternRecognitionWizard_Finish;
            else
                _nextButton.Text = Resources.PatternRecognitionWizard_Next;

            if (e.WizardItem.CancelButtonContext == WizardButtonContext.None)
                _cancelButton.Visible = false;
            else
                _cancelButton.Visible = true;

            _wizardPagePanel.Controls.Add(e.WizardItem.Page);

            // Only pages derived from WizardBasePage get UpdateUI called.
            if (e.WizardItem.Page is WizardBasePage)
                ((WizardBasePage)e.WizardItem.Page).UpdateUI();

            // Passing true also repaints the child controls.
            this.Invalidate(true);
        }

        private void _wizardController_WizardFinished(object sender, EventArgs e)
        {
            this.Close();
        }

        private void _previousButton_Click(object sender, System.EventArgs e)
        {
            _wizardController.PreviousStep();
        }

        /// <summary>
        /// On the define-pattern step Next acts as Finish: it saves and closes only on success, and
        /// on failure it shows the result's message in an error box.
        /// </summary>
        private void _nextButton_Click(object sender, System.EventArgs e)
        {
            if (_wizardController.CurrentItem == _definePatternItem)
            {
                var result = _controller.SavePattern();
                if (!result.Succeeded)
                {
                    MessageBox.Show(result.UserMessage, _controller.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The dialog closes only after a successful save. A failure shows its message and
                // keeps the dialog open.
                base.Close();

            }
            else
                _wizardController.NextStep();
        }

        /// <summary>
        /// The designer makes this the form's CancelButton, so Escape also removes the pattern
        /// before closing.
        /// </summary>
        private void _cancelButton_Click(object sender, EventArgs e)
        {
            _controller.RemovePattern();
            this.Close();
        }

        /// <summary>
        /// For a name such as "Invoices" the title becomes "Invoices - " followed by the wizard
        /// title; an empty or null name restores the plain title.
        /// </summary>
        private void _loadFilesPage_PatternNameChanged(object sender, PatternNameChangeEventArgs e)
        {
            // Update the form title here.
            if (!string.IsNullOrEmpty(e.PatternName))
                this.Text = string.Format("{0} - {1}", e.PatternName, Resources.PatternRecognitionWizard_Title);
            else
                this.Text = Resources.PatternRecognitionWizard_Title;
        }

        /// <summary>
        /// The observer may raise this event off the UI thread; BeginInvoke re-posts the same
        /// handler asynchronously so UpdateErrorUI always touches controls on the UI thread.
        /// </summary>
        private void PatternErrorObserver_ErrorListChanged(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
                this.BeginInvoke(new EventHandler(PatternErrorObserver_ErrorListChanged), sender, e);
            else
                UpdateErrorUI();
        }
        #endregion

        #region Methods

        /// <summary>
        /// CreatePages must run before MapPreviousAndNextSteps because the links need both items,
        /// and the pages receive the controller only after they exist.
        /// </summary>
        private void InitDialog()
        {
            _quarorioWarningControl.WarningButtonColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.GeneralAccent);
            _controller.PatternErrorObserver.ErrorListChanged += PatternErrorObserver_ErrorListChanged;

            // Initialize dialog
            this.Icon = _controller.ProductIcon;
            this.Text = Resources.PatternRecognitionWizard_Title;
            CreatePages();
            MapPreviousAndNextSteps();
            _loadFilesPage.Initialize(_controller);
            _definePatternPage.Initialize(_controller);
        }

        private void CreatePages()
        {
            _loadFilesPage = new LoadFilesPage();
            _loadFilesPage.Dock = DockStyle.Fill;
            // The load-files page has no Back button, so it is the first step.
            _loadFilesItem = _wizardController.CreateWizardItem(_loadFilesPage, true);
            _loadFilesItem.CancelButtonContext = WizardButtonContext.Cancel;
            _loadFilesItem.NextButtonContext = WizardButtonContext.Next;
            _loadFilesItem.BackButtonContext = WizardButtonContext.None;
            _loadFilesPage.PatternNameChanged += _loadFilesPage_PatternNameChanged;

            _definePatternPage = new DefinePatternPage();
            _definePatternPage.Dock = DockStyle.Fill;
            _definePatternItem = _wizardController.CreateWizardItem(_definePatternPage);
            _definePatternItem.NextButtonContext = WizardButtonContext.None;
            _definePatternItem.BackButtonContext = WizardButtonContext.Previous;
            _definePatternItem.CancelButtonContext = WizardButtonContext.Cancel;
            // The last assignment wins, so the define-pattern step shows Finish as its Next label.
            _definePatternItem.NextButtonContext = WizardButtonContext.Finish;
        }

        private void MapPreviousAndNextSteps()
        {
            // Setup the buttons for each Wizard Item.
            _wizardController.CreateWizardItemLinks(_loadFilesItem, _definePatternItem);
        }

        /// <summary>
        /// Update the error UI using the ErrorPool.
        /// </summary>
        private void UpdateErrorUI()
        {
            // Rebuilds the warning list from scratch. Error-ranked items disable Next,
            // Warning-ranked items show as warnings, and any other rank shows as information. For
            // example, one warning plus one error gives two entries and a disabled Next, while no
            // errors hide the strip and enable Next.
            IList<IError<Pattern>> allErrors = null;

            _quarorioWarningControl.WarningDescriptions.Clear();
            
            bool machingFails = false;

            // If there are errors...
            if (_controller.PatternErrorObserver.GetNumberOfErrors() > 0)
            {
                // The pool fills the list through the out parameter; it is only read when the
                // observer reports at least one error.
                _controller.PatternErrorObserver.ErrorPool.GetAllErrors(out allErrors);

                machingFails = false;
                foreach (IError<Pattern> error in allErrors)
                {

                    QuarorioWarningDescription quarorioWarningDescription = new QuarorioWarningDescription();
                    MsgRank type = error.Rank;

                    quarorioWarningDescription.Description = error.Description;
                    quarorioWarningDescription.TooltipText = error.Description;

                    switch (type)
                    {
                        // Error
                        case MsgRank.Error:
                            quarorioWarningDescription.Type = WarningType.Error;
                            machingFails = true;
                            break;

                        // Warning
                        case MsgRank.Warning:
                            quarorioWarningDescription.Type = WarningType.Warning;
                            break;

                        // Info
                        default:
                            quarorioWarningDescription.Type = WarningType.Information;
                            break;
                    }

                    _quarorioWarningControl.WarningDescriptions.Add(quarorioWarningDescription);
                }

                _quarorioWarningControl.UpdateDescriptions();
                _quarorioWarningControl.Visible = true;
                _nextButton.Enabled = !machingFails;
            }
            else
            {
                _nextButton.Enabled = true;
                _quarorioWarningControl.Visible = false;
            }
        }


        private void SwitchPage()
        {
            // Disable next button while the page is switching
            _nextButton.Enabled = false;
            _controller.ClearMessages();

            // Entering the load page reloads the tree from the controller; entering the define
            // page pushes the tree's combinations into the controller.
            if (_wizardController.CurrentItem.Page is LoadFilesPage)
            {
                // We need to reload the combos list and select the previous chosen items
                List<List<string>> combos = _controller.FileCombinations;
                if (combos != null)
                {
                    int index = 0;
                    foreach (List<string> items in combos)
                    {
                        // The flag is true only for the first combination, so three combinations
                        // pass true, false, false.
                        _loadFilesPage.PopulateTreeView(items.ToArray(), index == 0);
                        ++index;
                    }
                }

                _controller.ValidatePatternName();
                // True is passed when the controller has no combinations, whether the list is null
                // or empty.
                _controller.ValidateLoadedFiles((combos == null || combos.Count == 0));
            }
            else
            {
                // Copy the files combinations to the controller
                List<List<string>> combos = _loadFilesPage.GetCombinations();
                _controller.ClearFileCombinations();
                foreach (List<string> items in combos)
                {
                    _controller.AddCombination(items.ToArray());
                }

                // Generate examples for fist listed file combination
                _controller.GenerateExamples();
                _controller.UpdateAndValidatePattern();

                _definePatternPage.InitExamples();
            }
        }

        /// <summary>
        /// F1 opens context help with topic "85" and consumes the key; all other keys go to the
        /// base form.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool isHandled = false;
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, "85");
                isHandled = true;
            }
            else
            {
                isHandled = base.ProcessCmdKey(ref msg, keyData);
            }
            return isHandled;
        }

        #endregion
    }
}
