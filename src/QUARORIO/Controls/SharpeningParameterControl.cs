/*
 * Edits sharpening settings for a list of ISharpening records. FillControlFromEntity shows the
 * first record in the method combo box, the two track bars with their text boxes, and the six
 * unsharp-mask edits, then keeps a copy of the list. Each edit handler writes the new value to
 * every record in that copy through GetSharpeningListCopy. That method returns an empty list while
 * _sendChange is false, so values set from code during loading are not written back. The method
 * combo swaps the positions and tab stops of the two panels, and the remaining public methods
 * enable the RGB or CMYK controls or recolor single inputs.
 */
using QUARORIO.CPTypes.Types;
using QUARORIO.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    public partial class SharpeningParameterControl : UserControl
    {
        /// <summary>
        /// Gate for all write-back: false until a load finishes, so edits before the first
        /// non-empty FillControlFromEntity (or a UseSharpness call) reach no record.
        /// </summary>
        private bool _sendChange;
        /// <summary>
        /// Font the control has right after InitializeComponent applied its resources;
        /// ShouldSerializeFont and ResetFont compare against it, and DisposePrivate (called from
        /// Dispose(true)) disposes it.
        /// </summary>
        private readonly Font _defaultFont;
        
        public SharpeningParameterControl()
        {            
            InitializeComponent();
            // Must run after InitializeComponent so the captured font is the one the resources
            // set, not the inherited default.
            _defaultFont = Font;

            // Runs after InitializeComponent because it reads the panel locations the resources
            // have just applied.
            CustomInitializeComponent();
        }

        #region Overrides

        private void DisposePrivate()
        {
            _defaultFont.Dispose();
        }

        #endregion

        #region Font Overrides
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// Designer serialization hook: the Font property is written to designer code only when it
        /// differs from the captured font.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return !Font.Equals(_defaultFont);
        }

        public override void ResetFont()
        {
            Font = _defaultFont;
        }
        #endregion



        #region Public methods
        /// <summary>
        /// Only the first record is shown in the controls, but the whole list is kept, so later
        /// edits go to every record. Events raised while the controls are set find _sendChange
        /// false and write nothing. A null or empty list returns early with _sendChange still
        /// false, so edits are then written to no record until a non-empty list is loaded.
        /// </summary>
        public void FillControlFromEntity(IList<QUARORIO.Types.ISharpening> sharpeningParameterCollection)
        {
            _sendChange = false;

            if (sharpeningParameterCollection == null || sharpeningParameterCollection.Count == 0)
            {
                return;
            }

            try
            {
                QUARORIO.Types.ISharpening record = sharpeningParameterCollection[0];

                if (record.CurrentSharpness != QUARORIO.Types.SharpnessMethodType.None)
                {
                    // Index 0 is the 3D sharpness item and 1 the unsharp mask item, matching the
                    // order CustomInitializeComponent adds them; for None the combo keeps its
                    // current selection.
                    _sharpnessMethodTypeComboBox.SelectedIndex = (record.CurrentSharpness == QUARORIO.Types.SharpnessMethodType.Sharpness) ? 0 : 1;
                }

                // TrackBar.Value throws if the value is outside Minimum..Maximum (0..20 here), so
                // the values are clamped to that range before they are set.
                trackBarCMYK.Value = Math.Max(trackBarCMYK.Minimum, Math.Min(trackBarCMYK.Maximum, record.SharpnessCMYK));
                trackBarRGB.Value = Math.Max(trackBarRGB.Minimum, Math.Min(trackBarRGB.Maximum, record.SharpnessRGB));
                textBoxCMYK3D.Text = trackBarCMYK.Value.ToString();
                textBoxRGB3D.Text = trackBarRGB.Value.ToString();

                _CMYKAmountStringEdit.Value = record.UnsharpAmountCMYK;
                _RGBAmountStringEdit.Value = record.UnsharpAmountRGB;
                _CMYKPixelStringEdit.Value = record.UnsharpRadiusCMYK;
                _RGBPixelStringEdit.Value = record.UnsharpRadiusRGB;
                _CMYKThresholdStringEdit.Value = record.UnsharpThresholdCMYK;
                _RGBThresholdStringEdit.Value = record.UnsharpThresholdRGB;

                // The copy holds the same record objects, so handlers change the caller's records;
                // only later adds or removes on the caller's list are not seen. If any earlier
                // step throws, the catch keeps the previous list.
                lock (_sharpeningParameterCollection)
                {
                    _sharpeningParameterCollection = new List<QUARORIO.Types.ISharpening>(sharpeningParameterCollection);
                }
            }
            catch(Exception)
            {
            }
            // Reached on success and after a swallowed exception alike, so write-back resumes in
            // both cases.
            _sendChange = true;
        }

        /// <summary>
        /// With sendChange false, GetSharpeningListCopy returns an empty list and no record is
        /// changed; _sendChange is set to true afterwards either way.
        /// </summary>
        public void UseSharpness(bool useSharpness, bool sendChange)
        {
            _sendChange = sendChange;
            // Turning sharpness on takes the method from the combo: index 0 gives Sharpness; any
            // other index, including -1, gives Unsharp.
            foreach (ISharpening s in GetSharpeningListCopy())
            {
                if (s == null)
                    continue;
                if (!useSharpness)
                {
                    s.CurrentSharpness = SharpnessMethodType.None;
                    continue;
                }
                s.CurrentSharpness = (_sharpnessMethodTypeComboBox.SelectedIndex == 0) ? SharpnessMethodType.Sharpness : SharpnessMethodType.Unsharp;
            }
            _sendChange = true;
        }

        /// <summary>
        /// Null or any other color space disables the whole control. The CMYK and RGB cases only
        /// switch the inputs for each color domain and leave the control's own Enabled as it was.
        /// </summary>
        public void EnableColorDomainSpecific(ColorSpace? colorDomain)
        {
            if(!colorDomain.HasValue)
            {
                Enabled = false;
                return;
            }
            switch (colorDomain.Value)
            {
                case ColorSpace.csCMYK:
                case ColorSpace.CMYK8:
                case ColorSpace.CMYK16:
                    EnableRGBSpecific(false);
                    EnableCMYKSpecific(true);
                    break;
                case ColorSpace.csRGB:
                    EnableRGBSpecific(true);
                    EnableCMYKSpecific(false);
                    break;
                default:
                    Enabled = false;
                    break;
            }
        }
        #endregion
        private void EnableRGBSpecific(bool enable)
        {
            _RGBUnsharpMaskLabel.Enabled = enable;
            // Chained assignment gives every RGB label, edit, track bar and text box the same
            // flag.
            _RGBThresholdLabel.Enabled = _RGBPixelLabel.Enabled = _RGBAmountLabel.Enabled = _RGBThresholdStringEdit.Enabled = _RGBPixelStringEdit.Enabled = _RGBAmountStringEdit.Enabled = trackBarRGB.Enabled = textBoxRGB3D.Enabled = enable;
        }

        private void EnableCMYKSpecific(bool enable)
        {
            label1.Enabled = label2.Enabled = _CMYKAmountLabel.Enabled = _CMYKThresholdStringEdit.Enabled = _CMYKPixelStringEdit.Enabled = _CMYKAmountStringEdit.Enabled = _CMYKUnsharpMaskLabel.Enabled = textBoxCMYK3D.Enabled = trackBarCMYK.Enabled = enable;                        
        }

        /// <summary>
        /// Items are added in the order the index checks elsewhere rely on: 0 for 3D sharpness, 1
        /// for unsharp mask. The 3D panel's designed spot becomes the lower slot and the unsharp
        /// panel's the upper one.
        /// </summary>
        private void CustomInitializeComponent()
        {
            _sharpnessMethodTypeComboBox.Items.Add(QUARORIO.Localized.Resources.Properties.Resources.ThreeDSharpness);
            _sharpnessMethodTypeComboBox.Items.Add(QUARORIO.Localized.Resources.Properties.Resources.UnsharpMask);
            _lowerLocation = _3DSharpnessPanel.Location;
            _upperLocation = _UnsharpMaskPanel.Location;
        }

        /// <summary>
        /// Sets TabStop property in terms of the corresponding panel's visibility
        /// </summary>
        private void SetTabStop(int index)
        {
            // Only the inputs on the panel moved to the upper slot take tab stops; an index of -1
            // counts as unsharp mask.
            bool is3DSharpness = index == 0;
            trackBarCMYK.TabStop = textBoxCMYK3D.TabStop = trackBarRGB.TabStop = 
                textBoxRGB3D.TabStop = is3DSharpness;

            _RGBAmountStringEdit.TabStop = _RGBPixelStringEdit.TabStop =
                _RGBThresholdStringEdit.TabStop = _CMYKThresholdStringEdit.TabStop =
                _CMYKPixelStringEdit.TabStop = _CMYKAmountStringEdit.TabStop = !is3DSharpness;
        }

        #region Event Handling
        /// <summary>
        /// Index 0 moves the 3D panel up and the unsharp panel down, index 1 does the reverse, and
        /// -1 leaves both where they are. The method is written to the records only while the
        /// control is enabled.
        /// </summary>
        private void OnSharpnessMethodTypeComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_sharpnessMethodTypeComboBox.SelectedIndex == 0)
            {
                _UnsharpMaskPanel.Location = _lowerLocation;
                _3DSharpnessPanel.Location = _upperLocation;
            }
            if (_sharpnessMethodTypeComboBox.SelectedIndex == 1)
            {
                _3DSharpnessPanel.Location = _lowerLocation;
                _UnsharpMaskPanel.Location = _upperLocation;
            }
            this.SetTabStop(_sharpnessMethodTypeComboBox.SelectedIndex);
            if (!Enabled)
                return;

            foreach (ISharpening s in GetSharpeningListCopy())
            {
                if (s != null)
                    s.CurrentSharpness = (_sharpnessMethodTypeComboBox.SelectedIndex == 0) ? SharpnessMethodType.Sharpness : SharpnessMethodType.Unsharp;
            }
        }

        private void OnTrackBarRGBScroll(object sender, EventArgs e)
        {
            // Writes nothing itself; setting Text raises textBoxRGB3D_TextChanged, which updates
            // the track bar and the records.
            textBoxRGB3D.Text = trackBarRGB.Value.ToString();
        }

        private void textBoxRGB3D_TextChanged(object sender, EventArgs e)
        {
            // An empty box is allowed while typing and writes nothing; textBoxRGB3D_Leave refills
            // it when focus moves away.
            if (string.IsNullOrEmpty(textBoxRGB3D.Text))
            {
                return;
            }

            int value;
            // Text that is not a whole number in 0..20 reverts to the track bar value: typing "25"
            // while the bar is at 7 puts "7" back. Setting Text raises this handler again, now
            // with a valid value.
            if (int.TryParse(textBoxRGB3D.Text, out value) && value >= trackBarRGB.Minimum && value <= trackBarRGB.Maximum)
            {
                trackBarRGB.Value = value;
                foreach (ISharpening s in GetSharpeningListCopy())
                {
                    if (s != null)
                        s.SharpnessRGB = trackBarRGB.Value;
                }
            }
            else
            {
                textBoxRGB3D.Text = trackBarRGB.Value.ToString();
            }
        }

        private void textBoxRGB3D_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxRGB3D.Text))
            {
                textBoxRGB3D.Text = trackBarRGB.Value.ToString();
            }
        }

        private void OnTrackBarCMYKScroll(object sender, EventArgs e)
        {
            // Unlike the RGB scroll handler, this writes SharpnessCMYK directly as well as through
            // the Text change.
            textBoxCMYK3D.Text = trackBarCMYK.Value.ToString();
            foreach (ISharpening s in GetSharpeningListCopy())
            {
                if (s != null)
                    s.SharpnessCMYK = trackBarCMYK.Value;
            }
        }

        private void textBoxCMYK3D_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxCMYK3D.Text))
            {
                return;
            }

            int value;
            if (int.TryParse(textBoxCMYK3D.Text, out value) && value >= trackBarCMYK.Minimum && value <= trackBarCMYK.Maximum)
            {
                trackBarCMYK.Value = value;
                foreach (ISharpening s in GetSharpeningListCopy())
                {
                    if (s != null)
                        s.SharpnessCMYK = trackBarCMYK.Value;
                }
            }
            else
            {
                textBoxCMYK3D.Text = trackBarCMYK.Value.ToString();
            }
        }

        private void textBoxCMYK3D_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxCMYK3D.Text))
            {
                textBoxCMYK3D.Text = trackBarCMYK.Value.ToString();
            }
        }

        private void textBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Lets through only top-row and numpad digits, Delete, Backspace, Left and Right;
            // other key presses are suppressed. Pasted text does not come through this handler, so
            // the TextChanged handlers still check the range.
            bool handled = (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) ||
                           (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9) ||
                           e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back ||
                           e.KeyCode == Keys.Left || e.KeyCode == Keys.Right;
            e.SuppressKeyPress = !handled;
        }

        private void _RGBAmountStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            foreach (ISharpening s in GetSharpeningListCopy())
            {
                if (s != null)
                    s.UnsharpAmountRGB = (int)_RGBAmountStringEdit.Value;
            }
        }

        private void _RGBPixelStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            foreach (ISharpening s in GetSharpeningListCopy())
            {
                if (s != null)
                    s.UnsharpRadiusRGB = _RGBPixelStringEdit.Value;
            }
        }

        private void _RGBThresholdStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            foreach (ISharpening s in GetSharpeningListCopy())
            {
                if (s != null)
                    s.UnsharpThresholdRGB = (int)_RGBThresholdStringEdit.Value;
            }
        }

        private void _CMYKAmountStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            foreach (ISharpening s in GetSharpeningListCopy())
            {
                if (s != null)
                    s.UnsharpAmountCMYK = (int)_CMYKAmountStringEdit.Value;
            }
        }

        private void _CMYKPixelStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            foreach (ISharpening s in GetSharpeningListCopy())
            {
                if (s != null)
                    s.UnsharpRadiusCMYK = _CMYKPixelStringEdit.Value;
            }
        }

        private void _CMYKThresholdStringEdit_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
        {
            foreach (ISharpening s in GetSharpeningListCopy())
            {
                if (s != null)
                    s.UnsharpThresholdCMYK = (int)_CMYKThresholdStringEdit.Value;
            }
        }
