/*
 * Serves as the wizard state for the calibration step that shows calibration iterations. Iteration
 * and Status come from the data interface's calibration counters. The row table and selected row
 * come from the manager data, which other states can also reach. Events from the data interface
 * and the manager are relayed as this state's own events, with itself as sender, including a relay
 * for changes of the user's row selection. DisplayCurrentResults shows the selected or current
 * iteration's profile next to the pre-linearisation profile.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.CP.AutoCaliWizard
{
    public partial interface IPrintCaliChartState : IAutoCaliWizardState
    {
        event EventHandler<EventArgs> IterationUpdate;
        event EventHandler<EventArgs> ProgressUpdate;
        event EventHandler<EventArgs> CaliDataChanged;
        event EventHandler<EventArgs> UserSelectedChanged;

        int CurrentProgress { get; }
        ProgressHint CurrentProgressHint { get; }
        Int32 Iteration { get; }
        AutoCalibrationStates Status { get; }
        List<CaliIterationRowData> CaliIterationData { get; }
        int UserSelectedRow { get; set; }

        void DisplayCurrentResults();
        IProfile GetIterationProfile(int iteration);
        IProfile GetPreLinProfile();
    }

    public class PrintCaliChartState : AutoCaliWizardState, IPrintCaliChartState
    {
        public int CurrentProgress => DataInterface.CurrentProgress;
        public ProgressHint CurrentProgressHint => DataInterface.CurrentProgressHint;
        public Int32 Iteration => DataInterface.CalibrationIteration;
        public AutoCalibrationStates Status => DataInterface.CalibrationIterationStatus;
        /// <summary>
        /// Returns the manager's own list, not a copy built here.
        /// </summary>
        public List<CaliIterationRowData> CaliIterationData => WizardManagerData.CaliIterationData;

        /// <summary>
        /// Reads and writes the manager's shared value, so a selection made here is what any other
        /// state using the same manager object reads.
        /// </summary>
        public int UserSelectedRow
        {
            get => WizardManagerData.UserSelectedRow;
            set => WizardManagerData.UserSelectedRow = value;
        }

        public event EventHandler<EventArgs> IterationUpdate;
        public event EventHandler<EventArgs> ProgressUpdate;
        public event EventHandler<EventArgs> CaliDataChanged;
        public event EventHandler<EventArgs> UserSelectedChanged;

        /// <summary>
        /// A null data interface or manager leaves its events unsubscribed, so the matching relayed
        /// events of this state are never raised.
        /// </summary>
        public PrintCaliChartState(ref IAutoCaliWizardData iDataInterface, ref IAutoCaliWizardManagerState iWizardManagerData) : base(ref iDataInterface, ref iWizardManagerData)
        {
            if (iDataInterface != null)
            {
                iDataInterface.CaliIterationUpdate += DataInterfaceCaliIterationUpdate;
                iDataInterface.ProgressUpdate += DataInterfaceProgressUpdate;
            }
            if (iWizardManagerData != null)
            {
                iWizardManagerData.CaliDataChanged += WizardManagerDataCaliDataChanged;
                // Lets views follow row-selection changes made through the shared manager data.
                iWizardManagerData.UserSelectedChanged += WizardManagerDataUserSelectedChanged;
            }

            // no backward navigation in AutoCali Wizard
            BackwardNavigationEnabled = false;
        }

        public IProfile GetIterationProfile(int iteration)
        {
            return DataInterface.GetIterationProfile(iteration);
        }

        public IProfile GetPreLinProfile()
        {
            // Comes from the data interface, not from the manager, and serves as the reference
            // profile passed with each displayed iteration.
            return DataInterface.PreLinearisationProfile;
        }

        public void DisplayCurrentResults()
        {
            int iteration = Iteration;
            // Any row above zero wins over the running calibration iteration. For example, with
            // Iteration 5 and row 3, iteration 3 is shown.
            if (UserSelectedRow > 0)
                iteration = UserSelectedRow;

            var profile = GetIterationProfile(iteration);
            // A missing iteration profile skips the display call entirely.
            if (profile != null)
                WizardManagerData.DisplayResults(profile, GetPreLinProfile());
        }

        /// <summary>
        /// Relays the calibration iteration update, replacing the sender with this state.
        /// </summary>
        void DataInterfaceCaliIterationUpdate(object sender, EventArgs e)
        {
            if (IterationUpdate != null)
                IterationUpdate(this, e);
        }

        void DataInterfaceProgressUpdate(object sender, EventArgs e)
        {
            if (ProgressUpdate != null)
                ProgressUpdate(this, e);
        }

        /// <summary>
        /// Relays the manager's calibration data change, passing the args on unchanged.
        /// </summary>
        void WizardManagerDataCaliDataChanged(object sender, EventArgs e)
        {
            if (CaliDataChanged != null)
                CaliDataChanged(this, e);
        }

        /// <summary>
        /// Relays the manager's selection change, so subscribers can call DisplayCurrentResults for
        /// the newly chosen row.
        /// </summary>
        void WizardManagerDataUserSelectedChanged(object sender, EventArgs e)
        {
            if (UserSelectedChanged != null)
                UserSelectedChanged(this, e);
        }
    }
}
