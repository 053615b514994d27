/*
 * Shows two chart patches in a split view. The left half shows the patch assigned to InfoPatch and
 * the right half shows what SetSelectedPatch was given; each half has its geometry, per-channel
 * position and measured color values, and two color swatches. Each setter moves event
 * subscriptions from the old patch to the new one and then calls a Refresh method that rebuilds
 * the text and swatches; the patch change events call that same Refresh again later. Calls and
 * events from other threads are moved onto the control's thread before any control is touched. The
 * right half owns a button that marks selected patches as not measured, and its wanted state is
 * kept in a field that SetBtnNotMeasuredEnabled pushes to the button.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Controls.Properties;

namespace QUARORIO.Shared.Measurement.Controls
{
    [CLSCompliant(false)]
    public partial class QUARORIOMeasurePatchInfoControl : UserControl
    {
        /// <summary>
        /// Matches the signature of SetSelectedPatch so that the method can re-post itself through
        /// BeginInvoke when it is called off the UI thread.
        /// </summary>
        delegate void InvokePatch(IChartPatch selectedPatch, bool multipleSelected, List<IChartPatch> selectedPatches);

        #region Fields
        
        /// <summary>
        /// Patch shown in the left half; while assigned, its OnMeasureColorChanged and
        /// OnMeasuredChanged events are subscribed to the _infoPatch handlers.
        /// </summary>
        private IChartPatch _infoPatch;
        /// <summary>
        /// Single patch shown in the right half; while assigned, its two change events are
        /// subscribed to the _selectedPatch handlers.
        /// </summary>
        private IChartPatch _selectedPatch;
        /// <summary>
        /// Patches of a multiple selection; each one has selpatch_OnMeasuredChanged attached until
        /// a later multiple selection replaces the list.
        /// </summary>
        private List<IChartPatch> _selectedPatches;
        private bool _multipleSelected = false;
        /// <summary>
        /// Wanted enabled state of btnNotMeasured. Callers set it and then call
        /// SetBtnNotMeasuredEnabled, which copies it to the button.
        /// </summary>
        private bool _btnSetNotMeasuredEnabled = false;

        #endregion

        #region Constructors
        public QUARORIOMeasurePatchInfoControl()
        {
            // The label texts set below override what ApplyResources wrote during
            // InitializeComponent, so they must come after it.
            InitializeComponent();

            this.lblInfo.Text = string.Empty;
            this.lblInfoSelected.Text = string.Empty;

            this.lblPosition.Text = Resources.QUARORIOMeasurePatchInfoControl_Position_Color_Text;
            this.lblPositionSelected.Text = Resources.QUARORIOMeasurePatchInfoControl_Position_Color_Text;

            this.lblMeasured.Text = Resources.QUARORIOMeasurePatchInfoControl_Measured_Color_Text;
            this.lblMeasuredSelected.Text = Resources.QUARORIOMeasurePatchInfoControl_Measured_Color_Text;

            // Only the field is reset here; the button itself keeps its designer state until
            // SetBtnNotMeasuredEnabled first runs.
            _btnSetNotMeasuredEnabled = false;
        }
        #endregion

        /// <summary>
        /// Replaces the right-hand selection. When multipleSelected is true, selectedPatches is
        /// read through its Count, and any button state is recomputed from that list.
        /// </summary>
        public void SetSelectedPatch(IChartPatch selectedPatch, bool multipleSelected, List<IChartPatch> selectedPatches)
        {
            // check if this is called by an other thread than the thread that
            //  created the component
            if (InvokeRequired)
            {
                // BeginInvoke is asynchronous, so a call from another thread returns before any
                // field changes; the real work happens when the UI thread runs the posted call.
                BeginInvoke(new InvokePatch(SetSelectedPatch), new object[] { selectedPatch, multipleSelected, selectedPatches });
                return;
            }

            // Nothing happens when the same single patch arrives again with the same flag. For
            // example, repeating (p, false) is ignored, while repeating (p, true, list of 3) still
            // re-subscribes the list and refreshes.
            if (_selectedPatch != selectedPatch || this._multipleSelected != multipleSelected || (multipleSelected && selectedPatches.Count > 0))
            {
                // The single patch's subscriptions are swapped only on a real change. Detaching
                // from the old patch first stops its events from refreshing data for a patch that
                // is no longer shown.
                if (_selectedPatch != selectedPatch || this._multipleSelected != multipleSelected)
                {
                    if (_selectedPatch != null)
                    {
                        _selectedPatch.OnMeasureColorChanged -= _selectedPatch_OnMeasureColorChanged;
                        _selectedPatch.OnMeasuredChanged -= _selectedPatch_OnMeasuredChanged;
                    }

                    _selectedPatch = selectedPatch;

                    if (selectedPatch != null)
                    {
                        _selectedPatch.OnMeasureColorChanged += _selectedPatch_OnMeasureColorChanged;
                        _selectedPatch.OnMeasuredChanged += _selectedPatch_OnMeasuredChanged;
                    }

                    _multipleSelected = multipleSelected;
                }

                if (multipleSelected && selectedPatches.Count > 0)
                {
                    // The old list is detached before the new one is attached. A patch that is in
                    // both lists therefore loses one handler and gains one, and ends up with
                    // exactly one.
                    if (_selectedPatches != null)
                    {
                        foreach (IChartPatch selpatch in _selectedPatches)
                        {
                            selpatch.OnMeasuredChanged -= selpatch_OnMeasuredChanged;
                        }
                    }

                    if (selectedPatches != null)
                    {
                        foreach (IChartPatch selpatch in selectedPatches)
                        {
                            selpatch.OnMeasuredChanged += selpatch_OnMeasuredChanged;
                        }
                    }

                    _selectedPatches = selectedPatches;
                    _multipleSelected = multipleSelected;
                    // The button is disabled first. RefreshSelectedData below then decides the
                    // final state, either from the single patch or, when there is none, by
                    // rescanning the list through UpdateButtonNotMeasured(null).
                    _btnSetNotMeasuredEnabled = false;

                    SetBtnNotMeasuredEnabled();
                }

                RefreshSelectedData();
            }
        }

        /// <summary>
        /// Raised by any patch of a multiple selection. It is not marshaled here, but
        /// SetBtnNotMeasuredEnabled marshals the button update itself.
        /// </summary>
        private void selpatch_OnMeasuredChanged(object sender, Events.ChartPatchChangedEventArgs e)
        {
            UpdateButtonNotMeasured(e.ChangedPatch);
        }

        /// <summary>
        /// Recomputes the button only in multiple mode, and only when the button is off, no patch
        /// was given, or the given patch is now unmeasured. A patch that becomes measured while the
        /// button is already on cannot change the result.
        /// </summary>
        private void UpdateButtonNotMeasured(IChartPatch patch)
        {
            if (this._multipleSelected == true &&
                (this._btnSetNotMeasuredEnabled == false || patch == null || ((IChartPatch)patch).Measured == false))
            {
                bool enableButton = false;

                // The button is on if any patch in the list is measured. For example, with three
                // patches of which one is measured, it is on; once that patch turns unmeasured,
                // the rescan finds none and turns it off. A null list counts as empty.
                foreach (IChartPatch selpatch in this._selectedPatches ?? new List<IChartPatch>())
                {
                    if (selpatch.Measured == true)
                    {
                        enableButton = true;
                    }
                }

                _btnSetNotMeasuredEnabled = enableButton;

                SetBtnNotMeasuredEnabled();
            }
        }

        #region EventHandlers

        private void _infoPatch_OnMeasuredChanged(object sender, Events.ChartPatchChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                 // Re-posts the same handler onto the UI thread and returns; the else branch runs
                 // on that second pass.
                 this.BeginInvoke(new EventHandler<Events.ChartPatchChangedEventArgs>(_infoPatch_OnMeasuredChanged), new object[] { sender, e});
            }
            else
            {
                // The sender check drops events from a patch that was swapped out between the
                // event being posted and the handler running.
                if (_infoPatch == sender)
                {
                    RefreshInfoData();
                }
            }
        }
        private void _infoPatch_OnMeasureColorChanged(object sender, Events.ChartPatchChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                 this.BeginInvoke(new EventHandler<Events.ChartPatchChangedEventArgs>(_infoPatch_OnMeasureColorChanged), new object[] { sender, e});
            }
            else
            {
                if (_infoPatch == sender)
                {
                    RefreshInfoData();
                }
            }
        }

        private void _selectedPatch_OnMeasuredChanged(object sender, Events.ChartPatchChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                // Same marshal-then-check pattern as the InfoPatch handlers, applied to the single
                // selected patch.
                BeginInvoke(new EventHandler<Events.ChartPatchChangedEventArgs>(_selectedPatch_OnMeasuredChanged), new object[] { sender, e });
            }
            else
            {
                if (_selectedPatch == sender)
                {
                    RefreshSelectedData();
                }
            }
        }

        private void _selectedPatch_OnMeasureColorChanged(object sender, Events.ChartPatchChangedEventArgs e)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<Events.ChartPatchChangedEventArgs>(_selectedPatch_OnMeasureColorChanged), new object[] { sender, e });
            }
            else
            {
                if (_selectedPatch == sender)
                {
                    RefreshSelectedData();
                }
            }
        }

        /// <summary>
        /// A single selected patch takes priority over a multiple selection even when
        /// _multipleSelected is also true.
        /// </summary>
        private void btnNotMeasured_Click(object sender, EventArgs e)
        {
            if (_selectedPatch != null)
            {
                // This branch returns without touching the button. The button changes only if the
                // patch raises OnMeasuredChanged, which reaches RefreshSelectedData through the
                // subscription made in SetSelectedPatch.
                _selectedPatch.Measured = false;
                return;
            }
            else if (_multipleSelected == true)
            {
                // For a multiple selection, every patch in the list is cleared, and the button is
                // then turned off directly below.
                foreach (IChartPatch selpatch in _selectedPatches)
                {
                    selpatch.Measured = false;
                }
            }

            _btnSetNotMeasuredEnabled = false;
            this.btnNotMeasured.Enabled = false;
        }
        #endregion

        #region properties
        /// <summary>
        /// Assigning the same patch again does nothing. Assigning null detaches the old patch and
        /// RefreshInfoData resets the left half to white swatches and empty text.
        /// </summary>
        public IChartPatch InfoPatch
        {
            get
            {
                return this._infoPatch;
            }
            set
            {
                if (_infoPatch != value)
                {
                    if (_infoPatch != null)
                    {
                        _infoPatch.OnMeasureColorChanged -= _infoPatch_OnMeasureColorChanged;
                        _infoPatch.OnMeasuredChanged -= _infoPatch_OnMeasuredChanged;
                    }

                    _infoPatch = value;

                    if (value != null)
                    {
                        // Subscribing after storing the field means any event that reaches the
                        // handlers already matches the sender check against _infoPatch.
                        _infoPatch.OnMeasureColorChanged += _infoPatch_OnMeasureColorChanged;
                        _infoPatch.OnMeasuredChanged += _infoPatch_OnMeasuredChanged;
                    }

                    RefreshInfoData();
                }
            }
        }
        #endregion

        #region private methods

        private delegate void SetInfoMessageCallback(string statusmessage);
        /// <summary>
        /// Invoke is synchronous, so a call from another thread blocks until the UI thread has set
        /// the label text.
        /// </summary>
        private void SetInfoMessage(string statusmessage)
        {
            if (lblInfo != null)
            {
                if (lblInfo.InvokeRequired)
                {
                    SetInfoMessageCallback d = new SetInfoMessageCallback(SetInfoMessage);
                    this.Invoke(d, new object[] { statusmessage });
                }
                else this.lblInfo.Text = statusmessage;
            }
        }

        private delegate void SetInfoSelectedMessageCallback(string statusmessage);
        /// <summary>
        /// Like SetInfoMessage, but it writes lblInfoSelected. The null and InvokeRequired checks
        /// are made on lblInfo.
        /// </summary>
        private void SetInfoSelectedMessage(string statusmessage)
        {
            if (lblInfo != null)
            {
                if (lblInfo.InvokeRequired)
                {
                    SetInfoSelectedMessageCallback d = new SetInfoSelectedMessageCallback(SetInfoSelectedMessage);
                    this.Invoke(d, new object[] { statusmessage });
                }
                else lblInfoSelected.Text = statusmessage;
            }
        }

        private delegate void SetBtnNotMeasuredEnabledCallback();

        /// <summary>
        /// Writes Enabled only when it differs from the wanted state, so repeated calls with the
        /// same state leave the button as it is.
        /// </summary>
        private void SetBtnNotMeasuredEnabled()
        {
            if (this.btnNotMeasured != null)
            {
                if (this.btnNotMeasured.InvokeRequired)
                {
                    SetBtnNotMeasuredEnabledCallback d = new SetBtnNotMeasuredEnabledCallback(SetBtnNotMeasuredEnabled);
                    // Synchronous marshal; the method runs again on the UI thread with the same
                    // field value.
                    this.Invoke(d, new object[] { });
                }
                else
                {
                    if (this.btnNotMeasured.Enabled != this._btnSetNotMeasuredEnabled)
                    {
                        this.btnNotMeasured.Enabled = this._btnSetNotMeasuredEnabled;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the left half. Every step passes the text built so far, plus one new piece, to
        /// a resource format string, so the layout of the result is set by those resources.
        /// </summary>
        private void RefreshInfoData()
        {
            try
            {
                if (_infoPatch != null)
                {
                    string textInfo = string.Empty;

                    // When PositionColor is null, both the geometry and the position values are
                    // skipped, and the text starts with the measured section.
                    if (_infoPatch.PositionColor != null)
                    {
                        textInfo = string.Format(Resources.ItemValueFormat, Resources.QUARORIOMeasurePatchInfoControl_X_Text, _infoPatch.X);
                        textInfo = string.Format(Resources.TitleValuePairFormat, textInfo, string.Format(Resources.ItemValueFormat, Resources.QUARORIOMeasurePatchInfoControl_Y_Text, _infoPatch.Y));
                        textInfo = string.Format(Resources.TitleValuePairFormat, textInfo, string.Format(Resources.ItemValueFormat, Resources.QUARORIOMeasurePatchInfoControl_Width_Text, _infoPatch.Width));
                        textInfo = string.Format(Resources.TitleValuePairFormat, textInfo, string.Format(Resources.ItemValueFormat, Resources.QUARORIOMeasurePatchInfoControl_Height_Text, _infoPatch.Height));
                        textInfo = string.Format(Resources.LineSplitSentenceFormat, textInfo, Resources.QUARORIOMeasurePatchInfoControl_Position_Color_Text);
                        textInfo = string.Format(Resources.LineSplitSentenceFormat, textInfo, string.Empty);
                        foreach (string channel in _infoPatch.PositionColor.Channels)
                        {
                            // Channel values use a fresh NumberFormatInfo, which is
                            // culture-invariant, so 0.5 always shows as "0.500" whatever the UI
                            // culture is.
                            textInfo = string.Format(Resources.TitleValuePairFormat, textInfo,
                                                     string.Format(Resources.ColonDelimiterFormat, channel,
                                                                   _infoPatch.PositionColor[channel].ToString("0.000",
                                                                                                              new System.Globalization.
                                                                                                                  NumberFormatInfo
                                                                                                                  ())));
                            textInfo = string.Format(Resources.TitleValuePairFormat, textInfo, string.Empty);
                            pbPosition.BackColor = _infoPatch.PositionColor.Color;
                        }
                    }

                    // Only the first entry of MeasuredColor is shown, both in the swatch and in
                    // the channel list.
                    if (_infoPatch.Measured)
                    {
                        pbMeasured.BackColor = _infoPatch.MeasuredColor[0].Color;
                        textInfo = String.Format(Resources.LineSplitSentenceFormat, textInfo, Resources.QUARORIOMeasurePatchInfoControl_Measured_Color_Text);
                        textInfo = String.Format(Resources.LineSplitSentenceFormat, textInfo, string.Empty);
                        foreach (string channel in _infoPatch.MeasuredColor[0].Channels)
                        {
                            textInfo = string.Format(Resources.TitleValuePairFormat, textInfo,
                                                     string.Format(Resources.ColonDelimiterFormat, channel,
                                                                   _infoPatch.MeasuredColor[0][channel].ToString(
                                                                       "0.000",
                                                                       new System.Globalization.NumberFormatInfo())));
                            textInfo = string.Format(Resources.TitleValuePairFormat, textInfo, string.Empty);
                        }
                    }
                    else
                    {
                        // An unmeasured patch gets a white swatch and the not-measured text
                        // instead of channel values.
                        pbMeasured.BackColor = System.Drawing.Color.White;
                        textInfo = string.Format(Resources.LineSplitSentenceFormat, textInfo, string.Empty);
                        textInfo = string.Format(Resources.TitleValuePairFormat, textInfo, Resources.QUARORIOMeasurePatchInfoControl_Not_Measured_Text);
                    }

                    SetInfoMessage(textInfo);
                }
                else
                {
                    pbPosition.BackColor = System.Drawing.Color.White;
                    pbMeasured.BackColor = System.Drawing.Color.White;

                    SetInfoMessage(string.Empty);
                }
            }
            catch (InvalidOperationException ex)
            {
                // Only InvalidOperationException is caught; its stack trace is written to the
                // trace log and the exception goes to ExceptionHandler. Other exception types
                // propagate to the caller.
                Trace.TraceError(ex.StackTrace);
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Rebuilds the right half and also decides the button state, because a single selected
        /// patch can be reset only while it is measured.
        /// </summary>
        private void RefreshSelectedData()
        {
            try
            {
                if (_selectedPatch != null)
                {
                    string textInfoSelected = string.Empty;

                    if (_selectedPatch.PositionColor != null)
                    {
                        // Unlike RefreshInfoData, this text is built by concatenating spaces and
                        // "\n" rather than with resource format strings. Numbers use the current
                        // culture's default ToString, while channel values use the invariant
                        // "0.000" format.
                        textInfoSelected = Resources.QUARORIOMeasurePatchInfoControl_X_Text
                                           + " "
                                           + _selectedPatch.X
                                           + " "
                                           + Resources.QUARORIOMeasurePatchInfoControl_Y_Text
                                           + " "
                                           + _selectedPatch.Y
                                           + " "
                                           + Resources.QUARORIOMeasurePatchInfoControl_Width_Text
                                           + " "
                                           + _selectedPatch.Width
                                           + " "
                                           + Resources.QUARORIOMeasurePatchInfoControl_Height_Text
                                           + " "
                                           + _selectedPatch.Height
                                           + " "
                                           + "\n "
                                           + Resources.QUARORIOMeasurePatchInfoControl_Position_Color_Text
                                           + "\n";
                        foreach (string channel in _selectedPatch.PositionColor.Channels)
                        {
                            textInfoSelected = textInfoSelected
                                               + channel
                                               + " : "
                                               + _selectedPatch.PositionColor[channel].ToString("0.000",
                                                                                                new System.Globalization
                                                                                                    .NumberFormatInfo())
                                               + " ";
                        }
                        pbSelectedPosition.BackColor = _selectedPatch.PositionColor.Color;
                    }

                    if (_selectedPatch.Measured)
                    {
                        // A measured single patch enables the reset button before its text is
                        // built.
                        this._btnSetNotMeasuredEnabled = true;
                        SetBtnNotMeasuredEnabled();

                        pbSelectedMeasured.BackColor = _selectedPatch.MeasuredColor[0].Color;
                        textInfoSelected = textInfoSelected
                                           + "\n "
                                           + Resources.QUARORIOMeasurePatchInfoControl_Measured_Color_Text
                                           + "\n";
                        foreach (string channel in _selectedPatch.MeasuredColor[0].Channels)
                        {
                            textInfoSelected = textInfoSelected
                                               + channel
                                               + " : "
                                               +
                                               _selectedPatch.MeasuredColor[0][channel].ToString("0.000",
                                                                                                 new System.Globalization
                                                                                                     .NumberFormatInfo()) +
                                               " ";
                        }
                    }
                    else
                    {
                        pbSelectedMeasured.BackColor = System.Drawing.Color.White;
                        textInfoSelected = textInfoSelected + "\n " + Resources.QUARORIOMeasurePatchInfoControl_Not_Measured_Text + "\n";

                        // An unmeasured single patch has nothing to reset, so the button is
                        // disabled.
                        this._btnSetNotMeasuredEnabled = false;
                        SetBtnNotMeasuredEnabled();
                    }

                    SetInfoSelectedMessage(textInfoSelected);
                }
                else
                {
                    pbSelectedMeasured.BackColor = System.Drawing.Color.White;
                    pbSelectedPosition.BackColor = System.Drawing.Color.White;


                    // With no single patch, the right half shows either the multiple-selection
                    // message or nothing, and swatches are white in both cases.
                    if (_multipleSelected)
                    {
                        SetInfoSelectedMessage(Resources.QUARORIOMeasurePatchInfoControl_Multiple_Selected_Text);

                        // Passing null forces UpdateButtonNotMeasured to rescan the whole list
                        // instead of relying on the current button state.
                        UpdateButtonNotMeasured(null);
                    }
                    else
                    {
                        SetInfoSelectedMessage(string.Empty);

                        this._btnSetNotMeasuredEnabled = false;

                        SetBtnNotMeasuredEnabled();
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                Trace.TraceError(ex.StackTrace);
                ExceptionHandler.HandleException(ex);
            }
        }

        private void lblInfo_TextChanged(object sender, EventArgs e)
        {
            ResizeLblInfo();
        }

        /// <summary>
        /// Fits the label height to its wrapped text. Measuring at the label's width makes wrapping
        /// count, and the two extra line breaks add room below the text. For example, a measured
        /// height of 47.6 becomes 48 + 1 = 49.
        /// </summary>
        private void ResizeLblInfo()
        {
            // dirty hack for multiline :-(

            System.Drawing.Graphics gfx = lblInfo.CreateGraphics();
            String text = lblInfo.Text;
            System.Drawing.SizeF textsize = gfx.MeasureString(text + "\r\n\r\n", lblInfo.Font, lblInfo.Width);
            lblInfo.Height = (Int32)System.Math.Round(textsize.Height) + 1;
        }

        private void lblInfoSelected_TextChanged(object sender, EventArgs e)
        {
            ResizeLblInfoSelected();
        }

        private void ResizeLblInfoSelected()
        {
            // dirty hack for multiline :-(

            System.Drawing.Graphics gfx = lblInfoSelected.CreateGraphics();
            String text = lblInfoSelected.Text;
            // Setting Height here raises Resize again. The second pass measures the same text at
            // the same width and sets the same height, so the loop stops.
            System.Drawing.SizeF textsize = gfx.MeasureString(text + "\r\n\r\n", lblInfoSelected.Font, lblInfoSelected.Width);
            lblInfoSelected.Height = (Int32)System.Math.Round(textsize.Height) + 1;
        }

        /// <summary>
        /// lblInfo has no Resize handler of its own, so both labels are re-fitted whenever
        /// lblInfoSelected changes size.
        /// </summary>
        private void lblInfoSelected_Resize(object sender, EventArgs e)
        {
            ResizeLblInfo();
            ResizeLblInfoSelected();
        }

        #endregion
    }
}
