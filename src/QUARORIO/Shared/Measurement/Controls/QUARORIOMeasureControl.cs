/*
 * Lists a chart's pages with a marker for each page's state, and starts the device on one page.
 * Any report the device sends back arrives through the IUserInterface members, which all pass
 * their work through OnUiThread. StartMeasurement sets _inMeasurement and disables Measure. The
 * flag is cleared again only in EndMeasurement, which runs when the device calls
 * MeasurementFinished or MeasurementCanceled. After that, the control selects the next page that
 * has not been measured, so pressing Measure again continues through the chart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.Shared.Measurement.Controls.Properties;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement.Controls
{
    /// <summary>
    /// The user interface of a measurement: lists the pages of the chart with their state, starts
    /// the device on the selected page (or the next one not measured), cancels it, and shows what
    /// the device reports. The device calls back through IUserInterface, also from its worker
    /// thread; every call is passed on to the UI thread.
    /// </summary>
    public class QUARORIOMeasureControl : UserControl, IUserInterface
    {
        private IChart _chart;
        private IMeasureDevice _device;
        private bool _showSaveLoad;
        /// <summary>
        /// Blocks a second start and drives which buttons are enabled; only StartMeasurement sets
        /// it and only EndMeasurement clears it.
        /// </summary>
        private bool _inMeasurement;

        private readonly ListBox _lstPages;
        private readonly Label _lblStatus;
        private readonly Button _btnMeasure;
        private readonly Button _btnCancel;
        private readonly Button _btnSave;
        private readonly Button _btnLoad;
        private readonly FlowLayoutPanel _buttons;

        /// <summary>
        /// Raised when the user starts a measurement.
        /// </summary>
        public event EventHandler<MeasurementStartedEventArgs> OnMeasurementStarted;

        /// <summary>
        /// Raised when the device reports a canceled measurement.
        /// </summary>
        public event EventHandler<MeasurementCanceledEventArgs> OnMeasurementCanceled;

        public QUARORIOMeasureControl()
        {
            _lstPages = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
            _lblStatus = new Label { Dock = DockStyle.Bottom, AutoSize = false, Height = 40, Text = Resources.QUARORIOMeasureControl_lblStatusInfo_Text };
            _btnMeasure = new Button { Text = Resources.QUARORIOMeasureControl_btnMeasuse_Text, AutoSize = true };
            _btnCancel = new Button { Text = Resources.QUARORIOMeasureControl_btnCancel_Text, AutoSize = true, Enabled = false };
            // Hidden until ShowSaveLoad is set to true.
            _btnSave = new Button { Text = "Save", AutoSize = true, Visible = false };
            _btnLoad = new Button { Text = "Load", AutoSize = true, Visible = false };
            _buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.LeftToRight };
            _buttons.Controls.AddRange(new Control[] { _btnMeasure, _btnCancel, _btnSave, _btnLoad });

            _btnMeasure.Click += (s, e) => StartMeasurement();
            _btnCancel.Click += (s, e) => CancelMeasurement();
            _btnSave.Click += (s, e) => SaveChart();
            _btnLoad.Click += (s, e) => LoadChart();

            // WinForms docks controls in the reverse order they were added: the status label takes
            // the bottom edge first, the button row sits above it, and the list fills what is
            // left.
            Controls.Add(_lstPages);
            Controls.Add(_buttons);
            Controls.Add(_lblStatus);
            Size = new Size(400, 300);
        }

        #region IUserInterface

        public IChart Chart
        {
            get { return _chart; }
            set
            {
                _chart = value;
                // Shows the new chart's pages at once; the old selection index is kept if it still
                // fits.
                RefreshPages();
            }
        }

        public IMeasureDevice Device
        {
            get { return _device; }
            set
            {
                _device = value;
                // Virtual hook, so derived controls can react to the new device.
                OnDeviceChanged();
            }
        }

        public bool ShowSaveLoad
        {
            get { return _showSaveLoad; }
            set
            {
                _showSaveLoad = value;
                _btnSave.Visible = value;
                _btnLoad.Visible = value;
            }
        }

        /// <summary>
        /// A user watches this control.
        /// </summary>
        public bool RunningUnattended
        {
            // Always false: a person is expected to answer the messages this control shows.
            get { return false; }
        }

        public void SetStatusMessage(string statusmessage, bool cycling)
        {
            OnUiThread(() => _lblStatus.Text = statusmessage ?? string.Empty);
        }

        /// <summary>
        /// Shows text with one button for each pair (First: the value returned, Second: the button
        /// text) and returns the First of the button pressed; without pairs an OK box, returning
        /// its DialogResult. picture "nogo" marks an error, "heynow" a warning.
        /// </summary>
        public object ShowMessage(string text, string picture, List<System.Web.UI.Pair> message)
        {
            MessageBoxIcon icon = picture == "nogo" ? MessageBoxIcon.Error : picture == "heynow" ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
            // The lambda writes to this local. OnUiThread either runs it inline or blocks in
            // Invoke, so the value is final before the return.
            object result = DialogResult.None;
            OnUiThread(() =>
            {
                if (message == null || message.Count == 0)
                {
                    result = MessageBox.Show(this, text ?? string.Empty, ProductName, MessageBoxButtons.OK, icon);
                    return;
                }
                using (Form dialog = new Form { Text = ProductName, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent,
                    MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink })
                {
                    FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
                    panel.Controls.Add(new Label { Text = text ?? string.Empty, AutoSize = true, MaximumSize = new Size(400, 0) });
                    FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true };
                    foreach (System.Web.UI.Pair pair in message)
                    {
                        System.Web.UI.Pair chosen = pair;
                        Button button = new Button { Text = Convert.ToString(pair.Second), AutoSize = true };
                        button.Click += (s, e) => { result = chosen.First; dialog.Close(); };
                        buttons.Controls.Add(button);
                    }
                    panel.Controls.Add(buttons);
                    dialog.Controls.Add(panel);
                    // The default if the dialog is closed without pressing a button. For pairs (1,
                    // "Yes") and (2, "No"), closing the window returns 2.
                    result = message[message.Count - 1].First;
                    dialog.ShowDialog(this);
                }
            });
            return result;
        }

        public void SetErrorRow(int row)
        {
            // The row is shown one-based: row 0 appears as 1.
            SetStatusMessage(string.Format("{0} {1}", Resources.Exception, row + 1), false);
        }

        public void SetErrorPatch(List<IChartPatch> patches)
        {
            // Shows the count of patches, and 0 when the list is null.
            SetStatusMessage(string.Format("{0} ({1})", Resources.Exception, patches == null ? 0 : patches.Count), false);
        }

        public void SetMeasuringPatch(List<IChartPatch> patches)
        {
            // The patches themselves are not used; listing the pages again shows the " ..." marker
            // of the page in measurement.
            RefreshPages();
        }

        public void SetMeasuringRow(int row)
        {
            SetStatusMessage(string.Format("{0} {1}", Resources.QUARORIOMeasureControl_lblMeasuringPage_Text, row + 1), false);
        }

        public void MeasurementCanceled()
        {
            OnUiThread(() =>
            {
                // Runs before the event is raised, so handlers already see InMeasurement as false
                // and the Measure button as enabled.
                EndMeasurement();
                _lblStatus.Text = Resources.QUARORIOMeasureControl_Info_Canceled_Text;
                if (OnMeasurementCanceled != null)
                {
                    OnMeasurementCanceled(this, new MeasurementCanceledEventArgs());
                }
            });
        }

        public void MeasurementFinished()
        {
            OnUiThread(() =>
            {
                EndMeasurement();
                // With every page measured this says so; otherwise it selects the next open page
                // for the following start.
                if (_chart != null && _chart.Measured)
                {
                    _lblStatus.Text = Resources.QUARORIOMeasureControl_Info_AllMeasured_Text;
                }
                else
                {
                    SelectNextNotMeasuredPage();
                }
            });
        }

        public void ResetMeasuringPatch()
        {
            RefreshPages();
        }

        public void ResetErrorPatch()
        {
            RefreshPages();
        }

        public void ResetDeviceInformation()
        {
            OnUiThread(() => _lblStatus.Text = string.Empty);
        }

        #endregion

        /// <summary>
        /// True while the device measures.
        /// </summary>
        public bool InMeasurement
        {
            get { return _inMeasurement; }
        }

        /// <summary>
        /// Called when another device is set; derived controls show its maintenance control.
        /// </summary>
        protected virtual void OnDeviceChanged()
        {
            // Measure is enabled only when there is a device and no measurement is running.
            _btnMeasure.Enabled = _device != null && !_inMeasurement;
        }

        /// <summary>
        /// Lists the pages again with their state and clears the status.
        /// </summary>
        public virtual void ResetData()
        {
            _lblStatus.Text = string.Empty;
            RefreshPages();
            SelectNextNotMeasuredPage();
        }

        /// <summary>
        /// Measures the selected page, or the first page not measured; a chart the device can't
        /// measure is reported and not started.
        /// </summary>
        protected void StartMeasurement()
        {
            // Silently ignored without a device or chart, or while a measurement runs.
            if (_device == null || _chart == null || _inMeasurement)
            {
                return;
            }
            if (!_device.IsChartValid(_chart))
            {
                // A null list shows a plain OK box marked as an error.
                ShowMessage(Resources.QUARORIOMeasureControl_CouldNotLoadChart, "nogo", null);
                return;
            }
            // A selected page wins, even if it is already measured; only with no selection does it
            // fall back to the first unmeasured page.
            IChartPage page = SelectedPage() ?? NextNotMeasuredPage();
            if (page == null)
            {
                _lblStatus.Text = Resources.QUARORIOMeasureControl_Info_AllMeasured_Text;
                return;
            }

            // State is set before the event and the device call, so handlers of
            // OnMeasurementStarted see InMeasurement as true.
            _inMeasurement = true;
            _btnMeasure.Enabled = false;
            _btnCancel.Enabled = true;
            _lblStatus.Text = Resources.QUARORIOMeasureControl_Info_MeasurementStarting_Text;
            if (OnMeasurementStarted != null)
            {
                OnMeasurementStarted(this, new MeasurementStartedEventArgs());
            }
            _device.Measure(page, this);
        }

        protected void CancelMeasurement()
        {
            if (_device != null && _inMeasurement)
            {
                // This only asks the device to stop. The state resets when the device calls
                // MeasurementCanceled back.
                _device.Cancel();
            }
        }

        private void EndMeasurement()
        {
            _inMeasurement = false;
            _btnMeasure.Enabled = _device != null;
            _btnCancel.Enabled = false;
            RefreshPages();
        }

        private IChartPage SelectedPage()
        {
            int index = _lstPages.SelectedIndex;
            // List rows map to Pages by index, because RefreshPages adds one item per page in
            // order. An index from a stale list is rejected here.
            if (_chart == null || _chart.Pages == null || index < 0 || index >= _chart.Pages.Count)
            {
                return null;
            }
            return _chart.Pages[index];
        }

        private IChartPage NextNotMeasuredPage()
        {
            if (_chart == null || _chart.Pages == null)
            {
                return null;
            }
            // Returns the first page with Measured false, or null when every page is measured.
            return _chart.Pages.Find(p => !p.Measured);
        }

        private void SelectNextNotMeasuredPage()
        {
            IChartPage next = NextNotMeasuredPage();
            // If next is not null, _chart is not null either. A value of -1 clears the selection.
            _lstPages.SelectedIndex = next == null ? -1 : _chart.Pages.IndexOf(next);
        }

        private void RefreshPages()
        {
            OnUiThread(() =>
            {
                // Clear drops the selection, so it is saved here first. It is restored only if it
                // still fits: with index 3 selected and the chart now holding 2 pages, nothing
                // stays selected.
                int selected = _lstPages.SelectedIndex;
                _lstPages.BeginUpdate();
                _lstPages.Items.Clear();
                if (_chart != null && _chart.Pages != null)
                {
                    foreach (IChartPage page in _chart.Pages)
                    {
                        // The " ..." marker takes precedence over the check mark, so a page in
                        // measurement never shows as done.
                        _lstPages.Items.Add(page.Name + (page.InMeasurement ? " ..." : page.Measured ? " \u2713" : string.Empty));
                    }
                }
                _lstPages.EndUpdate();
                if (selected < _lstPages.Items.Count)
                {
                    _lstPages.SelectedIndex = selected;
                }
            });
        }

        private void SaveChart()
        {
            if (_chart == null)
            {
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog { DefaultExt = MeasurementConstants.ChartFileDefaultExt, FileName = MeasurementConstants.ChartFileDefaultName })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        _chart.Save(dialog.FileName);
                    }
                    catch (Exception ex)
                    {
                        // The error is logged, and the user sees the same message used for a
                        // failed load.
                        global::BasicTools.Logging.Logging.LogException(ex);
                        ShowMessage(Resources.QUARORIOMeasureControl_Message_CouldNotLoadSaveChart, "nogo", null);
                    }
                }
            }
        }

        private void LoadChart()
        {
            if (_chart == null)
            {
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog { DefaultExt = MeasurementConstants.ChartFileDefaultExt })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Load reports failure by returning false rather than throwing. The list is
                    // refreshed in either case.
                    if (!_chart.Load(dialog.FileName))
                    {
                        ShowMessage(Resources.QUARORIOMeasureControl_Message_CouldNotLoadSaveChart, "nogo", null);
                    }
                    RefreshPages();
                }
            }
        }

        private void OnUiThread(Action action)
        {
            // Before the handle exists, Invoke cannot run, so the action runs on the calling
            // thread. Invoke is synchronous, which is why callers like ShowMessage can read
            // results set inside the action.
            if (InvokeRequired && IsHandleCreated)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
