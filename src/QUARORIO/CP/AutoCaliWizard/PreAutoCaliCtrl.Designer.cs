using QUARORIO.GUITools.CustomGridView;
using QUARORIO.Localized.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace QUARORIO.CP.AutoCaliWizard
{
    public class PreAutoCaliCtrl : AutoCaliWizardPageCtrl
    {
        #region Constants
        private const string PRE_LINEARISATION_STR = "PreLinearization";
        #endregion

        #region Fields
        protected List<string> _columnIDs = null;
        #endregion

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public PreAutoCaliCtrl()
            : base(Resources.PreLinearization, typeof(IPreAutoCaliState))
        {
            InitializeComponent();
            InitData();
        }

        public PreAutoCaliCtrl(Image iPicture)
            : base(Resources.PreLinearization, typeof(IPreAutoCaliState), iPicture)
        {
            InitializeComponent();
            InitData();
        }

        protected override void InitData()
        {
            base.InitData();

            SetupUI();

            if (State != null)
            {
                _columnIDs = ((IPreAutoCaliState)State).ColumnIDs;
                UpdateTitle(((IPreAutoCaliState)State).Iteration);

                mTable.Dispose();
                mTable = null;

                SetupTable();

                ((IPreAutoCaliState)State).IterationUpdate += OnPreCalibrationUpdate;
                ((IPreAutoCaliState)State).CaliDataChanged += OnCaliDataChanged;
                ((IPreAutoCaliState)State).ProgressUpdate += OnProgressUpdate;
                mDetailsButton.Click += OnDetailsButtonClick;
            }
        }

        //--------------------------------------------------------------------------- 
        protected override void SetupTableColumns()
        {
            mTable.SuspendLayout();
            mTable.Columns.Clear();
            DataGridViewTextBoxColumn column;

            // Add Standard columns

            column = new DataGridViewTextBoxColumn
            {
                DataPropertyName = "Cycle",
                HeaderCell = new CustomGridHeaderCell(),
                HeaderText = Resources.Cycle,
                MinimumWidth = 75,
                ReadOnly = true,
                Resizable = DataGridViewTriState.False
            };
            mTable.Columns.Add(column);

            mTable.Columns.Add(new DataGridViewImageColumn(false) { DataPropertyName = "StatusImage", HeaderCell = new CustomGridHeaderCell(), HeaderText = Resources.Results, MinimumWidth = 75, ReadOnly = true, Resizable = DataGridViewTriState.False });

            // Add our custom columns

            if (_columnIDs != null && _columnIDs.Count > 0)
            {
                foreach (string columnDef in _columnIDs)
                {
                    column = new DataGridViewTextBoxColumn { HeaderCell = new CustomGridHeaderCell(), Tag = columnDef, MinimumWidth = 100, ReadOnly = true, Resizable = DataGridViewTriState.True, Frozen = false };
                    switch (columnDef)
                    {
                        // Pre   
                        case "CaliWizardAverageRedErrorKey":
                            column.DataPropertyName = "AverageRedDeltaE";
                            column.HeaderText = Resources.AutoCaliWizard_AverageRedDeltaE;
                            break;

                        case "CaliWizardMaxRedErrorKey":
                            column.DataPropertyName = "MaxRedDeltaE";
                            column.HeaderText = Resources.AutoCaliWizard_MaxRedDeltaE;
                            break;

                        case "CaliWizardAverageGreenErrorKey":
                            column.DataPropertyName = "AverageGreenDeltaE";
                            column.HeaderText = Resources.AutoCaliWizard_AverageGreenDeltaE;
                            break;

                        case "CaliWizardMaxGreenErrorKey":
                            column.DataPropertyName = "MaxGreenDeltaE";
                            column.HeaderText = Resources.AutoCaliWizard_MaxGreenDeltaE;
                            break;

                        case "CaliWizardAverageBlueErrorKey":
                            column.DataPropertyName = "AverageBlueDeltaE";
                            column.HeaderText = Resources.AutoCaliWizard_AverageBlueDeltaE;
                            break;

                        case "CaliWizardMaxBlueErrorKey":
                            column.DataPropertyName = "MaxBlueDeltaE";
                            column.HeaderText = Resources.AutoCaliWizard_MaxBlueDeltaE;
                            break;

                        case "CaliWizardAverageOrangeErrorKey":
                            column.DataPropertyName = "AverageOrangeDeltaE";
                            column.HeaderText = Resources.AutoCaliWizard_AverageOrangeDeltaE;
                            break;

                        case "CaliWizardMaxOrangeErrorKey":
                            column.DataPropertyName = "MaxOrangeDeltaE";
                            column.HeaderText = Resources.AutoCaliWizard_MaxOrangeDeltaE;
                            break;

                        case "CaliWizardAveragePreLinErrorKey":
                            column.DataPropertyName = "AveragePreLinDeltaE";
                            column.HeaderText = Resources.AutoCaliWizard_AveragePreLinDeltaE;
                            break;

                        case "CaliWizardMaxPreLinErrorKey":
                            column.DataPropertyName = "MaxPreLinDeltaE";
                            column.HeaderText = Resources.AutoCaliWizard_MaxPreLinDeltaE;
                            break;

                        default:
                            continue;
                    }
                    mTable.Columns.Add(column);
                }
            }
            mTable.ResumeLayout();
        }

        //--------------------------------------------------------------------------- 
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void UpdatePreLinTable(List<PreLinIterationRowData> preLinIterationData)
        {   
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateTableDelegate(UpdateTable));
                return;
            }

            if (mTable == null)
            {
                 SetupTable();
            }

            if (preLinIterationData == null)
            {
                return;
            }

            mTable.DataSource = preLinIterationData;
            mTable.RefreshData();

            // Setup row colors dependant on statuses
            int rowIndex = -1;
            foreach (PreLinIterationRowData iteration in preLinIterationData)
            {
                rowIndex++;
                DataGridViewRow gridRow = null;
                if (mTable.Rows.Count > 0)
                {
                    gridRow = mTable.Rows[rowIndex];
                }
                if (gridRow != null)
                {
                    // Set new row colours
                    foreach (DataGridViewCell cell in gridRow.Cells)
                    {
                        cell.Style.SelectionBackColor = Color.FromArgb(222, 232, 241);
                        cell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    }
                    
                    // Set red colour to invalidated values
                    
                    for (int i = 2; i < mTable.Columns.Count; i++)
                    {
                        bool valueIsOK = true;
                        
                        switch (mTable.Columns[i].DataPropertyName)
                        {
                            case "AverageRedDeltaE":
                                valueIsOK = iteration.AverageRedDeltaEValid;
                                break;
                            case "AverageGreenDeltaE":
                                valueIsOK = iteration.AverageGreenDeltaEValid;
                                break;
                            case "AverageBlueDeltaE":
                                valueIsOK = iteration.AverageBlueDeltaEValid;
                                break;
                            case "AverageOrangeDeltaE":
                                valueIsOK = iteration.AverageOrangeDeltaEValid;
                                break;
                            case "AveragePreLinDeltaE":
                                valueIsOK = iteration.AveragePreLinDeltaEValid;
                                break;
                            case "MaxRedDeltaE":
                                valueIsOK = iteration.MaxRedDeltaEValid;
                                break;
                            case "MaxGreenDeltaE":
                                valueIsOK = iteration.MaxGreenDeltaEValid;
                                break;
                            case "MaxBlueDeltaE":
                                valueIsOK = iteration.MaxBlueDeltaEValid;
                                break;
                            case "MaxOrangeDeltaE":
                                valueIsOK = iteration.MaxOrangeDeltaEValid;
                                break;
                            case "MaxPreLinDeltaE":
                                valueIsOK = iteration.MaxPreLinDeltaEValid;
                                break;
                        }
                        
                        if (!valueIsOK)
                        {
                            gridRow.Cells[i].Style.ForeColor = Color.Red;
                            gridRow.Cells[i].Style.SelectionForeColor = Color.Red;
                        }
                    }
                }
            }

            if (mTable.Rows.Count > 0)
            {
                mTable.SelectRow(mTable.Rows.Count - 1); // select the last row
            }
        }

        #region UI
        //---------------------------------------------------------------------------
        private void SetupUI()
        {
			mDetailsButton.Visible = _hasDetails;
            CaliStatusInfoVisible = false; // hide info by default
            ProgressVisible = false;
            ProgressText = string.Empty;
            CaliStatusWarningVisible = true;
            CaliStatusWarningText = Resources.InfoMsg_AutoCaliWizard_Prelin;
        }

        //--------------------------------------------------------------------------------
        private void UpdateUI()
        {
            IPreAutoCaliState state = State as IPreAutoCaliState;

            if (state != null)
            {
                try
                {
                    state.IterationUpdate -= OnPreCalibrationUpdate;
                    
                    UpdateTitle(state.Iteration);

                    switch (state.Status)
                    {
                        case AutoCalibrationStates.SendingData:
                            UpdateProgress(state, Resources.SendingChartData);
                            break;
                        case AutoCalibrationStates.LivePrinting:
                            UpdateProgress(state, Resources.Printing);
                            break;
                        case AutoCalibrationStates.Drying:
                            UpdateProgress(state, Resources.Drying);
                            break;
                        case AutoCalibrationStates.PreparingForMeasurement:
                            UpdateProgress(state, Resources.PreparingToMeasure);
                            break;
                        case AutoCalibrationStates.Measuring:
                            UpdateProgress(state, Resources.Measuring);
                            break;
                        case AutoCalibrationStates.Calculating:
                            UpdateProgress(state, Resources.Calculating);
                            break;
                        case AutoCalibrationStates.Evaluating:
                            UpdateProgress(state, Resources.Evaluating);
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
                    state.IterationUpdate += OnPreCalibrationUpdate;
                }
            }
        }

        #endregion

        #region State notifications
        //------------------------------------------------------------------------------
        private void OnPreCalibrationUpdate(object sender, System.EventArgs e)
        {
            System.Nullable<bool> invokeRequired = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == null)
            {
                this.HandleCreated += PreAutoCaliCtrlHandleCreated;
            }
            else if ((bool)invokeRequired)
            {
                BeginInvoke(new EventHandler(OnPreCalibrationUpdate), sender, e);
            }
            else
            {
                UpdateUI();
            }
        }

        //---------------------------------------------------------------------------
        private void OnCaliDataChanged(object sender, System.EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(OnCaliDataChanged), sender, e);
                return;
            }

            IPreAutoCaliState state = State as IPreAutoCaliState;
            UpdatePreLinTable(state.PreLinIterationData);
        }

        //---------------------------------------------------------------------------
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
        #endregion

        #region Event handling methods
        //--------------------------------------------------------------------------
        private void OnDetailsButtonClick(object sender, System.EventArgs e)
        {
            IPreAutoCaliState state = State as IPreAutoCaliState;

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

        #region Local events handling methods
        //-------------------------------------------------------------------------
        private void PreAutoCaliCtrlHandleCreated(object sender, System.EventArgs e)
        {
            this.HandleCreated -= PreAutoCaliCtrlHandleCreated;

            UpdateUI();
        }

        //------------------------------------------------------------------------- 
        private void PreAutoCaliCtrl_Load(object sender, EventArgs e)
        {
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreAutoCaliCtrl));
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
            // PreAutoCaliCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Load += new System.EventHandler(this.PreAutoCaliCtrl_Load);
            this.Name = "PreAutoCaliCtrl";
            this.mInnerPanel.ResumeLayout(false);
            this.mTablePanel.ResumeLayout(false);
            this.mBaseWizardPage.ResumeLayout(false);
            this.mProgressPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
