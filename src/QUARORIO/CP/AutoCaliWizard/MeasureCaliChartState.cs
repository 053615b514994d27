/*
 * Exposes the progress and results of calibration measurement to a wizard step, reading every
 * value from two shared objects: the wizard data interface (progress, iteration, status and
 * profiles) and the wizard manager state (iteration rows and user-selected row). The constructor
 * subscribes to four events on those objects, and each handler re-raises its event with this state
 * as sender, so a view needs to listen only here. DisplayCurrentResults chooses an iteration and
 * passes its profile, with the pre-lin profile, to the manager for display.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Controls;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.CP.AutoCaliWizard
{
    public class MeasureCaliChartState : AutoCaliWizardState, IMeasureCaliChartState
    {
        public event EventHandler<EventArgs> IterationUpdate;
        public event EventHandler<EventArgs> ProgressUpdate;
        public event EventHandler<EventArgs> CaliDataChanged;
        public event EventHandler<EventArgs> UserSelectedChanged;

        /// <summary>
        /// A null argument skips its subscriptions, so the events this class forwards from that
        /// source never fire.
        /// </summary>
        public MeasureCaliChartState(ref IAutoCaliWizardData iDataInterface, ref IAutoCaliWizardManagerState iWizardManagerData) 
            : base(ref iDataInterface, ref iWizardManagerData)
        {
            if (iDataInterface != null)
            {
                iDataInterface.CaliIterationUpdate += DataInterfaceCaliIterationUpdate;
                iDataInterface.ProgressUpdate += DataInterfaceProgressUpdate;
            }

            if (iWizardManagerData != null)
            {
                iWizardManagerData.CaliDataChanged 
                    += WizardManagerDataCaliDataChanged;
                iWizardManagerData.UserSelectedChanged
                    += WizardManagerDataUserSelectedChanged;
            }

            // Stepping back stays disabled for the life of this state, since nothing here turns it
            // on again.
            BackwardNavigationEnabled = false;
        }

        #region Public Properties

        public int CurrentProgress 
        { 
            get{ return DataInterface.CurrentProgress;} 
        }

        public ProgressHint CurrentProgressHint
        {
            get { return DataInterface.CurrentProgressHint; }
        }

        public int Iteration
        {
            get
            {
                return DataInterface.CalibrationIteration;
            }
        }

        public AutoCalibrationStates Status 
        {
            get 
            { 
                return DataInterface.CalibrationIterationStatus;
            }
        }

        public List<CaliIterationRowData> CaliIterationData
        {
            get
            {
                return WizardManagerData.CaliIterationData;
            }
        }

        /// <summary>
        /// The value lives in the shared manager state, so every holder of that object sees the
        /// same selection; DisplayCurrentResults treats values above zero as iteration numbers.
        /// </summary>
        public int UserSelectedRow
        {
            get
            {
                return WizardManagerData.UserSelectedRow;
            }
            set
            {
                WizardManagerData.UserSelectedRow = value;
            }
        }

        #endregion

        #region Public Methods

        public IProfile GetIterationProfile(int iteration) 
        { 
            return DataInterface.GetIterationProfile(iteration); 
        }

        /// <summary>
        /// Returns the Pre-Lin profile
        /// </summary>
        /// <returns>
        /// Pre-Lin profile if pre-Lin was done successfully otherwise null
        /// </returns>
        public IProfile GetPreLinProfile()
        {
            return DataInterface.PreLinearisationProfile;
        }

        public void DisplayCurrentResults() 
        {
            // Example: with Iteration 3 and UserSelectedRow 0, iteration 3 is shown; with
            // UserSelectedRow 2, iteration 2 is shown instead, and zero or negative means no
            // selection.
            int m_selectedIteration = Iteration;
            if (UserSelectedRow > 0)
            {
                m_selectedIteration = UserSelectedRow;
            }

            IProfile pr = GetIterationProfile(m_selectedIteration);
            // Nothing is displayed when the chosen iteration has no profile, while a null pre-lin
            // profile is still passed through.
            if (pr != null)
            {
                WizardManagerData.DisplayResults(pr, GetPreLinProfile());
            }

        }

        #endregion

        #region Private Methods

        #region Event Handlers

        /// <summary>
        /// Handles the 'CaliIterationUpdate' event of the Data object
        /// </summary>
        /// <param name="sender">object that sends the event</param>
        /// <param name="e">Event Argument</param>
        private void DataInterfaceCaliIterationUpdate(object sender, EventArgs e)
        {
            // The original event arguments are kept, but the sender becomes this state instead of
            // the data object.
            if (IterationUpdate != null)
                IterationUpdate(this, e);
        }

        private void DataInterfaceProgressUpdate(object sender, EventArgs e)
        {
            if (ProgressUpdate != null)
                ProgressUpdate(this, e);
        }

        private void WizardManagerDataCaliDataChanged(object sender, EventArgs e)
        {
            if (CaliDataChanged != null)
                CaliDataChanged(this, e);
        }

        private void WizardManagerDataUserSelectedChanged(object sender, EventArgs e)
        {
            if (UserSelectedChanged != null)
                UserSelectedChanged(this, e);
        }
        #endregion

        #endregion
    }
}
