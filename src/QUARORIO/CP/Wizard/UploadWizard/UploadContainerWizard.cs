/*
 * Runs an upload as a three-step wizard: login, progress and result. The form builds the three
 * pages and links them in that order in a WizardController. Whenever the wizard controller reports
 * an item change, the form swaps the current page into _wizardPagePanel. Pressing Next on the
 * login step only asks the upload controller to start, and the controller's events drive the rest.
 * Credential validation either moves to the progress step or shows an error, progress events
 * update the bar, and a finished upload moves to the result step. Closing the form saves
 * credentials, detaches from the controller and disposes it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.SDK.WizardFramework;
using QUARORIO.CP.Wizard.UploadWizard.Pages;
using QUARORIO.SDK.Controls;
using QUARORIO.CPTypes.Interfaces.Controller.Upload;
using QUARORIO.CPTypes.Interfaces.FileLoadService;
using QUARORIO.CPTypes.Interfaces.EntityUpdateSystem;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes;
using QUARORIO.Controls;

namespace QUARORIO.CP.Wizard.UploadWizard
{
    public partial class UploadContainerWizard : WizardBase
    {
        private IUploadControllerUI _controller;
        private WizardController _wizardCtrl;

        #region Pages

        private IWizardItem _uploadLoginItem;
        private IWizardItem _uploadProgressItem;
        private IWizardItem _uploadResultItem;

        private UploadLoginPage _uploadLoginPage;
        private UploadProgressPage _uploadProgressPage;
        private UploadResultPage _uploadResultPage;


        #endregion

        public UploadContainerWizard(IUploadControllerUI controller)
        {
            _controller = controller;
            
            InitializeComponent();
           
            // This must exist before CreatePages, which registers every page through it.
            _wizardCtrl = new WizardController();

            CreatePages();
            // Loads the model's credentials into the login page now that a controller is
            // available.
            _uploadLoginPage.Init(_controller);

            Init();

            _controller.UploadProgressChanged += _controller_UploadProgressChanged;
            _controller.UploadErrorOccured += _controller_UploadErrorOccured;
            _controller.CredentialValidated += _controller_CredentialValidated;
            _controller.UploadFinished += _controller_UploadFinished;

            MapPreviousAndNextSteps();
            // These handlers are subscribed before StartWizard, so an item change raised while
            // starting is handled and its page placed in the panel.
            _wizardCtrl.WizardItemChanged += _wizardCtrl_WizardItemChanged;
            _wizardCtrl.WizardFinished += _wizardCtrl_WizardFinished;
            _wizardCtrl.StartWizard();
            // Starts the progress bar at zero before any progress event arrives.
            _uploadProgressPage.SetProgress(0);
        }

        public void Init()
        {
            this.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_Title;
        }

        private void CreatePages()
        {
            _uploadLoginPage = new Pages.UploadLoginPage
            {
                Dock = DockStyle.Fill
            };

            _uploadLoginItem = _wizardCtrl.CreateWizardItem(_uploadLoginPage, true);
            _uploadLoginItem.CancelButtonContext = WizardButtonContext.Disabled;
            _uploadLoginItem.NextButtonContext = WizardButtonContext.Finish;
            _uploadLoginItem.BackButtonContext = WizardButtonContext.Invisible;

            _uploadProgressPage = new Pages.UploadProgressPage
            {
                Dock = DockStyle.Fill
            };

            _uploadProgressItem = _wizardCtrl.CreateWizardItem(_uploadProgressPage);
            _uploadProgressItem.CancelButtonContext = WizardButtonContext.Disabled;
            _uploadProgressItem.NextButtonContext = WizardButtonContext.Finish;
            _uploadProgressItem.BackButtonContext = WizardButtonContext.Invisible;

            _uploadResultPage = new Pages.UploadResultPage
            {
                Dock = DockStyle.Fill
            };

            _uploadResultItem = _wizardCtrl.CreateWizardItem(_uploadResultPage);
            _uploadResultItem.CancelButtonContext = WizardButtonContext.Disabled;
            _uploadResultItem.BackButtonContext = WizardButtonContext.Invisible;
            _uploadResultItem.NextButtonContext = WizardButtonContext.NextEnabled;
        }

        private void MapPreviousAndNextSteps()
        {
            // These links define the only route, from login to progress to result. Previous is
            // never usable, so there is no step back.
            _wizardCtrl.CreateWizardItemLinks(_uploadLoginItem, _uploadProgressItem);
            _wizardCtrl.CreateWizardItemLinks(_uploadProgressItem, _uploadResultItem);
        }

        #region private methos

        private void SwitchPage(WizardItemEventArgs e)
        {
            _previousButton.Visible = e.WizardItem.BackButtonContext != WizardButtonContext.Invisible;
            // Previous is disabled on every page, whatever the item's BackButtonContext says.
            _previousButton.Enabled = false; //no Previous Button
            _nextButton.Visible = (e.WizardItem.NextButtonContext != WizardButtonContext.Invisible);
            _cancelButton.Visible = true;
            // This line tests the Cancel context. All three items set that context to Disabled,
            // not Invisible, so Next starts enabled on each page and only the checks below turn it
            // off.
            _nextButton.Enabled = e.WizardItem.CancelButtonContext != WizardButtonContext.Invisible;
            // As a result, Cancel is enabled on the login page despite that item's Disabled
            // context.
            _cancelButton.Enabled = true;

            if (e.WizardItem == _uploadProgressItem)
            {
                // Neither button can be pressed during the upload; an upload error re-enables
                // Cancel.
                _nextButton.Enabled = false;
                _cancelButton.Enabled = false;
            }

            else if (e.WizardItem == _uploadResultItem)
            {
                // On the result page, Next becomes the Finish button. Cancel is disabled, so that
                // button is the only button left for leaving the wizard.
                _nextButton.Text = Resources.PatternRecognitionWizard_Finish;
                _cancelButton.Enabled = false;
            }
        }

        private void ShowResultPage()
        {
            // Moves to the result page first, then fills it from the controller.
            _wizardCtrl.NextStep(_uploadResultItem);
            _uploadResultPage.Initialise(_controller);
        }

        private void UpdateErrorUI(string errorMessage)
        {
            // Clearing first keeps at most one message in the control. For example, a successful
            // validation passes an empty string, which removes an earlier credential error and
            // hides the control.
            _quarorioWarningControl.WarningDescriptions.Clear();

            if (!string.IsNullOrEmpty(errorMessage))
            {
                QuarorioWarningDescription quarorioWarningDescription = new QuarorioWarningDescription();
                quarorioWarningDescription.Description = errorMessage;
                quarorioWarningDescription.TooltipText = errorMessage;
                quarorioWarningDescription.Type = QUARORIO.CPTypes.WarningType.Error;
                _quarorioWarningControl.WarningDescriptions.Add(quarorioWarningDescription);
                _quarorioWarningControl.UpdateDescriptions();
                _quarorioWarningControl.Visible = true;
                return;
            }

            _quarorioWarningControl.Visible = false;
        }

        #endregion

        #region Events

        private void _previousButton_Click(object sender, EventArgs e)
        {
            _wizardCtrl.PreviousStep();
        }

        private void _nextButton_Click(object sender, EventArgs e)
        {
            // On the login page, Next does not move on by itself. StartUpload begins the process,
            // and the step changes only when CredentialValidated reports both fields valid.
            if (_wizardCtrl.CurrentItem == _uploadLoginItem)
            {
                _controller.StartUpload();
            }
            else
            {
                // Ordinary NEXT Button Action:
                _wizardCtrl.NextStep();
            }
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void _wizardCtrl_WizardItemChanged(object sender, WizardItemEventArgs e)
        {
            // The old page is removed before the new one is added, so the panel only ever holds
            // the current page.
            _wizardPagePanel.Controls.Clear();
            SwitchPage(e);
            _wizardPagePanel.Controls.Add(e.WizardItem.Page);

            if (e.WizardItem.Page is WizardBasePage)
            {
                ((WizardBasePage)e.WizardItem.Page).UpdateUI();
            }

        }

        void _wizardCtrl_WizardFinished(object sender, EventArgs e)
        {
            Close();
        }

        private void _controller_UploadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Controller events may be raised off the UI thread. Invoke runs the update on the
            // form's thread and waits for it to finish.
            Invoke((MethodInvoker)(() =>
                {
                    _uploadProgressPage.SetProgress(e.ProgressPercent);
                }));
        }

        private void _controller_UploadErrorOccured(object sender, UploadErrorOccuredEventArgs e)
        {
            Invoke((MethodInvoker)(() =>
                {
                    UpdateErrorUI(e.ErrorMessage);
                    // Cancel was disabled on the progress page; enabling it here lets the user
                    // close the wizard after a failure.
                    _cancelButton.Enabled = true;
                }));
        }

        private void _controller_CredentialValidated(object sender, UploadCredentialValidationEventArgs e)
        {
            Invoke((MethodInvoker)(() =>
                {
                    string errorMsg = string.Empty;
                    // The user-name check comes first, so when both fields are wrong only the
                    // user-name message is shown.
                    if (e.IsUsernameValid && e.IsPasswordValid)
                    {
                        _wizardCtrl.NextStep(_uploadProgressItem);
                    }
                    else if (!e.IsUsernameValid)
                    {
                        errorMsg = QUARORIO.Localized.Resources.Properties.Resources.Wrong_Upload_CredentialsMessageUserName;
                    }
                    else if (!e.IsPasswordValid)
                    {
                        errorMsg = QUARORIO.Localized.Resources.Properties.Resources.Wrong_Upload_CredentialsMessagePass;
                    }

                    // When the credentials are valid, errorMsg is still empty, so this call hides
                    // any earlier warning.
                    UpdateErrorUI(errorMsg);
                }));
        }

        private void _controller_UploadFinished(object sender, UploadResultEventArgs e)
        {
            Invoke((MethodInvoker)(() =>
                {
                    ShowResultPage();
                }));
        }

        private void UploadContainerWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This handler runs on every close path, whether from Cancel, the wizard finishing or
            // the window's close box. The credentials are therefore saved whether or not an upload
            // ran.
            _controller.SaveCredentialsToDB();

            // The handlers are removed before the controller is disposed, so later controller
            // events no longer call into this form.
            _controller.UploadProgressChanged -= _controller_UploadProgressChanged;
            _controller.UploadErrorOccured -= _controller_UploadErrorOccured;
            _controller.CredentialValidated -= _controller_CredentialValidated;
            _controller.UploadFinished -= _controller_UploadFinished;
            (_controller as IDisposable)?.Dispose();

            if (_quarorioWarningControl != null)
            {
                _quarorioWarningControl.Dispose();
            }
        }


        #endregion

    }
}
