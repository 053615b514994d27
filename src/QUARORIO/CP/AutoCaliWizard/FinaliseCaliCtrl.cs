/*
 * Shows the final result page of the automatic calibration wizard and keeps it in step with an
 * IFinaliseCaliState. InitData fills the title and the iteration table from the state. It then
 * subscribes to the state's calibration, data and selection events and to the table's row and
 * details-button events. Status refreshes go through UpdateUI, which waits until the window handle
 * exists, while the table and selection handlers move to the UI thread through BeginInvoke. The
 * chosen row is mirrored both ways through _Selection and state.UserSelectedRow, and each side's
 * handler is detached while the other side is written so the change does not come back.
 */
using BasicTools.Help;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Last page of the automatic calibration wizard: shows the iterations' results, whether the
    /// calibration reached its tolerances, and lets the user open the results of a chosen iteration.
    /// </summary>
    [QUARORIOContextHelp("54")]
    public class FinaliseCaliCtrl : AutoCaliWizardPageCtrl
    {
        #region Fields
        private IContainer components;
        /// <summary>
        /// -1 means no row chosen yet; otherwise a 1-based row number.
        /// </summary>
        private int _Selection = -1;
        #endregion

        public FinaliseCaliCtrl()
            : base(Resources.EvaluateFinalizeCali, typeof(IFinaliseCaliState))
        {
            InitializeComponent();
        }

        public FinaliseCaliCtrl(Image iPicture)
            : base(Resources.EvaluateFinalizeCali, typeof(IFinaliseCaliState), iPicture)
        {
            InitializeComponent();
        }

        protected override void InitData()
        {
            base.InitData();
            SetupUI();

            // Without a state nothing is shown or subscribed; the title and table are filled
            // before the subscriptions, so the page is complete before any event arrives.
            if (State != null)
            {
                IFinaliseCaliState state = State as IFinaliseCaliState;
                UpdateTitle(state.CalibrationIteration, state.CurrentCaliChartPageNum, state.MaxCaliChartPages);
                // On the first show _Selection is still -1, so the table is built with no row
                // chosen.
                UpdateTable(state.CaliIterationData, _Selection);
                state.CalibrationUpdate += OnCalibrationUpdate;
                state.CaliDataChanged += OnCaliDataChanged;
                state.UserSelectedChanged += StateUserSelectedChanged;
                mTable.RowStateChangedEvent += TableRowStateChangedEvent;
                mDetailsButton.Click += DetailsButtonClick;
            }
        }

        #region Private Methods

        private void SetupUI()
        {
            // Status texts and progress start hidden; only UpdateUI makes a status visible, once
            // the state's Status is read.
            mDetailsButton.Visible = this._hasDetails;
            CaliStatusInfoVisible = false;
            CaliStatusWarningVisible = false;
            ProgressVisible = false;
            ProgressText = string.Empty;
        }

        /// <summary>
        /// Shows the outcome: reaching the tolerances is a success; an error, a cancellation or
        /// running out of iterations shows the warning with the process error, if any.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void UpdateUI()
        {
            // The Synchronized attribute makes calls on this instance run one after another; the
            // Load handler, the HandleCreated handler and the calibration update all call this
            // method.
            IFinaliseCaliState state = State as IFinaliseCaliState;
            if (state == null)
            {
                return;
            }

            UpdateTitle(state.CalibrationIteration, state.CurrentCaliChartPageNum, state.MaxCaliChartPages);
            switch (state.Status)
            {
                case CaliProcessStatus.ToleranceReached:
                case CaliProcessStatus.Successful:
                case CaliProcessStatus.Calibrated:
                    CaliStatusWarningVisible = false;
                    CaliStatusInfoText = Resources.GuiElemements_OutputDetail_PrinterCalibration_CaliStatus_Success;
                    CaliStatusInfoVisible = true;
                    break;
                case CaliProcessStatus.IterationsReached:
                case CaliProcessStatus.GeneralError:
                case CaliProcessStatus.InError:
                case CaliProcessStatus.FailedMarkerPrinting:
                case CaliProcessStatus.FailedPrelinPrinting:
                case CaliProcessStatus.Cancelled:
                case CaliProcessStatus.Not_Calibrated:
                    CaliStatusInfoVisible = false;
                    // For example, Cancelled with an empty Error shows the generic failed text,
                    // while GeneralError with Error set shows that message; any status not listed
                    // hides both texts.
                    CaliStatusWarningText = string.IsNullOrEmpty(state.Error)
                        ? Resources.GuiElemements_OutputDetail_PrinterCalibration_CaliStatus_Failed
                        : state.Error;
                    CaliStatusWarningVisible = true;
                    break;
                default:
                    CaliStatusInfoVisible = false;
                    CaliStatusWarningVisible = false;
                    break;
            }
        }

        private void OnCalibrationUpdate(object sender, EventArgs e)
        {
            // The three-valued result: null means no window handle yet, true means the call came
            // from another thread, false means it is already on the UI thread.
            bool? invokeRequired = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);

            // Without a handle yet, the refresh waits for HandleCreated.
            if (invokeRequired == null)
            {
                this.HandleCreated += FinaliseCaliCtrlHandleCreated;
                return;
            }
            if (invokeRequired == true)
            {
                // Re-posts the same handler with the same arguments to the UI thread and returns
                // without waiting.
                BeginInvoke(new EventHandler(OnCalibrationUpdate), new object[] { sender, e });
                return;
            }

            UpdateUI();
        }

        private void FinaliseCaliCtrlHandleCreated(object sender, EventArgs e)
        {
            // The handler removes itself on first use, so creating the handle triggers one refresh
            // only.
            this.HandleCreated -= FinaliseCaliCtrlHandleCreated;
            UpdateUI();
        }

        private void OnCaliDataChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(OnCaliDataChanged), new object[] { sender, e });
                return;
            }
            IFinaliseCaliState state = State as IFinaliseCaliState;

            // Rebuilding the table must not report a selection back as a user choice.
            if (_Selection == -1)
            {
                mTable.RowStateChangedEvent -= TableRowStateChangedEvent;
            }

            // The stored 1-based row is passed in so the rebuilt table can show the same choice.
            UpdateTable(state.CaliIterationData, _Selection);

            mTable.RowStateChangedEvent += TableRowStateChangedEvent;
        }

        private void TableRowStateChangedEvent(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            // Only changes of the Selected flag on an actual row are passed on; changes to other
            // row state flags are ignored.
            if ((e.StateChanged == DataGridViewElementStates.Selected) && State != null && e.Row != null)
            {
                IFinaliseCaliState state = State as IFinaliseCaliState;

                // The state's selection event is detached while the row is written, so a
                // notification raised by that write does not call SelectRow back on the table.
                state.UserSelectedChanged -= StateUserSelectedChanged;

                // Table row indices are 0-based and the state's rows are 1-based: the first row,
                // index 0, becomes 1.
                _Selection = e.Row.Index + 1;
                state.UserSelectedRow = _Selection;

                state.UserSelectedChanged += StateUserSelectedChanged;
            }
        }

        private void StateUserSelectedChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(StateUserSelectedChanged), new object[] { sender, e });
                return;
            }
            IFinaliseCaliState state = State as IFinaliseCaliState;

            // The table handler is detached while selecting, so this programmatic selection is not
            // written back to the state as a new user choice.
            mTable.RowStateChangedEvent -= TableRowStateChangedEvent;

            _Selection = state.UserSelectedRow;
            mTable.SelectRow(_Selection);

            mTable.RowStateChangedEvent += TableRowStateChangedEvent;
        }

        private void DetailsButtonClick(object sender, EventArgs e)
        {
            IFinaliseCaliState state = State as IFinaliseCaliState;
            // Every selected row writes its number in turn, so with several selected the last one
            // wins; with none selected UserSelectedRow keeps its earlier value.
            foreach (DataGridViewRow row in mTable.Rows)
            {
                if (row.Selected)
                {
                    state.UserSelectedRow = row.Index + 1;
                }
            }

            state.DisplayCurrentCaliResults();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                // F1 opens the context help for this page and is reported as handled, so the base
                // class does not process it.
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void FinaliseCaliCtrl_Load(object sender, EventArgs e)
        {
            // Refreshes the status on load, so a status that was set before any CalibrationUpdate
            // event is shown too.
            UpdateUI();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: automatic scaling is off and the Load event is wired to
        /// FinaliseCaliCtrl_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "FinaliseCaliCtrl";
            this.Load += new EventHandler(this.FinaliseCaliCtrl_Load);
            this.ResumeLayout(false);
        }
    }
}
