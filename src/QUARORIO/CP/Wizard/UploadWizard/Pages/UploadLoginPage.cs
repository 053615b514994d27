/*
 * Shows the login step of the upload wizard and binds a user-name box, a password box and a
 * save-credentials check box to the upload controller's model. Init sets the localized texts and,
 * once a controller is present, copies the model into the controls. After that, each change
 * handler writes every edit straight back to the model, so the model holds what the user last
 * entered.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CPTypes.Interfaces.Controller.Upload;

namespace QUARORIO.CP.Wizard.UploadWizard.Pages
{
    public partial class UploadLoginPage : QUARORIO.SDK.Controls.StepPage
    {
        IUploadControllerUI _controller;

        public UploadLoginPage()
        {
            InitializeComponent();
            // _controller is still null at this point, so this call only sets the localized texts.
            // The model is loaded when the owner calls Init again with a controller.
            Init(_controller);
        }

        public void Init(IUploadControllerUI controller) // calling after constructor initialization
        {
            _controller = controller;
            _titleLabel.Text=QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadLoginPage_Title;
            _descriptionLabel.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadLoginPage_Description;
            _lblUserName.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadLoginPage_UserName;
            _lblPassword.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadLoginPage_Password;
            _saveCredentialsChb.Text = QUARORIO.Localized.Resources.Properties.Resources.UploadWizard_UploadLoginPage_SaveCredentials;
            if (_controller != null)
            {
               UpdateUIFromModel();
            }
        }

        private void _userNameTextBox_TextChanged(object sender, EventArgs e)
        {
            _controller.Model.UploadUserName = _userNameTextBox.Text;
        }

        private void _passwordTextBox_TextChanged(object sender, EventArgs e)
        {
            _controller.Model.UploadPassword = _passwordTextBox.Text;
        }

        private void _saveCredentialsChb_CheckedChanged(object sender, EventArgs e)
        {
            _controller.Model.SaveCredentials = _saveCredentialsChb.Checked;
        }

        #region Private methods

        private void UpdateUIFromModel()
        {
            // Setting Checked or Text raises the change handlers, which write the same values back
            // to the model.
            _saveCredentialsChb.Checked = _controller.Model.SaveCredentials;
            if (_controller.Model.SaveCredentials)
            {
                _userNameTextBox.Text = _controller.Model.UploadUserName;
                _passwordTextBox.Text = _controller.Model.UploadPassword;
            }
            else
            {
                // When saving is off, the boxes are shown empty even if the model holds
                // credentials. Clearing a non-empty box raises TextChanged, which also blanks that
                // model value.
                _userNameTextBox.Text = string.Empty;
                _passwordTextBox.Text = string.Empty;
            }
        }

        #endregion
    }
}
