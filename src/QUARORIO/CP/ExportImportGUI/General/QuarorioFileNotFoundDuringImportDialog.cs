using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Tools.ControlUtilties;

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// Tells that a file of the import is missing and asks what to do: look for it (Retry),
    /// import without it (Ignore) or stop the import (Cancel). ApplyToAll gives the same answer
    /// for every further missing file.
    /// </summary>
    public class QuarorioFileNotFoundDuringImportDialog : Form
    {
        private const string VERDANA_FONT = "Verdana";

        private readonly Label _lblErrorMessage;
        private readonly CheckBox _applyToAllCheckBox;
        private readonly Button _browseButton;
        private readonly Button _ignoreButton;
        private readonly Button _cancelButton;

        public QuarorioFileNotFoundDuringImportDialog(string missingFilePath)
        {
            _lblErrorMessage = new Label
            {
                AutoSize = false,
                Location = new Point(12, 12),
                Size = new Size(436, 60),
                Text = QUARORIO.Localized.Resources.Properties.Resources.QuarorioFileNotFoundDuringImportDialog_lblErrorMessage_TextFormat(missingFilePath)
            };
            _applyToAllCheckBox = new CheckBox { AutoSize = true, Location = new Point(12, 80), Text = "Apply to all" };
            _browseButton = new Button { Location = new Point(211, 110), Size = new Size(75, 25), Text = "Browse...", DialogResult = DialogResult.Retry };
            _ignoreButton = new Button { Location = new Point(292, 110), Size = new Size(75, 25), Text = "Ignore", DialogResult = DialogResult.Ignore };
            _cancelButton = new Button { Location = new Point(373, 110), Size = new Size(75, 25), Text = "Cancel", DialogResult = DialogResult.Cancel };

            AcceptButton = _browseButton;
            CancelButton = _cancelButton;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(460, 147);
            Controls.Add(_lblErrorMessage);
            Controls.Add(_applyToAllCheckBox);
            Controls.Add(_browseButton);
            Controls.Add(_ignoreButton);
            Controls.Add(_cancelButton);
            Font = new Font(VERDANA_FONT, 11f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "QuarorioFileNotFoundDuringImportDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            QATools.Namer.ApplyTo(this);
        }

        /// <summary>
        /// Whether the answer holds for every further missing file of this import.
        /// </summary>
        public bool ApplyToAll
        {
            get { return _applyToAllCheckBox.Checked; }
        }
    }
}
