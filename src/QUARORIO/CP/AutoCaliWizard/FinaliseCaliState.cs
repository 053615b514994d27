/*
 * Serves the final step of the auto-calibration wizard. Its properties read through to the shared
 * wizard data interface and the manager state on every access, so nothing is cached here. The
 * constructor subscribes to three events from those two objects and re-raises each one with this
 * state as sender, so views only need to listen here. DisplayCurrentCaliResults picks the latest
 * iteration, or the row the user selected, and passes that profile with the pre-linearisation
 * profile to the manager for display.
 */
namespace QUARORIO.CP.AutoCaliWizard
{
    public class FinaliseCaliState : AutoCaliWizardState, IFinaliseCaliState
    {
        #region Events
        public event System.EventHandler<System.EventArgs> CalibrationUpdate;
        public event System.EventHandler<System.EventArgs> CaliDataChanged;
        public event System.EventHandler<System.EventArgs> UserSelectedChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Read live from the data interface, so the value changes as the calibration process
        /// advances.
        /// </summary>
        public int PreLinearisationIteration { get { return DataInterface.PreLinearisationIteration; } }

        public ValleTro.Controls.Table.Elements.ITableSource PreLinearisationTableSource 
        { 
            get
            {
                // Stays null when there is no pre-linearisation profile or reading it throws; the
                // exception is traced and not rethrown, so a bound table simply gets no source.
                ValleTro.Controls.Table.Elements.ITableSource retVal = null;
                try
                {
                    if (null != DataInterface.PreLinearisationProfile)
                    {
                        retVal = DataInterface.PreLinearisationProfile.TableSource;
                    }
                }
                catch (System.Exception e)
                {
                    System.Diagnostics.Trace.TraceError(string.Format(@"{0}: {1}: {2}", this.GetType().ToString(), @"PreLinearisationTableSource-Get", e.Message));
                }
                return retVal;
            }
        }

        public ValleTro.Controls.Table.Elements.GroupCollection PreLinearisationTableColumns
        {
            get
            {
                // Same pattern as the table source: null when there is no profile or on an
                // exception, which is only traced.
                ValleTro.Controls.Table.Elements.GroupCollection retVal = null;
                try
                {
                    if (null != DataInterface.PreLinearisationProfile)
                    {
                        retVal = DataInterface.PreLinearisationProfile.TableColumns;
                    }
                }
                catch (System.Exception e)
                {
                    System.Diagnostics.Trace.TraceError(string.Format(@"{0}: {1}: {2}", this.GetType().ToString(), "PreLinearisationTableColumns-Get", e.Message));
                }
                return retVal;
            }
        }
        
        public bool IsAutoCaliPreCheckEnabled { get { return DataInterface.IsAutoCaliPreCheckEnabled; } }

        public bool IsAutoCaliPreCheckBelowThreshold { get { return DataInterface.IsAutoCaliPreCheckBelowThreshold; } }

        public int CalibrationIteration { get { return DataInterface.CalibrationIteration; } }

        public System.Collections.Generic.List<CaliIterationRowData> CaliIterationData { get { return WizardManagerData.CaliIterationData; } }

        /// <summary>
        /// Kept in the manager state, so every holder of that state sees the same selection;
        /// DisplayCurrentCaliResults treats a value of 0 or less as no selection.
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

        public string Error { get { return DataInterface.CaliProcessError; } }

        public CaliProcessStatus Status { get { return DataInterface.CalibrationProcessStatus; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Both interfaces are handed to the base first; each subscription below is skipped when
        /// its argument is null, so this state can still be built without a data source.
        /// </summary>
        public FinaliseCaliState(ref IAutoCaliWizardData iDataInterface, ref IAutoCaliWizardManagerState iWizardManagerData)
            : base(ref iDataInterface, ref iWizardManagerData)
        {
            if (null != iDataInterface)
            {
                DataInterface.CalibrationProcessUpdate += new System.EventHandler<System.EventArgs>(DataInterfaceCalibrationProcessUpdate);
            }

            if (null != iWizardManagerData)
            {
                iWizardManagerData.CaliDataChanged += new System.EventHandler<System.EventArgs>(WizardManagerDataCaliDataChanged);
                iWizardManagerData.UserSelectedChanged += new System.EventHandler<System.EventArgs>(WizardManagerDataUserSelectedChanged);
            }

            // The user cannot step back from this final stage.
            this.BackwardNavigationEnabled = false;
        }
        #endregion

        #region Methods

        public QUARORIO.Shared.Measurement.IProfile GetIterationProfile(int iteration)
        {
            return DataInterface.GetIterationProfile(iteration);
        }

        public QUARORIO.Shared.Measurement.IProfile GetPreLinProfile()
        {
            return DataInterface.PreLinearisationProfile;
        }

        public void DisplayCurrentCaliResults()
        {
            // Example: with CalibrationIteration 5 and UserSelectedRow 0, iteration 5 is shown;
            // with UserSelectedRow 2, iteration 2 is shown, because the row number is used
            // directly as the iteration number.
            int calibrationIterationToBeDisplayed = CalibrationIteration;
            //IF the user has selected to see a previous iterations profile, show it instead
            if (UserSelectedRow > 0)
            {
                calibrationIterationToBeDisplayed = UserSelectedRow;
            }

            QUARORIO.Shared.Measurement.IProfile profileToBeDisplayed = this.GetIterationProfile(calibrationIterationToBeDisplayed);
            // When no profile exists for that iteration, nothing is displayed. The
            // pre-linearisation profile is passed as it is, even when it is null.
            if (null != profileToBeDisplayed)
            {
                WizardManagerData.DisplayResults(profileToBeDisplayed, GetPreLinProfile());
            }
        }

        #endregion

        #region EventHandlers


        /// <summary>
        /// Forwards the process update with this state as sender and the original event args, and
        /// does nothing when no one is subscribed.
        /// </summary>
        void DataInterfaceCalibrationProcessUpdate(object sender, System.EventArgs e)
        {
            if (CalibrationUpdate != null)
            {
                CalibrationUpdate(this, e);
            }
        }

        /// <summary>
        /// Relays the manager's calibration data change in the same way.
        /// </summary>
        void WizardManagerDataCaliDataChanged(object sender, System.EventArgs e)
        {
            if (CaliDataChanged != null)
            {
                CaliDataChanged(this, e);
            }
        }

        /// <summary>
        /// Relays the manager's selection change, so a view can call DisplayCurrentCaliResults
        /// again.
        /// </summary>
        void WizardManagerDataUserSelectedChanged(object sender, System.EventArgs e)
        {
            if (UserSelectedChanged != null)
            {
                UserSelectedChanged(this, e);
            }
        }
        #endregion
    }
}
