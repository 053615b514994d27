/*
 * Serves as the wizard state for the pre-linearisation step. It reads progress, iteration and
 * status values from the calibration data interface and the row table and selected row from the
 * wizard manager data. It re-raises the events of both sources as its own events, with itself as
 * sender. DisplayCurrentResults picks which iteration's profile to show, then hands it with the
 * pre-linearisation profile to the manager for display.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.CP.AutoCaliWizard
{
    public interface IPreAutoCaliState : IAutoCaliWizardState
    {
        event EventHandler<EventArgs> IterationUpdate;
        event EventHandler<EventArgs> ProgressUpdate;
        event EventHandler<EventArgs> CaliDataChanged;

        int CurrentProgress { get; }
        ProgressHint CurrentProgressHint { get; }
        Int32 Iteration { get; }
        AutoCalibrationStates Status { get; }
        List<PreLinIterationRowData> PreLinIterationData { get; }
        int UserSelectedRow { get; set; }
        List<string> ColumnIDs { get; }

        void DisplayCurrentResults();
        IProfile GetIterationProfile(int iteration);
        IProfile GetPreLinProfile();
    }

    public class PreAutoCaliState : AutoCaliWizardState, IPreAutoCaliState
    {
        public int CurrentProgress => DataInterface.CurrentProgress;
        public ProgressHint CurrentProgressHint => DataInterface.CurrentProgressHint;
        public Int32 Iteration => DataInterface.PreLinearisationIteration;
        public AutoCalibrationStates Status => DataInterface.PreCaliIterationStatus;
        /// <summary>
        /// Returns the manager's list itself, so changes made through it are seen by anything else
        /// reading WizardManagerData.
        /// </summary>
        public List<PreLinIterationRowData> PreLinIterationData => WizardManagerData.PreLinIterationData;

        public int UserSelectedRow
        {
            get => WizardManagerData.UserSelectedRow;
            set => WizardManagerData.UserSelectedRow = value;
        }
        /// <summary>
        /// Gives the error IDs from the pre-linearisation profile's measure state. If the profile
        /// or its MeasureState is null, a new empty list comes back on each call, so callers can
        /// enumerate without null checks.
        /// </summary>
        public List<string> ColumnIDs
        {
            get
            {
                var profile = DataInterface.PreLinearisationProfile;
                if (profile != null && profile.MeasureState != null)
                    return profile.MeasureState.ErrorIDs;
                return new List<string>();
            }
        }

        public event EventHandler<EventArgs> IterationUpdate;
        public event EventHandler<EventArgs> ProgressUpdate;
        public event EventHandler<EventArgs> CaliDataChanged;

        public void DisplayCurrentResults()
        {
            int iteration = Iteration;
            // A row above zero overrides the running iteration. For example, with Iteration 4 and
            // UserSelectedRow 2, iteration 2 is shown, and with row 0, iteration 4 is shown.
            if (UserSelectedRow > 0)
                iteration = UserSelectedRow;

            var profile = GetIterationProfile(iteration);
            // When the data interface has no profile for that iteration, nothing is displayed and
            // no error is raised.
            if (profile != null)
                WizardManagerData.DisplayResults(profile, GetPreLinProfile());
        }

        public IProfile GetIterationProfile(int iteration)
        {
            return DataInterface.GetIterationProfile(iteration);
        }

        public IProfile GetPreLinProfile()
        {
            return DataInterface.PreLinearisationProfile;
        }

        /// <summary>
        /// Subscribes to the data and manager events that the relays below forward. A null argument
        /// skips its subscriptions, so the matching events of this state never fire.
        /// </summary>
        public PreAutoCaliState(ref IAutoCaliWizardData iDataInterface, ref IAutoCaliWizardManagerState iWizardManagerData) : base(ref iDataInterface, ref iWizardManagerData)
        {
            if (iDataInterface != null)
            {
                iDataInterface.PreCaliIterationUpdate += DataInterfacePreCaliIterationUpdate;
                iDataInterface.ProgressUpdate += DataInterfaceProgressUpdate;
            }
            if (iWizardManagerData != null)
            {
                iWizardManagerData.PreLinDataChanged += WizardManagerDataPreLinDataChanged;
            }

            // no backward navigation in AutoCali Wizard
            BackwardNavigationEnabled = false;
        }

        /// <summary>
        /// Forwards the manager's pre-linearisation data change, passing the same args but with
        /// this state as sender.
        /// </summary>
        void WizardManagerDataPreLinDataChanged(object sender, EventArgs e)
        {
            if (CaliDataChanged != null)
                CaliDataChanged(this, e);
        }

        /// <summary>
        /// Forwards the data interface's pre-calibration iteration update, with this state as
        /// sender.
        /// </summary>
        void DataInterfacePreCaliIterationUpdate(object sender, EventArgs e)
        {
            if (IterationUpdate != null)
                IterationUpdate(this, e);
        }

        /// <summary>
        /// The null check keeps the event from being raised when no one has subscribed.
        /// </summary>
        void DataInterfaceProgressUpdate(object sender, EventArgs e)
        {
            if (ProgressUpdate != null)
                ProgressUpdate(this, e);
        }
    }
}
