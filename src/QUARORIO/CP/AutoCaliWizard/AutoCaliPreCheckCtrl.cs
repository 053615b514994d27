/*
 * Shows the auto-calibration pre-check as a wizard page. The page starts with the results table
 * and progress hidden and only a warning message visible. InitData needs a pre-check state object.
 * It marks the pre-check as enabled, rebuilds the table with this page's three columns and
 * subscribes to the state's CaliDataChanged and ProgressUpdate events. A data change fills a
 * single table row from the state's average delta E and its threshold flag. A progress update maps
 * the state's Status to a progress label. Handlers called off the UI thread re-post themselves
 * with BeginInvoke before they touch any control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Properties;
using QUARORIO.GUITools;
using QUARORIO.GUITools.CustomGridView;
using QUARORIO.Localized.Resources.Properties;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.AutoCaliWizard
{
	public class AutoCaliPreCheckCtrl : AutoCaliWizardPageCtrl
	{
		private IContainer components;

		#region constructors

		/// <summary>
		/// InitData runs after InitializeComponent because it reads and replaces controls that the
		/// designer code has configured, such as mTable.
		/// </summary>
		public AutoCaliPreCheckCtrl()
			: base(Resources.AutoCaliPreCheck, typeof(IAutoCaliPreCheckState))
		{
			InitializeComponent();
			InitData();
		}

		public AutoCaliPreCheckCtrl(Image iPicture)
			: base(Resources.AutoCaliPreCheck, typeof(IAutoCaliPreCheckState), iPicture)
		{
			InitializeComponent();
			InitData();
		}

		#endregion

		#region methods

		protected override void InitData()
		{
			base.InitData();

			// UI Logic, handling events and so on
			// All unprocessed heavy lifting happens in the state object...

			SetupUI();

			// With no state, such as at design time, no events are subscribed and the table built
			// by the base is kept.
			if (State != null)
			{
				// Change/Adjust static strings and settings...addition to the adjustments made by
				// the "parent" SimpleCaliCtrl
				var iData = (IAutoCaliPreCheckState) State;
				// AutoCaliPreCheckState passes this setter straight through to its wizard data
				// interface.
				iData.IsAutoCaliPreCheckEnabled = true;

				UpdateTitle(iData.Iteration);

				// rebuild the table with the pre-check columns
				mTable.Dispose();
				mTable = null;
				// Once mTable is disposed and cleared, SetupTable makes a new table. UpdateTable
				// uses the same null check to rebuild the table if it is missing.
				SetupTable();

				// These events come from AutoCaliPreCheckState, which re-raises its data-interface
				// and manager events with itself as sender.
				iData.CaliDataChanged += OnCaliDataChanged;
				iData.ProgressUpdate += OnProgressUpdate;
			}
		}

		protected override void SetupTableColumns()
		{
			// stupid hack to fix a display problem with the measurement table
			// without this hack the text looks terrible when a new iteration appears.
			// reproduce, by removing the hack, then start the auto-calibration, 
			// and stop it after the pre-check
			mTable.SuspendLayout();
			// Clearing first keeps a repeated call from adding the three columns twice to the same
			// table.
			mTable.Columns.Clear();

			// add the table columns
			var _Col1 = new DataGridViewTextBoxColumn();
			// DataGridView binding looks up DataPropertyName as a property name on each bound
			// item.
			_Col1.DataPropertyName = "Cycle";
			_Col1.HeaderCell = new CustomGridHeaderCell();
			_Col1.HeaderText = Resources.Cycle;
			_Col1.MinimumWidth = 75;
			_Col1.ReadOnly = true;
			_Col1.Resizable = DataGridViewTriState.False;
			mTable.Columns.Add(_Col1);

			// Passing false makes the column treat its values as Image, not Icon, which matches
			// the Green_Enabled or Red_Enabled bitmap set in UpdateTable.
			DataGridViewImageColumn _Col2 = new DataGridViewImageColumn(false);
			_Col2.DataPropertyName = "StatusImage";
			_Col2.HeaderCell = new CustomGridHeaderCell();
			_Col2.HeaderText = Resources.Results;
			_Col2.MinimumWidth = 75;
			_Col2.ReadOnly = true;
			_Col2.Resizable = DataGridViewTriState.False;
			mTable.Columns.Add(_Col2);

			DataGridViewTextBoxColumn _Col3 = new DataGridViewTextBoxColumn();
			_Col3.DataPropertyName = "AverageColorDeltaE";
			_Col3.HeaderCell = new CustomGridHeaderCell();
			_Col3.HeaderText = Resources.AutoCaliWizard_AverageDeltaE;
			_Col3.Tag = "CaliWizardAverageDeltaErrorKey";
			_Col3.MinimumWidth = 100;
			_Col3.ReadOnly = true;
			// Only the delta E column can be resized by the user; Cycle and Results stay fixed.
			_Col3.Resizable = DataGridViewTriState.True;
			_Col3.Frozen = false;
			mTable.Columns.Add(_Col3);
			mTable.ResumeLayout();
		}

		/// <summary>
		/// Sets the state shown before any data arrives: no table, no progress, no details button,
		/// only the pre-check warning text.
		/// </summary>
		private void SetupUI()
		{
			mDetailsButton.Visible = false;
			CaliStatusInfoVisible = false;
			mTable.Visible = false;
			ProgressVisible = false;
			ProgressText = string.Empty;
			CaliStatusWarningVisible = true;
			CaliStatusWarningText = Resources.InfoMsg_AutoCaliPreCheckWizard;
		}

		private void UpdateTable()
		{
			// This can be reached from a worker thread, so the call is re-posted to the UI thread
			// and this invocation ends.
			if (InvokeRequired)
			{
				BeginInvoke(new UpdateTableDelegate(UpdateTable));
				return;
			}

			if (mTable == null)
				SetupTable();

			// The "parent" class uses IAutoCaliState. We don't use it, because we do not need
			// the entire data provided by that interface.
			IAutoCaliPreCheckState iData = (IAutoCaliPreCheckState) State;

			var pcData = new CaliIterationRowData();
			// For example, an average of 1.2349 is shown as 1.23.
			pcData.AverageColorDeltaE = Math.Round(iData.AutoCaliPreCheckAvrgDelta, 2);
			// The threshold flag alone chooses the result: below the threshold gives a valid value
			// with a green image, otherwise an invalid value with a red image.
			if (iData.IsAutoCaliPreCheckBelowThreshold)
			{
				pcData.AverageColorDeltaEValid = true;
				pcData.StatusImage = QUARORIO.CP.Properties.Resources.Green_Enabled;
			}
			else
			{
				pcData.AverageColorDeltaEValid = false;
				pcData.StatusImage = QUARORIO.CP.Properties.Resources.Red_Enabled;
			}

			// The pre-check gives one result, so the row is always numbered as iteration 1.
			pcData.Iteration = 1;

			mTable.DataSource = pcData;
			mTable.RefreshData();

			// force selection
			int _DataRowIndex = 0;
			DataGridViewRow _PCRow = null;
			if (mTable.Rows.Count > 0)
			{
				_PCRow = mTable.Rows[_DataRowIndex];
			}

			// Each cell of the first row gets a light blue selection color and centered content.
			foreach (DataGridViewCell _Cell in _PCRow.Cells)
			{
				_Cell.Style.SelectionBackColor = Color.FromArgb(222, 232, 241);
				_Cell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			}
			// This selects the last row; with the single pre-check row it is the same row styled
			// above.
			mTable.SelectRow(mTable.Rows.Count - 1);

			mDetailsButton.Visible = false;
		}

		/// <summary>
		/// Updates the calibration-specific UI: Gui-Elements visible elemens, etc.
		/// </summary>
		private void UpdateUI()
		{
			// handle IAutoCaliPreCheckState specific UI updates
			IAutoCaliPreCheckState iData = State as IAutoCaliPreCheckState;
			if (iData != null)
			{
				try
				{
					// The title is refreshed on every progress update from Iteration, which the
					// state reads from the pre-linearisation iteration counter.
					UpdateTitle(iData.Iteration);

					// Each working status gets its own localized label. Any other status, such as
					// idle or finished, hides the progress area.
					switch (iData.Status)
					{
						case AutoCalibrationStates.SendingData:
							UpdateProgress(iData, Resources.SendingChartData);
							break;

						case AutoCalibrationStates.LivePrinting:
							UpdateProgress(iData, Resources.Printing);
							break;

						case AutoCalibrationStates.Drying:
							UpdateProgress(iData, Resources.Drying);
							break;

						case AutoCalibrationStates.PreparingForMeasurement:
							UpdateProgress(iData, Resources.PreparingToMeasure);
							break;
						case AutoCalibrationStates.Measuring:
							UpdateProgress(iData, Resources.Measuring);
							break;
						case AutoCalibrationStates.Calculating:
							UpdateProgress(iData, Resources.Calculating);
							break;

						case AutoCalibrationStates.Evaluating:
							UpdateProgress(iData, Resources.Evaluating);
							break;

						default:
							ProgressVisible = false;
							break;
					}
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion

		#region event handling

		private void OnCaliDataChanged(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				// The same sender and arguments are re-posted so the UI-thread call behaves like
				// the original.
				BeginInvoke(new EventHandler(OnCaliDataChanged), new object[] { sender, e });
				return;
			}

			UpdateTable();
		}

		/// <summary>
		/// Handles progress updates, using InvokeCheck.InvokeRequiredShort to decide
		/// whether the call has to be marshalled to the UI thread.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnProgressUpdate(object sender, EventArgs e)
		{
			bool? invokeRequired = QUARORIO.Tools.InvokeCheck.InvokeCheck.InvokeRequiredShort((Control) this);
			// If the check gives no answer, the update is dropped and the UI is left unchanged.
			if (!invokeRequired.HasValue)
				return;

			if (invokeRequired == true)
			{
				BeginInvoke(new EventHandler(OnProgressUpdate), new object[] { sender, e });
				return;
			}

			UpdateUI();
		}

		private void AutoCaliPreCheckCtrlHandleCreated(object sender, EventArgs e)
		{
			HandleCreated -= AutoCaliPreCheckCtrlHandleCreated;
			UpdateUI();
		}

		/// <summary>
		/// Load is wired up in InitializeComponent, so the page shows the current status as soon as
		/// it first loads.
		/// </summary>
		private void AutoCaliPreCheckCtrl_Load(object sender, EventArgs e)
		{
			UpdateUI();
		}
		#endregion

		#region designer

		protected override void Dispose(bool disposing)
		{
			// The container is disposed only when disposing is true, not when called from a
			// finalizer.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Applies the localized layout resources to the inherited panels, table and progress
		/// controls inside suspended layout. It then turns auto scaling off after the resources are
		/// applied.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			AutoScaleMode = AutoScaleMode.Font;
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AutoCaliPreCheckCtrl));
			mInnerPanel.SuspendLayout();
			mTablePanel.SuspendLayout();
			mBaseWizardPage.SuspendLayout();
			mProgressPanel.SuspendLayout();
			SuspendLayout();
			resources.ApplyResources(mTable, "mTable");
			resources.ApplyResources(mDetailsButton, "mDetailsButton");
			resources.ApplyResources(mInnerPanel, "mInnerPanel");
			resources.ApplyResources(mTablePanel, "mTablePanel");
			resources.ApplyResources(mCaliStatusWarningText, "mCaliStatusWarningText");
			resources.ApplyResources(mCaliStatusInfoText, "mCaliStatusInfoText");
			resources.ApplyResources(mBaseWizardPage, "mBaseWizardPage");
			mBaseWizardPage.Controls.SetChildIndex(mInnerPanel, 0);
			resources.ApplyResources(mProgressPanel, "mProgressPanel");
			resources.ApplyResources(mProgressBar, "mProgressBar");
			resources.ApplyResources(mProgressLabel, "mProgressLabel");
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.None;
			Load += AutoCaliPreCheckCtrl_Load;
			Name = "AutoCaliPreCheckCtrl";
			mInnerPanel.ResumeLayout(false);
			mTablePanel.ResumeLayout(false);
			mBaseWizardPage.ResumeLayout(false);
			mProgressPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion
	}
}
