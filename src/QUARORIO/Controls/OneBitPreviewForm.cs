/*
 * Lets the user check and adjust screen angle and frequency per screened channel while previewing
 * that channel's 1-bit data. Init must run before the form is shown: it clones the image, prepares
 * the preview engine with the soft-proof XML and fills the list. Selecting a list entry loads the
 * channel's values into the spinners, points the engine at the channel and fetches a section.
 * Spinner edits write straight into the selected channel of the clone. Next and Zoom ask the
 * engine for a new bitmap, and ShowPreview swaps it in and disposes the old one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Preview;
using Resources = QUARORIO.CPTools.Controls.Properties.Resources;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Manual screening of a 1-bit image: for each screened channel it shows a section of the
    /// channel's 1-bit data (the preview engine picks the sections; "Next" asks for the next one,
    /// "Zoom" doubles the section) and lets the screen angle and frequency be set. The form works
    /// on a copy of the image; Image hands the edited copy back, and the caller takes the screen
    /// values over on OK.
    /// </summary>
    public class OneBitPreviewForm : Form
    {
        /// <summary>
        /// The clone made in Init; the spinner handlers write only into its channels, so the
        /// caller's image is untouched until it reads Image.
        /// </summary>
        private IImage _image;
        private OneBitPreviewClass _previewClass;
        /// <summary>
        /// Parallel to the list box items: list index i is entry i here. It holds only channels
        /// with a ScreenInfo, so the handlers read ScreenInfo without a null check.
        /// </summary>
        private readonly List<IChannel> _screenedChannels = new List<IChannel>();
        /// <summary>
        /// True while a channel's values are loaded into the spinners, so their ValueChanged
        /// handlers do not write clamped values back; without it an angle of 400 would be saved as
        /// 360.
        /// </summary>
        private bool _updating;

        private ListBox _channelListBox;
        private PictureBox _previewPictureBox;
        private Label _angleLabel;
        private NumericUpDown _angleUpDown;
        private Label _frequencyLabel;
        private NumericUpDown _frequencyUpDown;
        private CheckBox _zoomCheckBox;
        private Button _nextButton;
        private Button _okButton;
        private Button _cancelButton;

        public OneBitPreviewForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The edited copy of the image given to Init.
        /// </summary>
        public IImage Image
        {
            get { return _image; }
        }

        /// <summary>
        /// selectedIndex is the index of the screened channel shown first (-1: the first one).
        /// </summary>
        public void Init(ICPSystem cpSystem, IImage image, string softProofXml, int selectedIndex)
        {
            // Edits go to this copy, so Cancel leaves the given image as it was.
            _image = (IImage)image.Clone();
            Icon = cpSystem.ProductInfo.ProductIcon;
            Text = cpSystem.ProductInfo.ProductCaption;

            // The engine is set up in this order (construct, Init, image data) before any channel
            // ID is given to it.
            _previewClass = new OneBitPreviewClass(cpSystem.Interop);
            _previewClass.Init();
            _previewClass.SetImageData(softProofXml);

            _channelListBox.Items.Clear();
            _screenedChannels.Clear();
            foreach (IChannel channel in _image.Channels)
            {
                if (channel.ScreenInfo != null)
                {
                    _screenedChannels.Add(channel);
                    _channelListBox.Items.Add(channel.ChannelName);
                }
            }

            if (_screenedChannels.Count > 0)
            {
                // Setting SelectedIndex raises SelectedIndexChanged, which loads the first
                // preview. An out-of-range index falls back to 0: asking for 5 with three screened
                // channels shows the first. With no screened channels nothing is selected and no
                // preview is fetched.
                _channelListBox.SelectedIndex = selectedIndex >= 0 && selectedIndex < _screenedChannels.Count ? selectedIndex : 0;
            }
        }

        private IChannel SelectedChannel
        {
            get
            {
                int index = _channelListBox.SelectedIndex;
                // Null when nothing is selected, which every handler uses to do nothing.
                return index >= 0 && index < _screenedChannels.Count ? _screenedChannels[index] : null;
            }
        }

        private void ChannelListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            IChannel channel = SelectedChannel;
            if (channel == null)
                return;

            _updating = true;
            // Values outside the spinner range are clamped for display only: a frequency of 2500
            // shows as 2000, an angle of -10 as 0.
            _angleUpDown.Value = ClampTo(_angleUpDown, channel.ScreenInfo.ScreenAngle);
            _frequencyUpDown.Value = ClampTo(_frequencyUpDown, channel.ScreenInfo.ScreenFreq);
            _updating = false;

            // The engine must know the channel before the first section is requested; the current
            // Zoom state is passed along.
            _previewClass.SetChannelID(channel.ID);
            ShowPreview(_previewClass.GetNextOneBitPreviewImage(_zoomCheckBox.Checked));
        }

        private static decimal ClampTo(NumericUpDown upDown, double value)
        {
            // Converts to decimal and clips to [Minimum, Maximum], because setting
            // NumericUpDown.Value outside that range throws.
            return Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, (decimal)value));
        }

        private void ShowPreview(Image image)
        {
            // The new bitmap is set before the old one is disposed, so the picture box never holds
            // a disposed image.
            Image old = _previewPictureBox.Image;
            _previewPictureBox.Image = image;
            if (old != null)
                old.Dispose();

            // A null image while a channel is selected means the engine returned no section, and
            // the user is told.
            if (image == null && SelectedChannel != null)
            {
                MessageBox.Show(this, Resources.OneBitPreviewFormNoSuitableAreaFoundPictureMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            if (SelectedChannel != null)
                ShowPreview(_previewClass.GetNextOneBitPreviewImage(_zoomCheckBox.Checked));
        }

        private void ZoomCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling calls the zoom variant with the new checked state instead of moving to the
            // next section.
            if (SelectedChannel != null)
                ShowPreview(_previewClass.GetOneBitPreviewImageWithZoom(_zoomCheckBox.Checked));
        }

        private void AngleUpDown_ValueChanged(object sender, EventArgs e)
        {
            IChannel channel = SelectedChannel;
            // Ignored while the form itself sets the value or when no channel is selected.
            if (!_updating && channel != null)
                channel.ScreenInfo.ScreenAngle = (double)_angleUpDown.Value;
        }

        private void FrequencyUpDown_ValueChanged(object sender, EventArgs e)
        {
            IChannel channel = SelectedChannel;
            if (!_updating && channel != null)
                channel.ScreenInfo.ScreenFreq = (double)_frequencyUpDown.Value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The engine and the bitmap last shown are disposed here, together with the form.
                if (_previewClass != null)
                {
                    _previewClass.Dispose();
                    _previewClass = null;
                }
                if (_previewPictureBox.Image != null)
                {
                    _previewPictureBox.Image.Dispose();
                    _previewPictureBox.Image = null;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _channelListBox = new ListBox();
            _previewPictureBox = new PictureBox();
            _angleLabel = new Label();
            _angleUpDown = new NumericUpDown();
            _frequencyLabel = new Label();
            _frequencyUpDown = new NumericUpDown();
            _zoomCheckBox = new CheckBox();
            _nextButton = new Button();
            _okButton = new Button();
            _cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)_previewPictureBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_angleUpDown).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_frequencyUpDown).BeginInit();
            SuspendLayout();

            _channelListBox.Location = new Point(12, 12);
            _channelListBox.Size = new Size(160, 264);
            _channelListBox.Name = "_channelListBox";
            _channelListBox.SelectedIndexChanged += ChannelListBox_SelectedIndexChanged;

            _previewPictureBox.Location = new Point(184, 12);
            _previewPictureBox.Size = new Size(264, 264);
            _previewPictureBox.BorderStyle = BorderStyle.FixedSingle;
            _previewPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            _previewPictureBox.BackColor = Color.White;
            _previewPictureBox.Name = "_previewPictureBox";

            _angleLabel.Location = new Point(12, 290);
            _angleLabel.Size = new Size(80, 20);
            _angleLabel.Text = "Angle";
            _angleUpDown.Location = new Point(96, 288);
            _angleUpDown.Size = new Size(76, 20);
            _angleUpDown.DecimalPlaces = 1;
            _angleUpDown.Maximum = 360m;
            _angleUpDown.Name = "_angleUpDown";
            _angleUpDown.ValueChanged += AngleUpDown_ValueChanged;

            _frequencyLabel.Location = new Point(12, 318);
            _frequencyLabel.Size = new Size(80, 20);
            _frequencyLabel.Text = "Frequency";
            _frequencyUpDown.Location = new Point(96, 316);
            _frequencyUpDown.Size = new Size(76, 20);
            _frequencyUpDown.DecimalPlaces = 1;
            _frequencyUpDown.Maximum = 2000m;
            _frequencyUpDown.Name = "_frequencyUpDown";
            _frequencyUpDown.ValueChanged += FrequencyUpDown_ValueChanged;

            _zoomCheckBox.Location = new Point(184, 288);
            _zoomCheckBox.Size = new Size(80, 20);
            _zoomCheckBox.Text = "Zoom";
            _zoomCheckBox.Name = "_zoomCheckBox";
            _zoomCheckBox.CheckedChanged += ZoomCheckBox_CheckedChanged;

            _nextButton.Location = new Point(373, 286);
            _nextButton.Size = new Size(75, 23);
            _nextButton.Text = "Next";
            _nextButton.Name = "_nextButton";
            _nextButton.Click += NextButton_Click;

            _okButton.DialogResult = DialogResult.OK;
            _okButton.Location = new Point(292, 345);
            _okButton.Size = new Size(75, 23);
            _okButton.Text = "OK";
            _okButton.Name = "_okButton";
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Location = new Point(373, 345);
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.Text = "Cancel";
            _cancelButton.Name = "_cancelButton";

            AcceptButton = _okButton;
            CancelButton = _cancelButton;
            ClientSize = new Size(460, 380);
            Controls.AddRange(new Control[] { _channelListBox, _previewPictureBox, _angleLabel, _angleUpDown, _frequencyLabel, _frequencyUpDown,
                _zoomCheckBox, _nextButton, _okButton, _cancelButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "OneBitPreviewForm";
            ((System.ComponentModel.ISupportInitialize)_previewPictureBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)_angleUpDown).EndInit();
            ((System.ComponentModel.ISupportInitialize)_frequencyUpDown).EndInit();
            ResumeLayout(false);
        }
    }
}
