/*
 * A single-page dialog that collects upload credentials for an entity change and lets the
 * controller decide whether they are valid. The constructor builds one wizard item for
 * EntityChangeLoginPage and binds the page to the controller. It then subscribes to controller and
 * wizard events before starting the wizard. The Ok button only asks the controller to validate.
 * The verdict comes back through CredentialValidated or UploadCredentialWrong, which either save
 * the credentials and close with DialogResult.OK or show a warning in the bottom panel. Controller
 * subscriptions are removed again when the form closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using QUARORIO.Controls;
using QUARORIO.SDK.Controls;
using QUARORIO.CP.Wizard.UploadWizard.Pages;
using QUARORIO.SDK.WizardFramework;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.Controller.EntityChange;
using QUARORIO.CPTypes.Interfaces.FileLoadService;

namespace QUARORIO.CP.Wizard.UploadWizard
{
    /// <summary>
    /// Wizard to ask for the upload credentials for an entity change.
    /// </summary>
    public partial class EntityChangeWizard : WizardBase
    {
        #region Member variables



        /// <summary>
        /// Supplies the model that the login page edits and performs the validation; the form
        /// listens to its events from construction until FormClosing.
        /// </summary>
        private readonly IEntityChangeControllerUI _controller;
        private WizardController _wizardCtrl;

        private IWizardItem _entityChangeLoginItem;

        private EntityChangeLoginPage _entityChangeLoginPage;
        #endregion

        #region Constructor

        public EntityChangeWizard(IEntityChangeControllerUI controller)
        {
            _controller = controller;
            InitializeComponent();
            // Must exist before CreatePages, which registers the login page with it.
            _wizardCtrl = new WizardController();
            CreatePages();
            // The page's own constructor already ran Init without a controller; this second call
            // binds the page and fills its fields from the model.
            _entityChangeLoginPage.Init(_controller);
            Init();
            _controller.UploadErrorOccured += _controller_UploadErrorOccured;
            _controller.CredentialValidated += _controller_CredentialValidated;
            _controller.UploadCredentialWrong += _controller_UploadCredentialWrong;
            // Wizard handlers are attached before StartWizard, so any page change it raises
            // already reaches _wizardCtrl_WizardItemChanged and the page is placed into the panel.
            _wizardCtrl.WizardItemChanged += _wizardCtrl_WizardItemChanged;
            _wizardCtrl.WizardFinished += _wizardCtrl_WizardFinished;
            _wizardCtrl.StartWizard();
        }
        #endregion

        #region Event handling
        public void Init()
        {
            Text = Localized.Resources.Properties.Resources.EntityChange_Title;
        }
        private void CreatePages()
        {
            // wizard pages

            _entityChangeLoginPage = new EntityChangeLoginPage { Dock = DockStyle.Fill };
            _entityChangeLoginItem = _wizardCtrl.CreateWizardItem(_entityChangeLoginPage, true);
            _entityChangeLoginItem.CancelButtonContext = WizardButtonContext.Close;
            _entityChangeLoginItem.NextButtonContext = WizardButtonContext.Upload;

        }

        #endregion

        #region Private methods

        /// <summary>
        /// Updates the UI control for displaying the error container
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        private void UpdateErrorUI(string errorMessage)
        {
            // Clearing first means the control holds at most one description, the latest message.
            // A null or empty message only hides the control.
            _quarorioWarningControl.WarningDescriptions.Clear();

            if (!string.IsNullOrEmpty(errorMessage))
            {
                QuarorioWarningDescription warningDescription = new QuarorioWarningDescription();
                warningDescription.Description = errorMessage;
                warningDescription.TooltipText = errorMessage;
                warningDescription.Type = WarningType.Warning;

                _quarorioWarningControl.WarningDescriptions.Add(warningDescription);
                _quarorioWarningControl.UpdateDescriptions();
                _quarorioWarningControl.Visible = true;
            }
            else
            {
                _quarorioWarningControl.Visible = false;
            }
        }

        /// <summary>
        /// Maps previous and next action for buttons
        /// </summary>
        private void MapPreviousAndNextSteps()
        {
            _wizardCtrl.CreateWizardItemLinks(_entityChangeLoginItem, null);

        }
        #endregion

        #region Button event handling
        private void _previousButton_Click(object sender, EventArgs e)
        {
            _wizardCtrl.PreviousStep();
        }

        private void _nextButton_Click(object sender, EventArgs e)
        {
            // No result is returned here; it arrives later through the controller event handlers
            // below.
            _controller.ValidateUser();
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            // After Close, the FormClosing handler detaches this form from the controller.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region Wizard control event handling

        private void _wizardCtrl_WizardItemChanged(object sender, WizardItemEventArgs e)
        {
            // Only one page is shown at a time: the panel is emptied before the new item's page is
            // added.
            _wizardPagePanel.Controls.Clear();
            _wizardPagePanel.Controls.Add(e.WizardItem.Page);

            //
            // update wizard page UI according to the model
            //
            WizardBasePage page = e.WizardItem.Page as WizardBasePage;
            if(page != null)
            {
                // Pages that are not a WizardBasePage are shown without this refresh.
                page.UpdateUI();
            }
        }

        private void _wizardCtrl_WizardFinished(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Controller event handling

        private void _controller_UploadErrorOccured(object sender, UploadErrorOccuredEventArgs e)
        {
            // Invoke runs the delegate on the thread that owns the form's handle, so these
            // handlers work whichever thread the controller raises its events from.
            Invoke(new MethodInvoker(delegate
            {
                UpdateErrorUI(e.ErrorMessage);
                _cancelButton.Enabled = true;
            }));
        }

        private void _controller_CredentialValidated(object sender, UploadCredentialValidationEventArgs e)
        {
            Invoke((MethodInvoker)(delegate()
            {
                string errorMessage = string.Empty;

                // The user name is checked before the password, so when both are wrong only the
                // user name message appears. When both are valid, the credentials are saved before
                // the dialog closes, and errorMessage stays empty so the final call hides the
                // warning.
                if (e.IsUsernameValid && e.IsPasswordValid)
                {
                    _controller.SaveCredentialsToDB();
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else if (!e.IsUsernameValid)
                {
                    errorMessage = Localized.Resources.Properties.Resources.Wrong_Upload_CredentialsMessageUserName;
                }
                else if (!e.IsPasswordValid)
                {
                    errorMessage = Localized.Resources.Properties.Resources.Wrong_Upload_CredentialsMessagePass;
                }

                UpdateErrorUI(errorMessage);
            }));
        }

        private void _controller_UploadCredentialWrong(object sender, UploadCredentialValidationEventArgs e)
        {
            Invoke((MethodInvoker)delegate()
            {
                string errorMessage = string.Empty;

                // Same order as above. If both flags are valid here, the message stays empty and
                // the warning is hidden.
                if (!e.IsUsernameValid)
                {
                    errorMessage = Localized.Resources.Properties.Resources.Wrong_Upload_CredentialsMessageUserName;
                }
                else if (!e.IsPasswordValid)
                {
                    errorMessage = Localized.Resources.Properties.Resources.Wrong_Upload_CredentialsMessagePass;
                }
                UpdateErrorUI(errorMessage);
            });
        }
        #endregion

        private void UploadContainerWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaching here stops events the controller raises after closing from reaching these
            // handlers, which all Invoke on this form.
            _controller.UploadErrorOccured -= _controller_UploadErrorOccured;
            _controller.CredentialValidated -= _controller_CredentialValidated;
            _controller.UploadCredentialWrong -= _controller_UploadCredentialWrong;
        }
    }
}
