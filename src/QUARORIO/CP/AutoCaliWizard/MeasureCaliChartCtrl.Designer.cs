using QUARORIO.GUITools.CustomGridView;
using QUARORIO.Localized.Resources.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.AutoCaliWizard
{
    [QUARORIO.Tools.Attributes.QUARORIOContextHelp("55")]
    public class MeasureCaliChartCtrl : AutoCaliWizardPageCtrl
    {

        #region Constants
        private const string MEASURE_CALI_CHART_STR = "MeasureCaliChart";
        private const string MEASURING_CALI_CHART_STR = "MeasuringCaliChart";
        private const string CALCULATING_CALI_RESULTS_STR = "CalculatingCaliResults";
        private const string EVALUATING_CALI_RESULTS_STR = "EvaluatingCaliResults";
        private const string PREPARING_MEASURE_CALI_CHART = "PreparingMeasureCaliChart";
        #endregion

        private System.ComponentModel.IContainer components = null;
        private int _Selection = -1;

        public MeasureCaliChartCtrl()
            : base(Resources.MeasureCaliChart, typeof(IMeasureCaliChartState))
        {
            InitializeComponent();
        }

        public MeasureCaliChartCtrl( Image iPicture)
            : base(Resources.MeasureCaliChart, typeof(IMeasureCaliChartState), iPicture)
        {
            InitializeComponent();
        }

        protected override void InitData()
        {
            base.InitData();
            
            SetupUI();

            if (State != null)
            {
                UpdateTitle(((IMeasureCaliChartState)State).Iteration, ((IMeasureCaliChartState)State).CurrentCaliChartPageNum, ((IMeasureCaliChartState)State).MaxCaliChartPages);
                UpdateTable(((IMeasureCaliChartState)State).CaliIterationData, _Selection);

                ((IMeasureCaliChartState)State).IterationUpdate += OnCalibrationUpdate;
                ((IMeasureCaliChartState)State).CaliDataChanged += OnCaliDataChanged;
                ((IMeasureCaliChartState)State).UserSelectedChanged += StateUserSelectedChanged;
                ((IMeasureCaliChartState)State).ProgressUpdate += OnProgressUpdate;
                mTable.RowStateChangedEvent += TableRowStateChangedEvent;
                mDetailsButton.Click += DetailsButtonClick;
            }
        }
        
        #region UI
        //----------------------------------------------------
        private void SetupUI()
        {
            mDetailsButton.Visible = _hasDetails;
            CaliStatusInfoVisible = false; // hide info by default
            CaliStatusWarningVisible = false; // hide info by default
            ProgressVisible = false;
            ProgressText = string.Empty;
        }

        //----------------------------------------------------
        private void UpdateUI()
        {
            IMeasureCaliChartState state = State as IMeasureCaliChartState;

            if (state != null)
            {
                try
                {
                    state.IterationUpdate -= OnCalibrationUpdate;

                    UpdateTitle(state.Iteration, state.CurrentCaliChartPageNum, state.MaxCaliChartPages);

                    switch (state.Status)
                    {
                        case AutoCalibrationStates.PreparingForMeasurement:
                            UpdateProgress(state, Resources.PreparingMeasureCaliChart);
                            break;
                        case AutoCalibrationStates.Measuring:
                            UpdateProgress(state, Resources.MeasuringCaliChart);
                            break;
                        case AutoCalibrationStates.Evaluating:
                        case AutoCalibrationStates.Calculating:
                            UpdateProgress(state, Resources.CalculatingCaliResults);
                            break;
                        case AutoCalibrationStates.SmartMaintenance:
                            UpdateProgress(state, Resources.SmartNozzleClean);
                            break;
                        default:
                            ProgressVisible = false;
                            break;
                    }
                }
                catch
                {
                }
                finally
                {
                    state.IterationUpdate += OnCalibrationUpdate;
                }
            }
        }

        #endregion

        #region State notifications
        //----------------------------------------------------------------------------
        private void OnCalibrationUpdate(object sender, System.EventArgs e)
        {
            System.Nullable<bool> invokeRequired = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == null)
            {
                this.HandleCreated += MeasureCaliChartCtrlHandleCreated;
            }
            else if ((bool)invokeRequired)
            {
                BeginInvoke(new EventHandler(OnCalibrationUpdate), sender, e);
            }
            else
            {
                UpdateUI();
            }
        }

        //---------------------------------------------------------------------------- 
        private void OnCaliDataChanged(object sender, System.EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(OnCaliDataChanged), sender, e);
                return;
            }

            IMeasureCaliChartState state = State as IMeasureCaliChartState;
			
            if (_Selection == -1)
            {
                mTable.RowStateChangedEvent -= TableRowStateChangedEvent;
            }
            UpdateTable(state.CaliIterationData, _Selection);
            mTable.RowStateChangedEvent += TableRowStateChangedEvent;
        }

        //----------------------------------------------------
        private void OnProgressUpdate(object sender, System.EventArgs e)
        {
            System.Nullable<bool> invokeRequired = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired != null)
            {
                if ((bool)invokeRequired)
                {
                    BeginInvoke(new EventHandler(OnProgressUpdate), sender, e);
                }
                else
                {
                    UpdateUI();
                }
            }
        }

        //---------------------------------------------------------------------------
        private void MeasureCaliChartCtrlHandleCreated(object sender, System.EventArgs e)
        {
            this.HandleCreated -= MeasureCaliChartCtrlHandleCreated;

            UpdateUI();
        }
        #endregion

        #region Event handling methods

        //---------------------------------------------------------------------------
        private void TableRowStateChangedEvent(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (e.StateChanged == DataGridViewElementStates.Selected && State != null && e.Row != null)
            {
                // Prevent UserSelectedRow to be set multiple time
                ((IMeasureCaliChartState)State).UserSelectedChanged -= StateUserSelectedChanged;

                IMeasureCaliChartState state = State as IMeasureCaliChartState;
                _Selection = e.Row.Index + 1;
                state.UserSelectedRow = _Selection;

                ((IMeasureCaliChartState)State).UserSelectedChanged += StateUserSelectedChanged;
            }
        }

        //---------------------------------------------------------------------------
        private void StateUserSelectedChanged(object sender, System.EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(StateUserSelectedChanged), sender, e);
                return;
            }

            IMeasureCaliChartState state = State as IMeasureCaliChartState;
			
			// Prevent TableRowStateChangedEvent from running while the row is selected here
            mTable.RowStateChangedEvent -= TableRowStateChangedEvent;

			_Selection = state.UserSelectedRow;
            mTable.SelectRow(_Selection);

            mTable.RowStateChangedEvent += TableRowStateChangedEvent;
        }

        //---------------------------------------------------------------------------
        private void DetailsButtonClick(object sender, System.EventArgs e)
        {
            IMeasureCaliChartState state = State as IMeasureCaliChartState;

            foreach (DataGridViewRow row in mTable.Rows)
            {
                if (row.Selected)
                {
                    state.UserSelectedRow = row.Index + 1;
                }
            }
            state.DisplayCurrentResults();
        }
        #endregion

        #region Overriden methods

        //---------------------------------------------------------------------------
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasureCaliChartCtrl));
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
            // MeasureCaliChartCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "MeasureCaliChartCtrl";
            resources.ApplyResources(this, "$this");
            this.mInnerPanel.ResumeLayout(false);
            this.mTablePanel.ResumeLayout(false);
            this.mBaseWizardPage.ResumeLayout(false);
            this.mProgressPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
