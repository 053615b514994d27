/*
 * A login step that mirrors the user name, password and save-credentials checkbox into the
 * controller's model as the user edits them. Init localizes the labels and, once a controller is
 * supplied, copies the model into the controls. The stored user name and password are shown only
 * when SaveCredentials is set; otherwise both boxes are emptied.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CPTypes.Interfaces.Controller.EntityChange;
using QUARORIO.SDK.Controls;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Wizard.UploadWizard.Pages
{
    /// <summary>
    /// Wizard step asking for the upload user name and password
    /// </summary>
    public partial class EntityChangeLoginPage : StepPage
    {
        private IEntityChangeControllerUI _controller;

        #region Constructor

        public EntityChangeLoginPage()
        {
            InitializeComponent();
            // Here _controller is still null, so only the texts are set; the model is loaded when
            // the wizard calls Init again with its controller.
            Init(_controller);
        }

        #endregion

        #region Public methods

        public void Init(IEntityChangeControllerUI controller)
        {
            _controller = controller;
            _titleLabel.Text = Localized.Resources.Properties.Resources.EntityChange_LoginPage_Welcome_Message;
            _descriptionLabel.Text = Localized.Resources.Properties.Resources.UploadWizard_UploadLoginPage_Description;
            _lblUserName.Text = Localized.Resources.Properties.Resources.UploadWizard_UploadLoginPage_UserName;
            _lblPassword.Text = Localized.Resources.Properties.Resources.UploadWizard_UploadLoginPage_Password;
            _saveCredentialsChb.Text = Localized.Resources.Properties.Resources.UploadWizard_UploadLoginPage_SaveCredentials;

            if(_controller != null)
            {
                UpdateUIFromModel();
            }
        }
        #endregion

        #region Private methods
        private void _userNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Runs on every edit, and also when UpdateUIFromModel sets text that differs from the
            // box's current text, keeping the model's value equal to the box.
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

        /// <summary>
        /// Updates the UserName and Password controls.
        /// </summary>
        private void UpdateUIFromModel()
        {
            // The checkbox is set first. If this changes its state, its handler writes the same
            // value back to the model.
            _saveCredentialsChb.Checked = _controller.Model.SaveCredentials;
            if (_controller.Model.SaveCredentials)
            {
                _userNameTextBox.Text = _controller.Model.UploadUserName;
                _passwordTextBox.Text = _controller.Model.UploadPassword;
            }
            else
            {
                // Emptying a box fires its TextChanged handler only if it held text, and that
                // handler then blanks the matching model value as well.
                _userNameTextBox.Text = string.Empty;
                _passwordTextBox.Text = string.Empty;
            }
        }
        #endregion

    }
}
