/*
 * Edits the medium loaded in one printer through IPaperChangeDialogController. Init hands over the
 * controller, enables the inputs according to the access level and fills the controls from the
 * controller. Each control change writes its value to the controller. Changing the medium or the
 * old-names setting, or resetting, refills every control because the offered choices depend on
 * them. The _filling flag stops those refills from writing back. OK updates advanced settings and
 * saves the printer, and the form stays open if saving fails. Any close also closes the
 * controller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes.Enums;
using QUARORIO.Tools.Attributes;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Changes the medium loaded in a printer: medium, size and orientation. The controller edits
    /// a copy of the printer; OK saves it, Cancel drops the changes. Read-only access only shows
    /// the values.
    /// </summary>
    public class PaperChangeDialog : Form
    {
        private IPaperChangeDialogController _controller;
        /// <summary>
        /// True while FillControls sets the controls, so their change events do not write
        /// programmatic values back into the controller.
        /// </summary>
        private bool _filling;

        private Label _printerLabel;
        private ComboBox _mediaComboBox;
        private ComboBox _sizeComboBox;
        private RadioButton _portraitRadioButton;
        private RadioButton _landscapeRadioButton;
        private CheckBox _oldNamesCheckBox;
        private Button _resetButton;
        private Label _messageLabel;
        private Button _okButton;
        private Button _cancelButton;

        /// <summary>
        /// Init must be called before the form is shown; the handlers use the controller, which is
        /// null until then.
        /// </summary>
        public PaperChangeDialog()
        {
            InitializeComponent();
            Text = Resources.ChangePaper;
        }

        public void Init(IPaperChangeDialogController controller)
        {
            _controller = controller;
            Icon = controller.ProductIcon;
            _printerLabel.Text = controller.PrinterName;

            // Read-only access disables every input and OK, while Cancel still closes the dialog.
            bool editable = controller.DialogAccessLvl != DialogAccessLevel.ReadOnly;
            _mediaComboBox.Enabled = editable;
            _sizeComboBox.Enabled = editable;
            _portraitRadioButton.Enabled = editable;
            _landscapeRadioButton.Enabled = editable;
            _okButton.Enabled = editable;

            FillControls();
        }

        private void FillControls()
        {
            _filling = true;
            try
            {
                // Only the media the printer can take are offered.
                Fill(_mediaComboBox, _controller.PaperCollection, _controller.PaperTypeID, _controller.IsPaperTypeSupported);
                Fill(_sizeComboBox, _controller.PaperSizeCollection, _controller.PaperSize, null);

                // Roll paper has no orientation.
                _portraitRadioButton.Visible = !_controller.IsRollPaper;
                _landscapeRadioButton.Visible = !_controller.IsRollPaper;
                _portraitRadioButton.Checked = _controller.IsPortrait;
                _landscapeRadioButton.Checked = !_controller.IsPortrait;

                // Old names and reset also follow the media combo's enabled state, so read-only
                // access disables them too.
                _oldNamesCheckBox.Enabled = _controller.IsOldNamesInUseEnabled && _mediaComboBox.Enabled;
                _oldNamesCheckBox.Checked = _controller.IsOldNamesInUse;
                _resetButton.Enabled = _controller.IsResetAdvancedSettingsAvailable() && _mediaComboBox.Enabled;

                _messageLabel.Text = _controller.IsLoadedMediaAvailable ? string.Empty : Resources.PaperChangeDialog_LoadedPaperNotAvailable;
            }
            finally
            {
                _filling = false;
            }
        }

        /// <summary>
        /// Rebuilds the items, skipping Guid-valued items the predicate rejects; a null predicate
        /// offers all of them. The item whose value equals selected becomes the selection, and if
        /// none matches, nothing is selected. Non-Guid items are always added but never selected.
        /// </summary>
        private static void Fill(ComboBox comboBox, QUARORIOPropertyItemCollection items, Guid selected, Predicate<Guid> offered)
        {
            comboBox.BeginUpdate();
            comboBox.Items.Clear();
            if (items != null)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    if (offered != null && items[i].ItemValue is Guid && !offered((Guid)items[i].ItemValue))
                    {
                        continue;
                    }
                    comboBox.Items.Add(items[i]);
                    if (items[i].ItemValue is Guid && (Guid)items[i].ItemValue == selected)
                    {
                        // Selecting here raises SelectedIndexChanged; callers set _filling so this
                        // does not reach the controller.
                        comboBox.SelectedIndex = comboBox.Items.Count - 1;
                    }
                }
            }
            comboBox.EndUpdate();
        }

        private static Guid SelectedID(ComboBox comboBox)
        {
            QUARORIOPropertyItem item = comboBox.SelectedItem as QUARORIOPropertyItem;
            // Returns empty when nothing is selected or the value is not a Guid, and the handlers
            // ignore that case.
            return item != null && item.ItemValue is Guid ? (Guid)item.ItemValue : Guid.Empty;
        }

        #region Events
        private void MediaComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            Guid paperType = SelectedID(_mediaComboBox);
            if (_filling || paperType == Guid.Empty)
            {
                return;
            }
            // The medium is written before the refill, so the size list and message are read for
            // the new medium.
            _controller.PaperTypeID = paperType;
            // The sizes depend on the medium.
            FillControls();
        }

        private void SizeComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            Guid paperSize = SelectedID(_sizeComboBox);
            if (_filling || paperSize == Guid.Empty)
            {
                return;
            }
            _controller.PaperSize = paperSize;
        }

        private void OrientationCheckedChanged(object sender, EventArgs e)
        {
            // A switch raises CheckedChanged on both radio buttons; only the one becoming checked
            // passes, so the controller is set once.
            if (_filling || !((RadioButton)sender).Checked)
            {
                return;
            }
            _controller.IsPortrait = _portraitRadioButton.Checked;
        }

        private void OldNamesCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            if (_filling)
            {
                return;
            }
            _controller.IsOldNamesInUse = _oldNamesCheckBox.Checked;
            // The controls are refilled so every list is read again with the new setting.
            FillControls();
        }

        private void ResetButtonClick(object sender, EventArgs e)
        {
            _controller.ResetPaperAdvancedSettings();
            FillControls();
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            // Advanced settings are updated before the save so that the save includes them.
            _controller.UpdateAdvancedPaperSettings();
            global::QUARORIO.Interfaces.QuarorioResult.IQuarorioResult result = _controller.SavePrinter();
            // On failure the message is shown and the dialog stays open, to try again or cancel.
            if (!result.Succeeded)
            {
                MessageBox.Show(this, result.UserMessage, _controller.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // This runs for OK, Cancel and the title-bar close alike; the null check covers a form
            // closed before Init.
            if (_controller != null)
            {
                _controller.Close();
            }
            base.OnFormClosed(e);
        }
        #endregion

        private static Label CreateLabel(string text, int top)
        {
            Label label = new Label();
            label.Text = text;
            // Offset by 3 pixels to line up with the combo at the same top.
            label.Location = new Point(12, top + 3);
            label.Size = new Size(110, 20);
            return label;
        }

        /// <summary>
        /// Both radio buttons sit directly on the form, so they form one group: checking one
        /// unchecks the other, and they share OrientationCheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            _printerLabel = new Label();
            _mediaComboBox = new ComboBox();
            _sizeComboBox = new ComboBox();
            _portraitRadioButton = new RadioButton();
            _landscapeRadioButton = new RadioButton();
            _oldNamesCheckBox = new CheckBox();
            _resetButton = new Button();
            _messageLabel = new Label();
            _okButton = new Button();
            _cancelButton = new Button();
            SuspendLayout();

            _printerLabel.Location = new Point(12, 12);
            _printerLabel.Size = new Size(400, 20);
            _printerLabel.Font = new Font("Verdana", 9F, FontStyle.Bold);
            _printerLabel.Name = "_printerLabel";

            _mediaComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _mediaComboBox.Location = new Point(128, 40);
            _mediaComboBox.Size = new Size(284, 21);
            _mediaComboBox.Name = "_mediaComboBox";
            _mediaComboBox.SelectedIndexChanged += MediaComboBoxSelectedIndexChanged;

            _sizeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _sizeComboBox.Location = new Point(128, 70);
            _sizeComboBox.Size = new Size(284, 21);
            _sizeComboBox.Name = "_sizeComboBox";
            _sizeComboBox.SelectedIndexChanged += SizeComboBoxSelectedIndexChanged;

            _portraitRadioButton.Text = QUARORIOLabelAttribute.GetLabelForEnumItem(QUARORIO.CP.Printer.PaperOrientation.Portrait);
            _portraitRadioButton.Location = new Point(128, 100);
            _portraitRadioButton.Size = new Size(130, 20);
            _portraitRadioButton.Name = "_portraitRadioButton";
            _portraitRadioButton.CheckedChanged += OrientationCheckedChanged;

            _landscapeRadioButton.Text = QUARORIOLabelAttribute.GetLabelForEnumItem(QUARORIO.CP.Printer.PaperOrientation.Landscape);
            _landscapeRadioButton.Location = new Point(264, 100);
            _landscapeRadioButton.Size = new Size(148, 20);
            _landscapeRadioButton.Name = "_landscapeRadioButton";
            _landscapeRadioButton.CheckedChanged += OrientationCheckedChanged;

            _oldNamesCheckBox.Location = new Point(128, 126);
            _oldNamesCheckBox.Size = new Size(284, 20);
            _oldNamesCheckBox.Text = "Old media names";
            _oldNamesCheckBox.Name = "_oldNamesCheckBox";
            _oldNamesCheckBox.CheckedChanged += OldNamesCheckBoxCheckedChanged;

            _resetButton.Location = new Point(128, 152);
            _resetButton.Size = new Size(150, 23);
            _resetButton.Text = "Reset";
            _resetButton.Name = "_resetButton";
            _resetButton.Click += ResetButtonClick;

            _messageLabel.Location = new Point(12, 182);
            _messageLabel.Size = new Size(400, 32);
            _messageLabel.ForeColor = Color.DarkRed;
            _messageLabel.Name = "_messageLabel";

            _okButton.Text = "OK";
            _okButton.Location = new Point(256, 222);
            _okButton.Size = new Size(75, 23);
            _okButton.Name = "_okButton";
            _okButton.Click += OkButtonClick;

            _cancelButton.Text = "Cancel";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(337, 222);
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.Name = "_cancelButton";

            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new Size(424, 257);
            Controls.Add(_printerLabel);
            Controls.Add(CreateLabel(Resources.Main_System_MediaTab, 40));
            Controls.Add(_mediaComboBox);
            Controls.Add(CreateLabel(Resources.GUIElements_MediaFastAreaGeneral_Sizes, 70));
            Controls.Add(_sizeComboBox);
            Controls.Add(_portraitRadioButton);
            Controls.Add(_landscapeRadioButton);
            Controls.Add(_oldNamesCheckBox);
            Controls.Add(_resetButton);
            Controls.Add(_messageLabel);
            Controls.Add(_okButton);
            Controls.Add(_cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "PaperChangeDialog";
            ResumeLayout(false);
        }
    }
}
