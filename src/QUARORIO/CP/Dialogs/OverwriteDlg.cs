/*
 * Asks whether a restored file should replace an existing one, showing both full paths read-only.
 * Yes and No set the form's DialogResult, which the OverwriteDialogResult property maps to the
 * restore's own result type. Enter answers Yes and Escape answers No.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Asked during a system restore when a restored file would replace an existing one: Yes
    /// overwrites the existing file, No keeps it.
    /// </summary>
    public class OverwriteDlg : Form
    {
        private Label _messageLabel;
        private TextBox _restoreFileTextBox;
        private TextBox _destFileTextBox;
        private Button _yesButton;
        private Button _noButton;

        public OverwriteDlg(string restoreFileFullPath, string destFileFullPath)
        {
            InitializeComponent();
            Text = Resources.Overwrite;
            _messageLabel.Text = Resources.OverwriteExistingFile;
            _restoreFileTextBox.Text = restoreFileFullPath;
            _destFileTextBox.Text = destFileFullPath;
        }

        /// <summary>
        /// Yes for overwrite, No for keep; OK while the dialog was closed without an answer.
        /// </summary>
        public OverwriteDialogResult OverwriteDialogResult
        {
            // Any other result, such as None while the form is still open, maps to OK.
            get
            {
                switch (DialogResult)
                {
                    case DialogResult.Yes:
                        return OverwriteDialogResult.Yes;
                    case DialogResult.No:
                        return OverwriteDialogResult.No;
                    default:
                        return OverwriteDialogResult.OK;
                }
            }
        }

        private void InitializeComponent()
        {
            _messageLabel = new Label();
            _restoreFileTextBox = new TextBox();
            _destFileTextBox = new TextBox();
            _yesButton = new Button();
            _noButton = new Button();
            SuspendLayout();

            _messageLabel.Location = new Point(12, 12);
            _messageLabel.Size = new Size(460, 32);
            _messageLabel.Name = "_messageLabel";

            _restoreFileTextBox.Location = new Point(12, 50);
            _restoreFileTextBox.Size = new Size(460, 20);
            _restoreFileTextBox.ReadOnly = true;
            _restoreFileTextBox.Name = "_restoreFileTextBox";

            _destFileTextBox.Location = new Point(12, 78);
            _destFileTextBox.Size = new Size(460, 20);
            _destFileTextBox.ReadOnly = true;
            _destFileTextBox.Name = "_destFileTextBox";

            _yesButton.DialogResult = DialogResult.Yes;
            _yesButton.Location = new Point(316, 112);
            _yesButton.Size = new Size(75, 23);
            _yesButton.Text = "&Yes";
            _yesButton.Name = "_yesButton";

            _noButton.DialogResult = DialogResult.No;
            _noButton.Location = new Point(397, 112);
            _noButton.Size = new Size(75, 23);
            _noButton.Text = "&No";
            _noButton.Name = "_noButton";

            AcceptButton = _yesButton;
            CancelButton = _noButton;
            ClientSize = new Size(484, 147);
            Controls.Add(_messageLabel);
            Controls.Add(_restoreFileTextBox);
            Controls.Add(_destFileTextBox);
            Controls.Add(_yesButton);
            Controls.Add(_noButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "OverwriteDlg";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
