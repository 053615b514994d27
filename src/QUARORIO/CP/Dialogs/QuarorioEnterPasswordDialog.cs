/*
 * Modal password prompt that checks typed text against two passwords read once from the injected
 * controller when the dialog is built. Pressing OK runs the check. A match with the admin password
 * closes the dialog with OK. A match with the master password first asks the controller to remove
 * the password, then closes with OK. When no admin password is set, any input, even empty, is
 * accepted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes.Interfaces.AdminPassword;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.CP.Dialogs
{
    public class QuarorioEnterPasswordDialog : Form
    {
        #region Fields

        private const string VERDANA_FONT = "Verdana";

        /// <summary>
        /// Supplies both passwords and the removal action; the constructor calls it outside design
        /// mode, so it must be usable by then.
        /// </summary>
        readonly IAdminPasswordController _controller;

        /// <summary>
        /// Snapshot taken once in the constructor; later password changes made through the
        /// controller are not seen by this dialog.
        /// </summary>
        private string _adminPassword;
        private string _masterPassword;

        private IContainer components;
        private Button btnCancel;
        private Button btnOk;
        private TextBox tbPwd;

        #endregion

        #region Constructor


        public QuarorioEnterPasswordDialog(IAdminPasswordController controller)
        {
            InitializeComponent();

            _controller = controller;

            // Keeps the designer from calling into the controller while the form is being edited.
            if (!DesignMode)
            {
                LoadExistingPasswords();
            }

            Init();

            QATools.Namer.ApplyTo(this);
        }

        #endregion

        #region Private Methods

        private void Init()
        {
            this.Font = new Font(VERDANA_FONT, 11f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.Text = Localized.Resources.Properties.Resources.Dialogs_QuarorioEnterPasswordDialog_Text;
            tbPwd.BackColor = Color.White;
            tbPwd.ForeColor = Color.Black;
        }

        #endregion

        #region Methods

        private void LoadExistingPasswords()
        {
            _adminPassword = _controller.GetCurrentPassword();
            _masterPassword = _controller.GetMasterPassword();
        }

        /// <summary>
        /// Example with admin "a1" and master "m9": "a1" returns true; "m9" removes the password
        /// and returns true; "x" shows the invalid-password message and returns false. With a null
        /// or empty admin password the checks are skipped and the result is true.
        /// </summary>
        private bool PasswordIsCorrect(string password)
        {
            if (!String.IsNullOrEmpty(_adminPassword))
            {
                if (password != _adminPassword && password != _masterPassword)
                {
                    MessageBox.Show(Localized.Resources.Properties.Resources.Dialogs_QuarorioEnterPasswordDialog_InvalidPassword,
                        Localized.Resources.Properties.Resources.Dialogs_QuarorioEnterPasswordDialog_Information, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (password == _adminPassword)
                {
                    return true;
                }

                if (password == _masterPassword)
                {
                    _controller.RemovePassword();
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// On a failed check nothing closes, so the user can retry in the same dialog.
        /// </summary>
        private void Submit()
        {
            if (PasswordIsCorrect(tbPwd.Text))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #endregion

        #region Event Handling

        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Submit();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void QuarorioEnterPasswordDialog_Shown(object sender, EventArgs e)
        {
            // Puts the caret in the password box once the form is visible, so typing can start at
            // once.
            tbPwd.Focus();
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(QuarorioEnterPasswordDialog));
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.tbPwd = new TextBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Image = CPTools.Controls.Properties.Resources.False_Enabled;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Image = CPTools.Controls.Properties.Resources.Right_Enabled;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // tbPwd
            // 
            resources.ApplyResources(this.tbPwd, "tbPwd");
            this.tbPwd.Name = "tbPwd";
            this.tbPwd.UseSystemPasswordChar = true;
            // 
            // QuarorioEnterPasswordDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tbPwd);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "QuarorioEnterPasswordDialog";
            this.Shown += new EventHandler(this.QuarorioEnterPasswordDialog_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
