/*
 * Shows and edits the colour management settings of a proof standard, and writes each change to
 * IStandardDialogController as soon as it is made. Init must run first: it stores the controller
 * and copies its profile type and five profile paths into the controls, while _filling keeps the
 * radio button handler from writing them back. It then sets which buttons work. Switching the
 * radio buttons calls SetProfileType and re-evaluates the buttons. Each "..." button opens a file
 * dialog through ChooseProfile and passes the chosen path to the matching controller property,
 * while the output profile is refreshed only through UpdateIccOutputProfile.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CP.Controller;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Colour management page of a proof standard: whether the standard works with ICC profiles
    /// or with MX profiles, and the profiles themselves. With ICC the input profile is chosen and
    /// the output profile, which follows from the standard's calibration, is shown; with MX the
    /// contone and dot proof profiles and the ICC characterization profile are chosen. Every choice
    /// goes straight to the controller.
    /// </summary>
    public class QuarorioStandardColorManagementCtrl : UserControl
    {
        /// <summary>
        /// The ICC filter serves the input and characterization profiles; the all-files filter
        /// serves the contone and dot proof profiles.
        /// </summary>
        private const string IccFilter = "ICC profiles (*.icc;*.icm)|*.icc;*.icm|All files (*.*)|*.*";
        private const string AllFilesFilter = "All files (*.*)|*.*";

        private IStandardDialogController _controller;
        private readonly RadioButton _iccRadioButton = new RadioButton();
        private readonly RadioButton _mxRadioButton = new RadioButton();
        private readonly TextBox _inputProfileTextBox = new TextBox();
        private readonly TextBox _outputProfileTextBox = new TextBox();
        private readonly TextBox _contoneProfileTextBox = new TextBox();
        private readonly TextBox _dotProofProfileTextBox = new TextBox();
        private readonly TextBox _characterizationProfileTextBox = new TextBox();
        private readonly Button _inputProfileButton = new Button();
        private readonly Button _contoneProfileButton = new Button();
        private readonly Button _dotProofProfileButton = new Button();
        private readonly Button _characterizationProfileButton = new Button();
        /// <summary>
        /// True while Init copies controller values into the controls, so the CheckedChanged events
        /// this raises are not sent back to the controller as user choices.
        /// </summary>
        private bool _filling;

        public QuarorioStandardColorManagementCtrl()
        {
            _iccRadioButton.Text = "ICC";
            _iccRadioButton.Bounds = new Rectangle(16, 12, 120, 20);
            _iccRadioButton.CheckedChanged += ProfileTypeRadioButton_CheckedChanged;
            _mxRadioButton.Text = "MX";
            _mxRadioButton.Bounds = new Rectangle(140, 12, 120, 20);
            _mxRadioButton.CheckedChanged += ProfileTypeRadioButton_CheckedChanged;
            Controls.Add(_iccRadioButton);
            Controls.Add(_mxRadioButton);

            // Rows start 28 pixels apart, and the wider gap between 72 and 112 sets the ICC rows
            // apart from the MX rows. The output profile row gets no browse button because its
            // value is shown, not chosen.
            AddRow("Input profile:", _inputProfileTextBox, _inputProfileButton, 44);
            AddRow("Output profile:", _outputProfileTextBox, null, 72);
            AddRow("Contone profile:", _contoneProfileTextBox, _contoneProfileButton, 112);
            AddRow("Dot proof profile:", _dotProofProfileTextBox, _dotProofProfileButton, 140);
            AddRow("Characterization:", _characterizationProfileTextBox, _characterizationProfileButton, 168);

            // The lambdas read _controller when clicked, not when wired, so they use the
            // controller that Init stored. Each one passes the matching default folder and a
            // setter that stores the chosen path.
            _inputProfileButton.Click += (sender, e) => ChooseProfile(_inputProfileTextBox, IccFilter, _controller.DefaultIccProfilePath,
                path => _controller.IccInputProfile = path);
            _contoneProfileButton.Click += (sender, e) => ChooseProfile(_contoneProfileTextBox, AllFilesFilter, _controller.DefaultProofProfilePath,
                path => _controller.MxContoneProfile = path);
            _dotProofProfileButton.Click += (sender, e) => ChooseProfile(_dotProofProfileTextBox, AllFilesFilter, _controller.DefaultProofProfilePath,
                path => _controller.MxDotProofProfile = path);
            _characterizationProfileButton.Click += (sender, e) => ChooseProfile(_characterizationProfileTextBox, IccFilter, _controller.DefaultIccProfilePath,
                path => _controller.IccCharacterizationProfile = path);
        }

        /// <summary>
        /// The label sits 3 pixels lower to line up with the text box's text, and the button sits
        /// one pixel higher and two pixels taller to frame it. Text boxes are read-only, so paths
        /// change only through the file dialog or Init.
        /// </summary>
        private void AddRow(string caption, TextBox textBox, Button button, int top)
        {
            Label label = new Label();
            label.Text = caption;
            label.Bounds = new Rectangle(16, top + 3, 120, 20);
            textBox.Bounds = new Rectangle(140, top, 300, 20);
            textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBox.ReadOnly = true;
            Controls.Add(label);
            Controls.Add(textBox);
            if (button != null)
            {
                button.Text = "...";
                button.Bounds = new Rectangle(446, top - 1, 28, 22);
                button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                Controls.Add(button);
            }
        }

        public void Init(IStandardDialogController controller)
        {
            _controller = controller;
            _filling = true;
            // Both buttons are set explicitly; any type other than ICCProfile shows as MX.
            _iccRadioButton.Checked = _controller.TypeOfProfile == ProfileType.ICCProfile;
            _mxRadioButton.Checked = _controller.TypeOfProfile != ProfileType.ICCProfile;
            _inputProfileTextBox.Text = _controller.IccInputProfile;
            _outputProfileTextBox.Text = _controller.IccOutputProfile;
            _contoneProfileTextBox.Text = _controller.MxContoneProfile;
            _dotProofProfileTextBox.Text = _controller.MxDotProofProfile;
            _characterizationProfileTextBox.Text = _controller.IccCharacterizationProfile;
            _filling = false;
            // Runs after _filling is cleared and after the radio buttons hold the controller's
            // type, because enabling depends on both.
            UpdateEnabling();
        }

        /// <summary>
        /// Shows the output profile the controller holds now; it changes with the calibration
        /// sets of the standard.
        /// </summary>
        public void UpdateIccOutputProfile()
        {
            if (_controller != null)
            {
                _outputProfileTextBox.Text = _controller.IccOutputProfile;
            }
        }

        /// <summary>
        /// An imported standard, or no controller yet, disables every choice. Otherwise the input
        /// button works only with ICC, and the contone and characterization buttons only with MX.
        /// The dot proof button works only with MX and only when the controller reports dot proof
        /// available.
        /// </summary>
        private void UpdateEnabling()
        {
            bool isIcc = _iccRadioButton.Checked;
            bool editable = _controller != null && !_controller.IsImportedStandard;
            _iccRadioButton.Enabled = editable;
            _mxRadioButton.Enabled = editable;
            _inputProfileButton.Enabled = editable && isIcc;
            _contoneProfileButton.Enabled = editable && !isIcc;
            _dotProofProfileButton.Enabled = editable && !isIcc && _controller.IsDotproofAvailable;
            _characterizationProfileButton.Enabled = editable && !isIcc;
        }

        private void ProfileTypeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // A switch fires CheckedChanged on both buttons, once for the one losing its check;
            // returning for the unchecked sender makes SetProfileType run once per switch.
            if (_filling || _controller == null || !((RadioButton)sender).Checked)
            {
                return;
            }
            _controller.SetProfileType(_iccRadioButton.Checked ? ProfileType.ICCProfile : ProfileType.MxProfile);
            UpdateEnabling();
        }

        private void ChooseProfile(TextBox textBox, string filter, string defaultFolder, Action<string> takeOver)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = filter;
                // The dialog opens in the current file's folder when that file exists, otherwise
                // in the default folder. A null, empty or missing folder leaves InitialDirectory
                // unset.
                string folder = File.Exists(textBox.Text) ? Path.GetDirectoryName(textBox.Text) : defaultFolder;
                if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                {
                    dialog.InitialDirectory = folder;
                }
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                // The box shows the path first, and then takeOver stores it in the controller;
                // cancelling changes neither.
                textBox.Text = dialog.FileName;
                takeOver(dialog.FileName);
            }
        }
    }
}
