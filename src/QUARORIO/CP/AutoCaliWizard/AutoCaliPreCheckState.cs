/*
 * Adapts the wizard data for the pre-check page. Most properties pass straight through to the
 * wizard data interface or the wizard manager state, and setters write values back there. The
 * constructor subscribes to three source events and re-raises each one as this object's own event
 * with this object as sender, so the page only needs to listen to the state. Backward navigation
 * is turned off when the state is created.
 */
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.AutoCaliWizard
{
    public class AutoCaliPreCheckState : AutoCaliWizardState, IAutoCaliPreCheckState
	{
		/// <summary>
		/// Is PreCheck enabled
		/// </summary>
		public bool IsAutoCaliPreCheckEnabled
		{
			get { return DataInterface.IsAutoCaliPreCheckEnabled; }
			set { DataInterface.IsAutoCaliPreCheckEnabled = value; }
		}

        public bool IsAutoCaliPreCheckBelowThreshold
        {
            get { return DataInterface.IsAutoCaliPreCheckBelowThreshold; }
            set { DataInterface.IsAutoCaliPreCheckBelowThreshold = value; }
        }

        public double AutoCaliPreCheckAvrgDelta
        {
            get { return DataInterface.AutoCaliPreCheckAvrgDelta; }
            set { DataInterface.AutoCaliPreCheckAvrgDelta = value; }
        }

        /// <summary>
        /// Returns the manager's own list, so changes made through either reference are seen by
        /// both.
        /// </summary>
        public List<CaliIterationRowData> CaliIterationData
		{
			get { return WizardManagerData.CaliIterationData; }
		}
        
		public int CurrentProgress
		{
			get { return DataInterface.CurrentProgress; }
		}

		public ProgressHint CurrentProgressHint
		{
			get { return DataInterface.CurrentProgressHint; }
		}

		/// <summary>
		/// Reads the pre-linearisation iteration counter from the data interface.
		/// </summary>
		public int Iteration
		{
			get { return DataInterface.PreLinearisationIteration; }
		}

		/// <summary>
		/// Auto-Cali PreCheck status, used by the UI
		/// </summary>
		public AutoCalibrationStates Status
		{
			get { return DataInterface.PreCaliIterationStatus; }
		}

		/// <summary>
		/// Reads and writes the row index kept by the wizard manager, so a user selection outlives
		/// this state object.
		/// </summary>
		public int UserSelectedRow
		{
			get { return WizardManagerData.UserSelectedRow; }
			set { WizardManagerData.UserSelectedRow = value; }
		}

		public event System.EventHandler<System.EventArgs> IterationUpdate;
		public event System.EventHandler<System.EventArgs> ProgressUpdate;
		public event System.EventHandler<System.EventArgs> CaliDataChanged;

		public void DisplayCurrentResults()
		{
			int iteration = Iteration;
			if (UserSelectedRow > 0)
				iteration = UserSelectedRow;
		}

		public QUARORIO.Shared.Measurement.IProfile GetIterationProfile(int iteration)
		{
			return (null);
		}

		public QUARORIO.Shared.Measurement.IProfile GetPreLinProfile()
		{
			return (null);
		}

		#region constructor

		/// <summary>
		/// Either argument may be null; the base still receives both, but subscriptions are made
		/// only for the ones that are present. The source events map to PreCaliIterationUpdate to
		/// IterationUpdate, ProgressUpdate to ProgressUpdate, and CaliDataChanged to
		/// CaliDataChanged.
		/// </summary>
		public AutoCaliPreCheckState(ref IAutoCaliWizardData iDataInterface,
			ref IAutoCaliWizardManagerState iWizardManagerData) : base(ref iDataInterface, ref iWizardManagerData)
		{
			if (iDataInterface != null)
			{
				iDataInterface.PreCaliIterationUpdate +=
					DataInterfacePreCheckCaliIterationUpdate;
				iDataInterface.ProgressUpdate += DataInterfaceProgressUpdate;
			}

			if (iWizardManagerData != null)
			{
				iWizardManagerData.CaliDataChanged += WizardManagerDataCaliDataChanged;
			}

			// prevent the user from going back
			BackwardNavigationEnabled = false;
		}
		#endregion

		#region event handling

		private void WizardManagerDataCaliDataChanged(object sender, System.EventArgs e)
		{
			// The null check skips raising when nothing is subscribed, which would otherwise
			// throw.
			if (CaliDataChanged != null)
			{
				CaliDataChanged(this, e);
			}
		}

		private void DataInterfacePreCheckCaliIterationUpdate(object sender, System.EventArgs e)
		{
			if (IterationUpdate != null)
			{
				IterationUpdate(this, e);
			}
		}

		private void DataInterfaceProgressUpdate(object sender, System.EventArgs e)
		{
			// This fires on whatever thread the data interface raises it on; the pre-check page
			// marshals it to the UI thread itself.
			if (ProgressUpdate != null)
			{
				ProgressUpdate(this, e);
			}
		}
		#endregion
	}
}
