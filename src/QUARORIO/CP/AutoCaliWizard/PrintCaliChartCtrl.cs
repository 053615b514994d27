/*
 * Drives a calibration-wizard page that follows chart printing: it shows the iteration title, a
 * data table and a progress area, all read from an IPrintCaliChartState. InitData fills the page
 * once and subscribes to the state's events. From then on, iteration and progress events funnel
 * into UpdateUI on the UI thread, and data changes rebuild the table. Row selection is mirrored
 * both ways between the table and the state's UserSelectedRow. Each side briefly detaches its
 * opposite handler while it writes, so one change does not echo back.
 */
using BasicTools.Help;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace QUARORIO.CP.AutoCaliWizard
{
    [QUARORIOContextHelp("54")]
    public class PrintCaliChartCtrl : AutoCaliWizardPageCtrl
    {
        private const string PRINTING_CALI_CHART_STR = "PrintingCaliChart";
        private const string CALI_CHART_DRYING_STR = "CaliChartDrying";

        #region Fields
        private IContainer components;
        /// <summary>
        /// -1 until a row is chosen; afterwards holds the table row index plus one (row 0 is stored
        /// as 1), the same value written to the state's UserSelectedRow.
        /// </summary>
        private int _Selection = -1;
        #endregion

        public PrintCaliChartCtrl()
            : base(Resources.PrintCaliChart, typeof(IPrintCaliChartState))
        {
            InitializeComponent();
        }

        public PrintCaliChartCtrl(Image iPicture)
            : base(Resources.PrintCaliChart, typeof(IPrintCaliChartState), iPicture)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the base setup first so State is available, then resets the page. Subscriptions are
        /// made only when a state exists, so a page without one never reacts to events.
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            SetupUI();

            if (State != null)
            {
                IPrintCaliChartState state = State as IPrintCaliChartState;
                UpdateTitle(state.Iteration, state.CurrentCaliChartPageNum, state.MaxCaliChartPages);
                UpdateTable(state.CaliIterationData, _Selection);
                state.IterationUpdate += OnCalibrationUpdate;
                state.CaliDataChanged += OnCaliDataChanged;
                state.UserSelectedChanged += StateUserSelectedChanged;
                state.ProgressUpdate += OnProgressUpdate;
                mTable.RowStateChangedEvent += TableRowStateChangedEvent;
                mDetailsButton.Click += DetailsButtonClick;
            }
        }

        #region Private Methods

        #region Events

        /// <summary>
        /// Hides the details button unless the base reports details, and clears every status and
        /// progress indicator before any state data is shown.
        /// </summary>
        private void SetupUI()
        {
            mDetailsButton.Visible = this._hasDetails;
            this.CaliStatusInfoVisible = false;
            this.CaliStatusWarningVisible = false;
            ProgressVisible = false;
            ProgressText = string.Empty;
        }

        /// <summary>
        /// Synchronized locks on this instance, so the load handler, handle-created handler and
        /// event handlers never run UpdateUI concurrently.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void UpdateUI()
        {
            IPrintCaliChartState state = State as IPrintCaliChartState;

            if (state != null)
            {
                try
                {
                    // Detaches the two handlers that call back into UpdateUI, so events raised
                    // while the state is read here do not re-enter it; the finally block
                    // reattaches them even if an update throws.
                    state.IterationUpdate -= OnCalibrationUpdate;
                    state.ProgressUpdate -= OnProgressUpdate;

                    UpdateTitle(state.Iteration, state.CurrentCaliChartPageNum, state.MaxCaliChartPages);
                    // Only the sending, live-printing and drying statuses show progress, each with
                    // its own text; any other status hides the progress area.
                    switch (state.Status)
                    {
                        case AutoCalibrationStates.SendingData:
                            {
                                UpdateProgress(state, Resources.SendingChartData);

                                break;
                            }
                        case AutoCalibrationStates.LivePrinting:
                            {
                                UpdateProgress(state, Resources.PrintingCaliChart);

                                break;
                            }
                        case AutoCalibrationStates.Drying:
                            {
                                UpdateProgress(state, Resources.CaliChartDrying);

                                break;
                            }
                        default:
                            {
                                ProgressVisible = false;
                                break;
                            }
                    }
                }
                catch
                {
                    //ignore 
                }
                finally
                {
                    state.IterationUpdate += OnCalibrationUpdate;
                    state.ProgressUpdate += OnProgressUpdate;
                }
            }
        }

        /// <summary>
        /// A null from InvokeRequiredShort makes the update wait: the control subscribes to
        /// HandleCreated and runs UpdateUI once that event fires. True marshals the call onto the
        /// UI thread with BeginInvoke.
        /// </summary>
        private void OnCalibrationUpdate(object sender, EventArgs e)
        {
            bool? invokeRequired = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);
            
            if(invokeRequired == null)
            {
                this.HandleCreated += PrintCaliChartCtrlHandleCreated;
                return;
            }
            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(OnCalibrationUpdate), new object[] { sender, e });
                return;
            }
            
            UpdateUI();
        }

        private void OnCaliDataChanged(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(OnCaliDataChanged), new object[] { sender, e });
                return;
            }
            IPrintCaliChartState state = State as IPrintCaliChartState;

            // While nothing has been selected, row-state events are detached during the table
            // rebuild so that rows selected by the rebuild are not recorded as a user choice.
            if (_Selection == -1)
            {
                mTable.RowStateChangedEvent -= TableRowStateChangedEvent;
            }

            UpdateTable(state.CaliIterationData, _Selection);

            mTable.RowStateChangedEvent += TableRowStateChangedEvent;
        }

        /// <summary>
        /// Unlike OnCalibrationUpdate, a null InvokeRequiredShort result simply drops this progress
        /// event, with no deferred retry.
        /// </summary>
        private void OnProgressUpdate(object sender, EventArgs e)
        {
            bool? invokeRequired = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);

            if (invokeRequired == null)
            {
                return;
            }

            if (invokeRequired == true)
            {
                BeginInvoke(new EventHandler(OnProgressUpdate), new object[] { sender, e });
                return;
            }

            UpdateUI();
        }

        /// <summary>
        /// Unsubscribes itself first, so the deferred UpdateUI runs only once for each time it was
        /// queued.
        /// </summary>
        private void PrintCaliChartCtrlHandleCreated(object sender, EventArgs e)
        {
            this.HandleCreated -= PrintCaliChartCtrlHandleCreated;
            UpdateUI();
        }

        /// <summary>
        /// Reacts only when the Selected flag changes on a real row. Detaching UserSelectedChanged
        /// while writing UserSelectedRow stops StateUserSelectedChanged from selecting the same row
        /// again.
        /// </summary>
        private void TableRowStateChangedEvent(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if ((e.StateChanged == DataGridViewElementStates.Selected) && State != null && e.Row != null)
            {
                IPrintCaliChartState state = State as IPrintCaliChartState;

                state.UserSelectedChanged -= StateUserSelectedChanged;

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
            IPrintCaliChartState state = State as IPrintCaliChartState;

            // Row-state events are detached while the table selects the state's row, so
            // TableRowStateChangedEvent does not write it back to the state.
            mTable.RowStateChangedEvent -= TableRowStateChangedEvent;

            _Selection = state.UserSelectedRow;
            mTable.SelectRow(_Selection);

            mTable.RowStateChangedEvent += TableRowStateChangedEvent;
        }

        private void DetailsButtonClick(object sender, EventArgs e)
        {
            IPrintCaliChartState state = State as IPrintCaliChartState;
            // Every selected row overwrites UserSelectedRow in turn, so the last selected row
            // wins; with no selection the state keeps its previous row.
            foreach (DataGridViewRow row in mTable.Rows)
            {
                if (row.Selected)
                {
                    state.UserSelectedRow = row.Index + 1;
                }
            }

            state.DisplayCurrentResults();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens context help for this page, and returning true marks the key as handled so
            // the base never sees it.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        /// <summary>
        /// Wired to Load in InitializeComponent, so the title and progress reflect the current
        /// status as soon as the page first loads.
        /// </summary>
        private void PrintCaliChartCtrl_Load(object sender, EventArgs e)
        {
            UpdateUI();
        }
        #endregion

        /// <summary>
        /// Frees the designer component container only on an explicit dispose, then lets the base
        /// release everything else.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Applies localized resources to the inherited controls while layout is suspended, so the
        /// page is laid out once when ResumeLayout runs.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrintCaliChartCtrl));
            this.mInnerPanel.SuspendLayout();
            this.mTablePanel.SuspendLayout();
            this.mBaseWizardPage.SuspendLayout();
            this.mProgressPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTable
            // 
            resources.ApplyResources(this.mTable, "mTable");
            // 
            // mDetailsButton
            // 
            resources.ApplyResources(this.mDetailsButton, "mDetailsButton");
            // 
            // mInnerPanel
            // 
            resources.ApplyResources(this.mInnerPanel, "mInnerPanel");
            // 
            // mTablePanel
            // 
            resources.ApplyResources(this.mTablePanel, "mTablePanel");
            // 
            // mCaliStatusWarningText
            // 
            resources.ApplyResources(this.mCaliStatusWarningText, "mCaliStatusWarningText");
            // 
            // mCaliStatusInfoText
            // 
            resources.ApplyResources(this.mCaliStatusInfoText, "mCaliStatusInfoText");
            // 
            // mBaseWizardPage
            // 
            resources.ApplyResources(this.mBaseWizardPage, "mBaseWizardPage");
            this.mBaseWizardPage.Controls.SetChildIndex(this.mInnerPanel, 0);
            // 
            // mProgressPanel
            // 
            resources.ApplyResources(this.mProgressPanel, "mProgressPanel");
            // 
            // mProgressBar
            // 
            resources.ApplyResources(this.mProgressBar, "mProgressBar");
            // 
            // mProgressLabel
            // 
            resources.ApplyResources(this.mProgressLabel, "mProgressLabel");
            // 
            // PrintCaliChartCtrl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Name = "PrintCaliChartCtrl";
            resources.ApplyResources(this, "$this");
            this.Load += new EventHandler(this.PrintCaliChartCtrl_Load);
            this.mInnerPanel.ResumeLayout(false);
            this.mTablePanel.ResumeLayout(false);
            this.mBaseWizardPage.ResumeLayout(false);
            this.mProgressPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