#endregion

        #region Properties
        /// <summary>
        /// Hides base.Enabled instead of overriding it, so this setter runs only when it is called
        /// through a SharpeningParameterControl reference.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }

            set
            {
                base.Enabled = value;

                // Gives the combo a valid selection; setting it raises SelectedIndexChanged, which
                // places the panels and, once a list is loaded, writes Sharpness to the records.
                if (_sharpnessMethodTypeComboBox.SelectedIndex < 0)
                {
                    _sharpnessMethodTypeComboBox.SelectedIndex = 0;
                }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Handlers loop over a copy taken under the lock, not over the field, so a list swapped in
        /// by FillControlFromEntity is never changed while a loop runs over it.
        /// </summary>
        private IList<QUARORIO.Types.ISharpening> GetSharpeningListCopy()
        {
            if (!_sendChange)
            {
                return new List<QUARORIO.Types.ISharpening>();
            }

            IList<QUARORIO.Types.ISharpening> sharpeningListCopy;

            lock (_sharpeningParameterCollection)
            {
                sharpeningListCopy = new List<QUARORIO.Types.ISharpening>(_sharpeningParameterCollection);
            }

            return sharpeningListCopy;
        }
        #endregion

        public void HighlightSharpnessMethodCombo(Color color)
	    {
		    this._sharpnessMethodTypeComboBox.BackColor = color;
	    }

        /// <summary>
        /// StringEdit takes the color on both its BackColor and InnerBackColor; the other
        /// StringEdit highlight methods follow the same pattern.
        /// </summary>
        public void HighlightRgbAmount(Color color)
        {
            this._RGBAmountStringEdit.BackColor = color;
            this._RGBAmountStringEdit.InnerBackColor = color;
        }

        public void HighlightRgbRadius(Color color)
        {
            this._RGBPixelStringEdit.BackColor = color;
            this._RGBPixelStringEdit.InnerBackColor = color;
        }

        public void HighlightRgbThreshold(Color color)
        {
            this._RGBThresholdStringEdit.BackColor = color;
            this._RGBThresholdStringEdit.InnerBackColor = color;
        }

        public void HighlightCmykAmount(Color color)
        {
            this._CMYKAmountStringEdit.BackColor = color;
            this._CMYKAmountStringEdit.InnerBackColor = color;
        }

        public void HighlightCmykRadius(Color color)
        {
            this._CMYKPixelStringEdit.BackColor = color;
            this._CMYKPixelStringEdit.InnerBackColor = color;
        }

        public void HighlightCmykThreshold(Color color)
        {
            this._CMYKThresholdStringEdit.BackColor = color;
            this._CMYKThresholdStringEdit.InnerBackColor = color;
        }

        /// <summary>
        /// Colors the track bar and its text box together, since both show the same value.
        /// </summary>
        public void HighlightRgbTrackbar(Color color)
        {
            this.trackBarRGB.BackColor = color;
            this.textBoxRGB3D.BackColor = color;
        }

        public void HighlightCmykTrackbar(Color color)
        {
            this.trackBarCMYK.BackColor = color;
            this.textBoxCMYK3D.BackColor = color;
        }
    }
}
