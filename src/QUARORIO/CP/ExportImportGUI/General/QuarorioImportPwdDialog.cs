using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// Asks for the password of an encrypted import file. OK hands the entered text on through
    /// Password; whether it opens the file is for the import to find out.
    /// </summary>
    public class QuarorioImportPwdDialog : Form
    {
        private const string VERDANA_FONT = "Verdana";

        private readonly Label _label;
        private readonly TextBox _passwordTextBox;
        private readonly Button _okButton;
        private readonly Button _cancelButton;

        public QuarorioImportPwdDialog()
        {
            _label = new Label { AutoSize = false, Location = new Point(12, 12), Size = new Size(296, 20) };
            _passwordTextBox = new TextBox
            {
                Location = new Point(12, 36),
                Size = new Size(296, 22),
                UseSystemPasswordChar = true,
                BackColor = Color.White,
                ForeColor = Color.Black
            };
            _okButton = new Button { Location = new Point(152, 72), Size = new Size(75, 25), DialogResult = DialogResult.OK };
            _cancelButton = new Button { Location = new Point(233, 72), Size = new Size(75, 25), DialogResult = DialogResult.Cancel };

            _label.Text = QUARORIO.Localized.Resources.Properties.Resources.Dialogs_QuarorioEnterPasswordDialog_Text;
            _okButton.Text = "OK";
            _cancelButton.Text = "Cancel";
            _passwordTextBox.TextChanged += PasswordTextBoxTextChanged;
            _okButton.Enabled = false;

            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(320, 109);
            Controls.Add(_label);
            Controls.Add(_passwordTextBox);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            Font = new Font(VERDANA_FONT, 11f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "QuarorioImportPwdDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = QUARORIO.Localized.Resources.Properties.Resources.Dialogs_QuarorioEnterPasswordDialog_Text;

            QATools.Namer.ApplyTo(this);
        }

        /// <summary>
        /// The password entered.
        /// </summary>
        public string Password
        {
            get { return _passwordTextBox.Text; }
        }

        /// <summary>
        /// Asks for the password of the task's encrypted file on the owner's UI thread. Invoke waits
        /// until the dialog has closed, so the password is set before the import starts. If the
        /// dialog is not confirmed, the task is still imported without a password and the engine
        /// is left to report the failure.
        /// </summary>
        public static void AskForPassword(Form owner, Icon icon, IExportImportTask task)
        {
            owner.Invoke((Action)(() =>
            {
                QuarorioImportPwdDialog passwordDialog = new QuarorioImportPwdDialog();
                passwordDialog.Icon = icon;

                if (passwordDialog.ShowDialog(owner) == DialogResult.OK)
                {
                    task.UsePasswordProtection = true;
                    task.Password = passwordDialog.Password;
                }
            }));
        }

        private void PasswordTextBoxTextChanged(object sender, EventArgs e)
        {
            _okButton.Enabled = _passwordTextBox.TextLength > 0;
        }
    }
}
