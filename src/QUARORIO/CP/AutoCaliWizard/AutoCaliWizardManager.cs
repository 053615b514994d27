/*
 * Runs a calibration wizard. It builds an ordered list of step objects from the display settings
 * of the wizard data object, listens to that object's progress events, and maps each
 * CaliProcessStatus to the step the UI should show. It then raises StateChanged and the forward
 * and backward navigation events. Back and next presses come in through OnPrevSelect and
 * OnNextSelect, which pause, resume, retry, cancel, finish or select an iteration on the data
 * object, depending on its status. Completed iterations are appended as rows to the calibration
 * and pre-linearisation tables. Setup must run after construction and before navigation, because
 * it creates the lists and steps the other members use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.CP.AutoCaliWizard;
using QUARORIO.Tools;
using System.Threading;
using QUARORIO.Printers;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes;
using QUARORIO.Shared.Measurement;
using System.Windows.Forms;
using BasicTools.Logging;
using System.Runtime.CompilerServices;
using QUARORIO.AddPrinterWizManager;
using LocalizedResources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Most methods catch an exception, log it through the inherited Trace with the type name and
    /// method name, and then rethrow it, so callers still see the failure. Cancel is the exception:
    /// it returns quietly.
    /// </summary>
    [Log("AutoCaliWizard")]
    public class AutoCaliWizardManager : global::BasicTools.TraceBase<AutoCaliWizardManager>,
        IAutoCaliWizardManager
    {
        #region Public Properties

        // determines wether the AccuCali-Wizard automatically closes itself on an error or not
        public bool AutoCloseOnError
        {
            // The getter gives false when there is no data object. The setter writes straight
            // through and needs a data object from the constructor.
            get { return mCaliWizardData != null && mCaliWizardData.AutoCloseOnError; }
            set { mCaliWizardData.AutoCloseOnError = value; }
        }

        public CaliProcessStatus CalibrationProcesState
        {
            get
            {
                if (mCaliWizardData != null)
                {
                    return mCaliWizardData.CalibrationProcessStatus;
                }
                // Ready is reported whenever no data object was given.
                return CaliProcessStatus.Ready;
            }
        }

        public bool IsMaintenanceStep
        {
            get
            {
                // only show the maintenance step, if the printer has maintenance functions set
                // and that they are not only QM stripes --> one test has to pass first
                bool retVal = false;
                // This is the same test SetupStepList uses to add the maintenance step, so the
                // property and the step list agree. If IsMaintenanceStep is set but the
                // maintenance function is QM_Controlstripes, the result is false.
                if (mCaliWizardData.DisplaySettings != null)
                {
                    retVal = (mCaliWizardData.DisplaySettings.IsMaintenanceStep &&
                              mCaliWizardData.MaintenanceFct != MaintenanceFunctions.QM_Controlstripes);
                }
                return retVal;
            }
        }

        public bool IsAutoCaliPreCheckStep
        {
            get
            {
                bool retVal = false;
                // All four conditions must hold. DisplaySettings is read without a null check, so
                // it must exist. SetupStepList reads this property to decide whether to add the
                // precheck step, so IsScheduledCalibration and IsCaliOutdated must be set before
                // Setup.
                if (mCaliWizardData.DisplaySettings.IsILS30 && !IsCaliOutdated && IsScheduledCalibration && mCaliWizardData.DisplaySettings.IsAutoCaliPreCheckStep)
                {
                    retVal = true;
                }

                return retVal;
            }
        }

        public bool IsAutoCaliPreCheckEnabled
        {
            get { return mCaliWizardData.IsAutoCaliPreCheckEnabled; }
        }

        public bool IsAutoCaliPreCheckBelowThreshold
        {
            get { return mCaliWizardData.IsAutoCaliPreCheckBelowThreshold; }
        }

        /// <summary>
        /// Set by the caller. It is only read by IsAutoCaliPreCheckStep, so it affects the step
        /// list only if it is set before Setup.
        /// </summary>
        public bool IsScheduledCalibration
        {
            get { return _isScheduledCalibration; }
            set { _isScheduledCalibration = value; }
        }

        /// <summary>
        /// Where this calibration was started from, as its report names it.
        /// </summary>
        public QUARORIO.CP.Calibration.CallSource CallSource { get; set; }

        /// <summary>
        /// Set by the caller. A true value suppresses the precheck step when the step list is
        /// built.
        /// </summary>
        public bool IsCaliOutdated
        {
            get { return _isCaliOutdated; }
            set { _isCaliOutdated = value; }
        }

        public bool IsPreCalibrationSteps
        {
            get
            {
                bool retVal = false;
                if (mCaliWizardData.DisplaySettings != null)
                {
                    retVal = mCaliWizardData.DisplaySettings.IsPreCalibrationSteps;
                }
                return retVal;
            }
        }

        public string PrinterName
        {
            get
            {
                string retVal = string.Empty;
                if (mCaliWizardData.DisplaySettings != null)
                {
                    retVal = mCaliWizardData.DisplaySettings.PrinterName;
                }
                return retVal;
            }
        }

        public Guid PrinterId
        {
            // The null-conditional chain yields Guid.Empty when either the data object or its
            // display settings are missing.
            get { return mCaliWizardData?.DisplaySettings?.PrinterId ?? Guid.Empty; }
        }

        public Guid CaliSetId
        {
            get { return mCaliWizardData?.DisplaySettings?.CaliSetId ?? Guid.Empty; }
        }

        public int CalibrationIteration
        {
            // Gives 0 when there is no data object.
            get { return mCaliWizardData?.CalibrationIteration ?? 0; }
        }

        public string MeasurementDeviceName
        {
            get
            {
                string retVal = string.Empty;
                if (mCaliWizardData.DisplaySettings != null)
                {
                    retVal = mCaliWizardData.DisplaySettings.MeasurementDeviceName;
                }
                return retVal;
            }
        }

        public string MediaName
        {
            get
            {
                string retVal = string.Empty;
                if (mCaliWizardData.DisplaySettings != null)
                {
                    retVal = mCaliWizardData.DisplaySettings.MediaName;
                }
                return retVal;
            }
        }

        public string CaliSetName
        {
            get
            {
                string retVal = string.Empty;
                if (mCaliWizardData.DisplaySettings != null)
                {
                    retVal = mCaliWizardData.DisplaySettings.CaliSetName;
                }
                return retVal;
            }
        }

        public IWizardState CurrentState
        {
            get
            {
                // Null means no step is shown. This happens after OnNextSelect or some
                // OnPrevSelect branches clear the step, or when an error or success status
                // auto-closes the wizard.
                IWizardState retVal = null;

                try
                {
                    if (mCurrentState != null)
                        retVal = mCurrentState;
                }
                catch (Exception ex)
                {
                    Trace(ex, string.Format("{0}: {1}", GetType().ToString(), "GetCurrentState"));
                    throw;
                }

                return retVal;
            }
        }

        /// <summary>
        /// Returns the list itself, not a copy, so the caller sees rows appended later. It is null
        /// until Setup runs.
        /// </summary>
        public List<PreLinIterationRowData> PreLinIterationData
        {
            get { return mPreLinIterationData; }
        }

        public List<CaliIterationRowData> CaliIterationData
        {
            get { return mCaliIterationData; }
        }

        /// <summary>
        /// Holds a 1-based row number of the calibration table. Setup sets it to -1, meaning no
        /// choice, and OnNextSelect treats any value of 0 or below as "take the last row".
        /// </summary>
        public int UserSelectedRow
        {
            get { return mUserSelection; }
            set
            {
                // The change is ignored when it repeats the current value or when Setup has not
                // yet created the table.
                if (mUserSelection != value && mCaliIterationData != null)
                {
                    // Values up to the row count are accepted. With 3 rows, setting 2 is stored
                    // and setting 5 is dropped.
                    if (value <= CaliIterationData.Count)
                    {
                        mUserSelection = value;

                        // While an iteration can be accepted, the finalise step's forward button
                        // is relabelled with the chosen row. For example, picking row 2 formats
                        // AcceptIteration with 2. The method returns after sending update events,
                        // so UserSelectedChanged is not raised in this case.
                        if (mCaliWizardData.CalibrationProcessStatus == CaliProcessStatus.IterationMeasuring ||
                            CaliProcessStatus.Successful == mCaliWizardData.CalibrationProcessStatus)
                        {
                            if (mUserSelection > 0)
                            {
                                mFinaliseCaliState.ForwardNavSettings = new NavigationEventArgs(true, true,
                                    string.Format(LocalizedResources.AcceptIteration, UserSelectedRow),
                                    Resources.Accept_Enabled, ContentAlignment.MiddleCenter,
                                    ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);
                                SendUpdateEvents();
                                return;
                            }
                        }

                        // In any other status, or for a value of 0 or below, only
                        // UserSelectedChanged is raised.
                        if (UserSelectedChanged != null)
                        {
                            UserSelectedChanged(this, new EventArgs());
                        }
                    }
                }
            }
        }

        public Guid SessionID
        {
            get { return mCaliWizardData.SessionID; }
        }

        public bool IsUserDiscardNotCalibratedWizard
        {
            get { return _isUserDiscardNotCalibratedWizard; }
        }

        /// <summary>
        /// True only when auto-close on error is off and the run is printing or in the Unknown
        /// status, which the pre-check process uses.
        /// </summary>
        public bool NeedAcknowlegementBeforeClosing
        {
            get
            {
                bool retVal = false;

                if (!mCaliWizardData.AutoCloseOnError &&
                    (CalibrationProcesState == CaliProcessStatus.IterationPrinting ||
                     CalibrationProcesState == CaliProcessStatus.Unknown))
                {
                    retVal = true;
                }

                return retVal;
            }
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Carries the current step, or an empty StateEventArgs when no step is shown.
        /// </summary>
        public event EventHandler<StateEventArgs> StateChanged;

        /// <summary>
        /// Carries the current step's forward button settings. It is raised right after
        /// StateChanged.
        /// </summary>
        public event EventHandler<NavigationEventArgs> ForwardsNavigationChanged;

        public event EventHandler<NavigationEventArgs> BackwardNavigationChanged;

        /// <summary>
        /// Raised after each row appended to the calibration table.
        /// </summary>
        public event EventHandler<EventArgs> CaliDataChanged;

        public event EventHandler<EventArgs> PreLinDataChanged;

        /// <summary>
        /// Raised when UserSelectedRow changes outside the accept-iteration statuses.
        /// </summary>
        public event EventHandler<EventArgs> UserSelectedChanged;

        public event EventHandler<CaliResultsArgs> DisplayResultRequest;

        /// <summary>
        /// Raised through EventsHelper.FireAsync when the data object reports a cancelled
        /// calibration.
        /// </summary>
        public event EventHandler<EventArgs> CancellationFinished;

        /// <summary>
        /// Raised after Finish, after an iteration is selected, and after a cancel from the back
        /// button when the status is not Successful.
        /// </summary>
        public event EventHandler<EventArgs> SendEmailAlert;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the data object. The step list, tables and event subscriptions are created
        /// in Setup.
        /// </summary>
        public AutoCaliWizardManager(IAutoCaliWizardData iCaliWizardData)
        {
            mCaliWizardData = iCaliWizardData;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Resets both tables and the row choice. It builds the steps, publishes the first step and
        /// its buttons, and then subscribes to the data object. Each call subscribes again, so a
        /// second call would run every handler twice per event.
        /// </summary>
        public void Setup()
        {
            try
            {
                mCaliIterationData = new List<CaliIterationRowData>();
                mPreLinIterationData = new List<PreLinIterationRowData>();
                mUserSelection = -1;

                SetupStepList();

                // SetupStepList always adds the print, measure and finalise steps, so this holds
                // whenever it returns.
                if (mStateList.Count > 0)
                {
                    mCurrentState = mStateList[0];
                    // A local of type IWizardState is needed because StateEventArgs takes the
                    // state by ref, and a ref argument must match the parameter type exactly,
                    // which the AutoCaliWizardState field does not.
                    IWizardState currentState = mCurrentState;

                    if (StateChanged != null)
                    {
                        StateChanged(this, new StateEventArgs(ref currentState));
                    }

                    if (ForwardsNavigationChanged != null)
                    {
                        ForwardsNavigationChanged(this, mCurrentState.ForwardNavSettings);
                    }

                    if (BackwardNavigationChanged != null)
                    {
                        BackwardNavigationChanged(this, mCurrentState.BackwardNavSettings);
                    }
                }

                // The three progress events share one handler, which rereads the status from the
                // data object rather than from the event args. Subscribing after the first step is
                // published means the initial events always show the first step before any status
                // change replaces it.
                mCaliWizardData.CalibrationProcessUpdate += OnCaliProcessChanged;
                mCaliWizardData.CaliIterationUpdate += OnCaliProcessChanged;
                mCaliWizardData.PreCaliIterationUpdate += OnCaliProcessChanged;

                // Iteration completion fills the result tables. It is separate from the status
                // handler above.
                mCaliWizardData.CaliIterationComplete += OnCaliIterationComplete;
                mCaliWizardData.PreCaliIterationComplete += OnPreCaliIterationComplete;

                mCaliWizardData.CalibrationCanceled += mCaliWizardData_CalibrationCanceled;
            }
            catch (Exception ex)
            {
                Trace(ex, string.Format("{0}: {1}", GetType().ToString(), "Setup"));
                throw;
            }
        }

        /// <summary>
        /// An unfinished run is cancelled before the data object is disposed. The data object is
        /// disposed only if it implements IDisposable.
        /// </summary>
        public void Dispose()
        {
            if (mCaliWizardData.CalibrationProcessStatus != CaliProcessStatus.Finished)
            {
                Cancel();
            }

            var disposable = mCaliWizardData as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        /// <summary>
        /// Does nothing without a data object. Any exception from CancelCurrentState is dropped,
        /// which lets Dispose go on to dispose the data object even when cancelling fails.
        /// </summary>
        public void Cancel()
        {
            try
            {
                if (mCaliWizardData != null)
                {
                    mCaliWizardData.CancelCurrentState();
                }
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Returns the first step, in display order, whose runtime type equals iType or that
        /// implements an interface found by the full name of iType. Returns null when nothing
        /// matches or before Setup.
        /// </summary>
        public IWizardState GetState(Type iType)
        {
            IWizardState retVal = null;

            try
            {
                if (mStateList != null)
                {
                    foreach (AutoCaliWizardState wizState in mStateList)
                    {
                        if (iType == wizState.GetType() ||
                            wizState.GetType().GetInterface(iType.ToString()) != null)
                        {
                            retVal = wizState;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace(ex, string.Format("{0}: {1}", GetType().ToString(), "GetState"));
                throw;
            }

            return retVal;
        }

        /// <summary>
        /// Handles the back button. What it does depends on the data object's status, and it ends
        /// by publishing the current step through SendUpdateEvents.
        /// </summary>
        public void OnPrevSelect()
        {
            try
            {
                switch (mCaliWizardData.CalibrationProcessStatus)
                {
                    // While printing, a pause is requested. The message box blocks until it is
                    // acknowledged. Then the Pause button of both the print and measure steps gets
                    // its first flag cleared, and the Paused case below sets it back to true.
                    case CaliProcessStatus.IterationPrinting:
                        mCaliWizardData.RequestPause();

                        MessageBox.Show(Resources.ACW_PauseMsgBox_Msg,
                            LocalizedResources.AutoCaliWizard, MessageBoxButtons.OK);

                        mPrintCaliChartState.BackwardNavSettings = new NavigationEventArgs(false, true, LocalizedResources.Pause,
                            Resources.Pause_Enabled, ContentAlignment.MiddleCenter, ContentAlignment.MiddleRight,
                            QuarorioTextImageRelation.ImageAboveText);

                        mMeasureCaliChartState.BackwardNavSettings = new NavigationEventArgs(false, true, LocalizedResources.Pause,
                            Resources.Pause_Enabled, ContentAlignment.MiddleCenter, ContentAlignment.MiddleRight,
                            QuarorioTextImageRelation.ImageAboveText);

                        break;
                    // In Paused, OnCaliProcessChanged has relabelled the measure step's back
                    // button as Resume, so pressing it resumes the run and restores the Pause
                    // label on both steps.
                    case CaliProcessStatus.Paused:
                        mCaliWizardData.ResumeCalibration();

                        mPrintCaliChartState.BackwardNavSettings = new NavigationEventArgs(true, true, LocalizedResources.Pause,
                            Resources.Pause_Enabled, ContentAlignment.MiddleCenter, ContentAlignment.MiddleRight,
                            QuarorioTextImageRelation.ImageAboveText);

                        mMeasureCaliChartState.BackwardNavSettings = new NavigationEventArgs(true, true, LocalizedResources.Pause,
                            Resources.Pause_Enabled, ContentAlignment.MiddleCenter, ContentAlignment.MiddleRight,
                            QuarorioTextImageRelation.ImageAboveText);
                        break;

                    // In these statuses the finalise step's back button reads Redo. The step is
                    // cleared, and the next status event from the retried run selects a new one.
                    case CaliProcessStatus.IterationSearching:
                    case CaliProcessStatus.IterationReevaluating:
                        mCurrentState = null;

                        mCaliWizardData.RetryCurrentState();
                        break;

                    // For every other status the back button acts as a cancel.
                    default:
                        mCurrentState = null;

                        // ask before only if not autoclosewinow on error
                        if (!mCaliWizardData.AutoCloseOnError)
                        {
                            // Any answer other than Yes returns before the cancel and before any
                            // update event.
                            if (MessageBox.Show(Resources.ACW_CancelMsgBox_Msg, LocalizedResources.AutoCaliWizard, MessageBoxButtons.YesNo) != DialogResult.Yes)
                            {
                                return;
                            }
                        }

                        mCaliWizardData.CancelCurrentState();

                        // The status is read after CancelCurrentState, so it reflects whatever
                        // status the cancel leaves. The discard flag is recorded just before the
                        // alert, and only when someone subscribes to SendEmailAlert.
                        if (mCaliWizardData.CalibrationProcessStatus != CaliProcessStatus.Successful)
                        {
                            if (SendEmailAlert != null)
                            {
                                _isUserDiscardNotCalibratedWizard = mCaliWizardData.CalibrationProcessStatus == CaliProcessStatus.IterationMeasuring;

                                SendEmailAlert(this, new EventArgs());
                            }
                        }
                        break;
                }

                // With the step cleared, this sends an empty StateChanged unless a status event
                // set a new step meanwhile.
                SendUpdateEvents();
            }
            catch (Exception ex)
            {
                Trace(ex, string.Format("{0}: {1}", GetType().ToString(), "OnPrevSelect"));
                throw;
            }
        }

        /// <summary>
        /// Handles the forward button. The current step is cleared first, so the closing
        /// SendUpdateEvents reports no step unless a status event sets one during the call.
        /// </summary>
        public void OnNextSelect()
        {
            try
            {
                mCurrentState = null;

                switch (mCaliWizardData.CalibrationProcessStatus)
                {
                    // Finished: the forward button was relabelled Close by OnCaliProcessChanged,
                    // so pressing it completes the run and raises the alert.
                    case CaliProcessStatus.Finished:
                        mCaliWizardData.Finish();

                        if (SendEmailAlert != null)
                        {
                            SendEmailAlert(this, new EventArgs());
                        }
                        break;

                    case CaliProcessStatus.IterationMeasuring:
                    case CaliProcessStatus.Successful:
                        // check if nothing was chosen
                        if (mUserSelection <= 0)
                        {
                            mUserSelection = CaliIterationData.Count;
                        }

                        mCaliWizardData.SelectCalibrationIteration(mUserSelection);

                        if (SendEmailAlert != null)
                        {
                            SendEmailAlert(this, new EventArgs());
                        }
                        break;

                    // Any other status makes the forward button, which shows Cancel, cancel the
                    // run. It asks for confirmation unless auto-close on error is set.
                    default:
                        // ask before only if not autoclosewinow on error
                        if (!mCaliWizardData.AutoCloseOnError)
                        {
                            if (MessageBox.Show(Resources.ACW_CancelMsgBox_Msg, LocalizedResources.AutoCaliWizard, MessageBoxButtons.YesNo) != DialogResult.Yes)
                            {
                                return;
                            }
                        }

                        mCaliWizardData.CancelCurrentState();

                        break;
                }

                SendUpdateEvents();
            }
            catch (Exception ex)
            {
                Trace(ex, string.Format("{0}: {1}", GetType().ToString(), "OnNextSelect"));
                throw;
            }
        }

        /// <summary>
        /// Hands both profiles to DisplayResultRequest subscribers. With no subscribers nothing
        /// happens.
        /// </summary>
        public void DisplayResults(IProfile iCaliProfile, IProfile iPreLinProfile)
        {
            if (DisplayResultRequest != null)
            {
                var args = new CaliResultsArgs(iCaliProfile, iPreLinProfile);
                DisplayResultRequest(this, args);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The order of Add calls is the display order: maintenance, precheck, pre-calibration,
        /// print, measure, finalise. Only the first three depend on the settings. Setup shows the
        /// first entry.
        /// </summary>
        private void SetupStepList()
        {
            try
            {
                mStateList = new List<AutoCaliWizardState>();

                // Locals are used because the step constructors take both arguments by ref.
                // Neither the this reference nor a field of another declared type can be passed
                // that way.
                IAutoCaliWizardData wizData = mCaliWizardData;
                var wizManager = this as IAutoCaliWizardManagerState;

                if (wizData.DisplaySettings != null &&
                    wizData.DisplaySettings.IsMaintenanceStep &&
                    wizData.MaintenanceFct != MaintenanceFunctions.QM_Controlstripes)
                {
                    mMaintenanceAutoCaliState = new MaintenanceAutoCaliState(ref wizData, ref wizManager);

                    // The optional leading steps get an empty back button and a Cancel forward
                    // button.
                    mMaintenanceAutoCaliState.BackwardNavSettings = new NavigationEventArgs(false,
                        false, string.Empty);

                    mMaintenanceAutoCaliState.ForwardNavSettings = new NavigationEventArgs(true, true,
                        LocalizedResources.Cancel, Resources.Cancel_Enabled, ContentAlignment.MiddleCenter,
                        ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);

                    mStateList.Add(mMaintenanceAutoCaliState);
                }

                // IsAutoCaliPreCheckStep also dereferences DisplaySettings, so the null check
                // comes first. The property depends on IsScheduledCalibration and IsCaliOutdated
                // as set at this point.
                if (wizData.DisplaySettings != null && IsAutoCaliPreCheckStep)
                {
                    mAutoCaliPreCheckState = new AutoCaliPreCheckState(ref wizData, ref wizManager);
                    mAutoCaliPreCheckState.BackwardNavSettings = new NavigationEventArgs(false,
                        false, string.Empty);

                    mAutoCaliPreCheckState.ForwardNavSettings = new NavigationEventArgs(true, true,
                        LocalizedResources.Cancel, Resources.Cancel_Enabled, ContentAlignment.MiddleCenter,
                        ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);

                    mStateList.Add(mAutoCaliPreCheckState);
                }

                if (wizData.DisplaySettings != null &&
                    wizData.DisplaySettings.IsPreCalibrationSteps)
                {
                    mPreAutoCaliState = new PreAutoCaliState(ref wizData, ref wizManager);

                    mPreAutoCaliState.BackwardNavSettings = new NavigationEventArgs(false,
                        false, string.Empty);

                    mPreAutoCaliState.ForwardNavSettings = new NavigationEventArgs(true, true,
                        LocalizedResources.Cancel, Resources.Cancel_Enabled, ContentAlignment.MiddleCenter,
                        ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);

                    mStateList.Add(mPreAutoCaliState);
                }

                // The print, measure and finalise steps are always created, so OnPrevSelect and
                // OnCaliProcessChanged can use these fields without null checks once Setup has
                // run.
                mPrintCaliChartState = new PrintCaliChartState(ref wizData, ref wizManager);

                // The print and measure steps start with a Pause back button. OnPrevSelect and the
                // Paused status swap its flag and label.
                mPrintCaliChartState.BackwardNavSettings = new NavigationEventArgs(true, true,
                    LocalizedResources.Pause, Resources.Pause_Enabled, ContentAlignment.MiddleCenter,
                    ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);

                mPrintCaliChartState.ForwardNavSettings = new NavigationEventArgs(true, true,
                    LocalizedResources.Cancel, Resources.Cancel_Enabled, ContentAlignment.MiddleCenter,
                    ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);

                mStateList.Add(mPrintCaliChartState);

                mMeasureCaliChartState = new MeasureCaliChartState(ref wizData, ref wizManager);

                mMeasureCaliChartState.BackwardNavSettings = new NavigationEventArgs(true, true,
                    LocalizedResources.Pause, Resources.Pause_Enabled, ContentAlignment.MiddleCenter,
                    ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);

                mMeasureCaliChartState.ForwardNavSettings = new NavigationEventArgs(true, true,
                    LocalizedResources.Cancel, Resources.Cancel_Enabled, ContentAlignment.MiddleCenter,
                    ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);

                mStateList.Add(mMeasureCaliChartState);

                mFinaliseCaliState = new FinaliseCaliState(ref wizData, ref wizManager);

                // The finalise step starts with an empty back button and a Cancel forward button.
                // OnCaliProcessChanged and UserSelectedRow relabel both buttons depending on the
                // status.
                mFinaliseCaliState.BackwardNavSettings = new NavigationEventArgs(false, false, string.Empty);

                mFinaliseCaliState.ForwardNavSettings = new NavigationEventArgs(true, true,
                    LocalizedResources.Cancel, Resources.Cancel_Enabled, ContentAlignment.MiddleCenter,
                    ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);

                mStateList.Add(mFinaliseCaliState);
            }
            catch (Exception ex)
            {
                Trace(ex, string.Format("{0}: {1}", GetType().ToString(), "SetupStepList"));
                throw;
            }
        }

        /// <summary>
        /// Synchronized locks on this instance, so calls from data-object threads and from the UI
        /// do not interleave their event sequences. Handlers run on the calling thread while the
        /// lock is held.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void SendUpdateEvents()
        {
            Trace(TraceLevels.Verbose, "Thread ENTERS SendUpdateEvents.");
            try
            {
                // With a step, StateChanged is raised first and then its forward and backward
                // settings, so the UI knows the step before it applies the buttons. Without a
                // step, only an empty StateChanged is sent.
                if (mCurrentState != null)
                {
                    if (StateChanged != null)
                    {
                        IWizardState currentState = mCurrentState;
                        StateChanged(this, new StateEventArgs(ref currentState));
                    }

                    if (ForwardsNavigationChanged != null)
                    {
                        ForwardsNavigationChanged(this, mCurrentState.ForwardNavSettings);
                    }

                    if (BackwardNavigationChanged != null)
                    {
                        BackwardNavigationChanged(this, mCurrentState.BackwardNavSettings);
                    }
                }
                else
                {
                    if (StateChanged != null)
                        StateChanged(this, new StateEventArgs());
                }
            }
            catch (Exception ex)
            {
                Trace(ex, string.Format("{0}: {1}", GetType().ToString(), "SendUpdateEvents"));
                throw;
            }

            Trace(TraceLevels.Verbose, "Thread LEAVES SendUpdateEvents.");
        }

        /// <summary>
        /// Runs under the instance lock. It reads the profile of the data object's current
        /// iteration and appends at most one row per completed iteration.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void UpdateCaliIterationData()
        {
            try
            {
                IProfile iterProfile = mCaliWizardData.GetIterationProfile(mCaliWizardData.CalibrationIteration);
                if (iterProfile != null)
                {
                    IMeasureState measureState = iterProfile.MeasureState;

                    // The full error row is built only when all four error keys are present.
                    // Otherwise the precheck branch below may apply.
                    if (measureState != null && measureState.ErrorValues != null &&
                        measureState.ErrorValues.ContainsKey("CaliWizardAverageDeltaErrorKey") &&
                        measureState.ErrorValues.ContainsKey("CaliWizardMaxDeltaErrorKey") &&
                        measureState.ErrorValues.ContainsKey("CaliWizardAverageLuminanceDeltaErrorKey") &&
                        measureState.ErrorValues.ContainsKey("CaliWizardMaxLuminanceDeltaErrorKey"))
                    {
                        // A repeated completion event for the same iteration number adds nothing,
                        // because the last row already carries that number.
                        if (mCaliIterationData.Count == 0 || mCaliIterationData[mCaliIterationData.Count - 1].Iteration != mCaliWizardData.CalibrationIteration)
                        {
                            var rowData = new CaliIterationRowData();
                            rowData.Iteration = mCaliWizardData.CalibrationIteration;

                            double error = measureState.ErrorValues["CaliWizardAverageDeltaErrorKey"];
                            // Values are rounded to 2 decimals for display. For example, 1.23456
                            // becomes 1.23. The validity flags come from the data object's
                            // threshold check for the same key.
                            error = Math.Round(error, 2);
                            rowData.AverageColorDeltaE = error;
                            rowData.AverageColorDeltaEValid = mCaliWizardData.IsValueWithinThreshold("CaliWizardAverageDeltaErrorKey");

                            error = measureState.ErrorValues["CaliWizardMaxDeltaErrorKey"];
                            error = Math.Round(error, 2);
                            rowData.MaxColorDeltaE = error;
                            rowData.MaxColorDeltaEValid = mCaliWizardData.IsValueWithinThreshold("CaliWizardMaxDeltaErrorKey");

                            error = measureState.ErrorValues["CaliWizardAverageLuminanceDeltaErrorKey"];
                            error = Math.Round(error, 2);
                            rowData.AverageBlackDeltaE = error;
                            rowData.AverageBlackDeltaEValid = mCaliWizardData.IsValueWithinThreshold("CaliWizardAverageLuminanceDeltaErrorKey");

                            error = measureState.ErrorValues["CaliWizardMaxLuminanceDeltaErrorKey"];
                            error = Math.Round(error, 2);
                            rowData.MaxBlackDeltaE = error;
                            rowData.MaxBlackDeltaEValid = mCaliWizardData.IsValueWithinThreshold("CaliWizardMaxLuminanceDeltaErrorKey");

                            // One out-of-threshold value of the four is enough to give the row a
                            // red status image.
                            if (!rowData.AverageColorDeltaEValid ||
                                !rowData.MaxColorDeltaEValid ||
                                !rowData.AverageBlackDeltaEValid ||
                                !rowData.MaxBlackDeltaEValid)
                            {
                                rowData.StatusImage = Resources.Red_Enabled;
                            }
                            else
                            {
                                rowData.StatusImage = Resources.Green_Enabled;
                            }

                            mCaliIterationData.Add(rowData);

                            if (CaliDataChanged != null)
                            {
                                CaliDataChanged(this, new EventArgs());
                            }
                        }
                    }
                    else
                    {
                        // AutoCaliPrecheck ILS4.0 and higher
                        if (IsAutoCaliPreCheckStep)
                        {
                            // A precheck row fills only the average colour value. Its validity and
                            // status image follow IsAutoCaliPreCheckBelowThreshold.
                            var rowData = new CaliIterationRowData();
                            rowData.Iteration = mCaliWizardData.CalibrationIteration;
                            
                            rowData.AverageColorDeltaE = Math.Round(mCaliWizardData.AutoCaliPreCheckAvrgDelta, 2);
                            if (mCaliWizardData.IsAutoCaliPreCheckBelowThreshold)
                            {
                                rowData.AverageColorDeltaEValid = true;
                                rowData.StatusImage = Resources.Green_Enabled;
                            }
                            else
                            {
                                rowData.AverageColorDeltaEValid = false;
                                rowData.StatusImage = Resources.Red_Enabled;
                            }

                            mCaliIterationData.Add(rowData);

                            if (CaliDataChanged != null)
                            {
                                CaliDataChanged(this, new EventArgs());
                            }

                            // The sleep runs inside the synchronized method, so for five seconds
                            // other synchronized members such as SendUpdateEvents and
                            // OnCaliProcessChanged wait. After the sleep, a failed precheck
                            // removes the first row of the table, which is the row just added when
                            // the table was empty before.
                            Thread.Sleep(5000);
                            if(!mCaliWizardData.IsAutoCaliPreCheckBelowThreshold)
                                mCaliIterationData.RemoveAt(0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is shown in a message box, then logged and traced, and
                // then rethrown to the event source.
                MessageBox.Show(ex.Message);
                Logging.LogException(ex);
                Trace(ex, string.Format("{0}: {1}", GetType().ToString(),
                    "UpdateCaliIterationData"));
                throw;
            }
        }

        /// <summary>
        /// Runs under the instance lock. It appends at most one pre-linearisation row per
        /// PreLinearisationIteration number.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void UpdatePreLinIterationData()
        {
            try
            {
                IProfile preLinProfile = mCaliWizardData.PreLinearisationProfile;
                if (preLinProfile != null)
                {
                    IMeasureState measureState = preLinProfile.MeasureState;

                    // A row is built only when the measure state holds as many error values as
                    // error IDs.
                    if (measureState != null && measureState.ErrorValues != null &&
                        measureState.ErrorValues.Count == measureState.ErrorIDs.Count)
                    {
                        // A repeated event for the same pre-linearisation iteration adds nothing.
                        if (mPreLinIterationData.Count == 0 || mPreLinIterationData[mPreLinIterationData.Count - 1].Iteration != mCaliWizardData.PreLinearisationIteration)
                        {
                            var rowData = new PreLinIterationRowData();
                            rowData.Iteration = mCaliWizardData.PreLinearisationIteration;

                            bool allColorsValid = true;
                            foreach (string id in measureState.ErrorIDs)
                            {
                                // Each value is rounded to 2 decimals and stored as text through
                                // ToString, so its format follows the current culture.
                                double error = measureState.ErrorValues[id];
                                error = Math.Round(error, 2);

                                switch (id)
                                {
                                    case "CaliWizardAverageRedErrorKey":
                                        rowData.AverageRedDeltaE = error.ToString();
                                        rowData.AverageRedDeltaEValid = mCaliWizardData.IsPreLinearisationValueWithinThreshold(id);
                                        break;
                                    case "CaliWizardAverageGreenErrorKey":
                                        rowData.AverageGreenDeltaE = error.ToString();
                                        rowData.AverageGreenDeltaEValid = mCaliWizardData.IsPreLinearisationValueWithinThreshold(id);
                                        break;
                                    case "CaliWizardAverageBlueErrorKey":
                                        rowData.AverageBlueDeltaE = error.ToString();
                                        rowData.AverageBlueDeltaEValid = mCaliWizardData.IsPreLinearisationValueWithinThreshold(id);
                                        break;
                                    case "CaliWizardAverageOrangeErrorKey":
                                        rowData.AverageOrangeDeltaE =  error.ToString();
                                        rowData.AverageOrangeDeltaEValid = mCaliWizardData.IsPreLinearisationValueWithinThreshold(id);
                                        break;
                                    case "CaliWizardAveragePreLinErrorKey":
                                        rowData.AveragePreLinDeltaE = error.ToString();
                                        rowData.AveragePreLinDeltaEValid = mCaliWizardData.IsPreLinearisationValueWithinThreshold(id);
                                        break;
                                    case "CaliWizardMaxRedErrorKey":
                                        rowData.MaxRedDeltaE = error.ToString();
                                        rowData.MaxRedDeltaEValid = mCaliWizardData.IsPreLinearisationValueWithinThreshold(id);
                                        break;
                                    case "CaliWizardMaxGreenErrorKey":
                                        rowData.MaxGreenDeltaE = error.ToString();
                                        rowData.MaxGreenDeltaEValid = mCaliWizardData.IsPreLinearisationValueWithinThreshold(id);
                                        break;
                                    case "CaliWizardMaxBlueErrorKey":
                                        rowData.MaxBlueDeltaE = error.ToString();
                                        rowData.MaxBlueDeltaEValid = mCaliWizardData.IsPreLinearisationValueWithinThreshold(id);
                                        break;
                                    case "CaliWizardMaxOrangeErrorKey":
                                        rowData.MaxOrangeDeltaE = error.ToString();
                                        rowData.MaxOrangeDeltaEValid = mCaliWizardData.IsPreLinearisationValueWithinThreshold(id);
                                        break;
                                    case "CaliWizardMaxPreLinErrorKey":
                                        rowData.MaxPreLinDeltaE = error.ToString();
                                        rowData.MaxPreLinDeltaEValid = mCaliWizardData.IsPreLinearisationValueWithinThreshold(id);
                                        break;
                                    // An unknown ID is traced and skipped. The continue also skips
                                    // the validity check below, so unknown IDs never turn the row
                                    // red.
                                    default:
                                        Trace(TraceLevels.Info, string.Format("Internal Error: Pre Lin Error ID not supported: {0}", id));
                                        continue;
                                }

                                // Every known ID that fails its threshold makes the whole row red.
                                if (!mCaliWizardData.IsPreLinearisationValueWithinThreshold(id))
                                {
                                    allColorsValid = false;
                                }
                            }

                            if (allColorsValid)
                            {
                                rowData.StatusImage = Resources.Green_Enabled;
                            }
                            else
                            {
                                rowData.StatusImage = Resources.Red_Enabled;
                            }

                            mPreLinIterationData.Add(rowData);

                            if (PreLinDataChanged != null)
                            {
                                PreLinDataChanged(this, new EventArgs());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace(ex, string.Format("{0}: {1}", GetType().ToString(), "UpdatePreLinIterationData"));
                throw;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Maps the data object's status to the step to show and relabels buttons, then publishes
        /// through SendUpdateEvents. A status with no case leaves the current step unchanged. When
        /// an optional step was not created, its field is null, so only an empty StateChanged is
        /// sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void OnCaliProcessChanged(object sender, EventArgs e)
        {
            Trace(TraceLevels.Verbose, "Thread ENTERS OnCaliProcessChanged: " + mCaliWizardData.CalibrationProcessStatus.ToString());

            switch (mCaliWizardData.CalibrationProcessStatus)
            {
                case CaliProcessStatus.Unknown: // Unknown is used in case of AutoCaliPrecheck process
                    mCurrentState = mPreAutoCaliState;
                    break;
                case CaliProcessStatus.IteratePrecheck:
                    mCurrentState = mAutoCaliPreCheckState;
                    break;
                case CaliProcessStatus.IterationPrinting:
                    // These five iteration states belong to the print step. Any other iteration
                    // state during IterationPrinting shows the measure step.
                    if (mCaliWizardData.CalibrationIterationStatus == AutoCalibrationStates.Waiting ||
                        mCaliWizardData.CalibrationIterationStatus == AutoCalibrationStates.Initial ||
                        mCaliWizardData.CalibrationIterationStatus == AutoCalibrationStates.SendingData ||
                        mCaliWizardData.CalibrationIterationStatus == AutoCalibrationStates.LivePrinting ||
                        mCaliWizardData.CalibrationIterationStatus == AutoCalibrationStates.Drying)
                    {
                        mCurrentState = mPrintCaliChartState;
                    }
                    else
                    {
                        mCurrentState = mMeasureCaliChartState;
                    }
                    break;
                case CaliProcessStatus.Paused:
                    // The measure step's back button becomes Resume, which OnPrevSelect answers by
                    // resuming the run.
                    mMeasureCaliChartState.BackwardNavSettings = new NavigationEventArgs(true, true, LocalizedResources.Resume,
                        Resources.Resume_Enabled, ContentAlignment.MiddleCenter,
                        ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);

                    mCurrentState = mMeasureCaliChartState;
                    break;

                case CaliProcessStatus.InError:
                    // With auto-close on error, no step is shown and only an empty StateChanged
                    // goes out. Otherwise the finalise step shows the error.
                    if (mCaliWizardData.AutoCloseOnError)
                    {
                        mCurrentState = null;
                    }
                    else
                    {
                        mCurrentState = mFinaliseCaliState;
                    }
                    break;

                case CaliProcessStatus.IterationSearching:
                case CaliProcessStatus.IterationReevaluating:
                    // The finalise step's back button becomes Redo, which OnPrevSelect answers
                    // with RetryCurrentState.
                    mFinaliseCaliState.BackwardNavSettings = new NavigationEventArgs(true, true,
                        LocalizedResources.Redo, Resources.Accept_Enabled, ContentAlignment.MiddleCenter,
                        ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);

                    mCurrentState = mFinaliseCaliState;
                    break;

                case CaliProcessStatus.Finished:
                    if (mCaliWizardData.AutoCloseOnSuccess)
                    {
                        mCurrentState = null;
                    }
                    else
                    {
                        mCurrentState = mFinaliseCaliState;
                    }

                    // The forward label becomes Close even when auto-close on success hides the
                    // step. OnNextSelect then calls Finish for this status.
                    mFinaliseCaliState.ForwardNavSettings = new NavigationEventArgs(true, true,
                        LocalizedResources.Close, Resources.Accept_Enabled,
                        ContentAlignment.MiddleCenter, ContentAlignment.MiddleRight,
                        QuarorioTextImageRelation.ImageAboveText);
                    break;

                case CaliProcessStatus.Successful:
                case CaliProcessStatus.IterationMeasuring:
                    // The accept label uses the user's row when one is chosen, otherwise the
                    // current iteration. For example, with iteration 3 running and row 2 picked,
                    // the label is formatted with 2.
                    int iter = mCaliWizardData.CalibrationIteration;

                    if (UserSelectedRow > 0)
                    {
                        iter = UserSelectedRow;
                    }

                    // The back button reads Close here. In OnPrevSelect these statuses take the
                    // default cancel path with confirmation.
                    mFinaliseCaliState.BackwardNavSettings = new NavigationEventArgs(true, true,
                        LocalizedResources.Close, Resources.Cancel_Enabled, ContentAlignment.MiddleCenter,
                        ContentAlignment.MiddleRight, QuarorioTextImageRelation.ImageAboveText);

                    mFinaliseCaliState.ForwardNavSettings = new NavigationEventArgs(true, true,
                        string.Format(LocalizedResources.AcceptIteration, iter), Resources.Accept_Enabled,
                        ContentAlignment.MiddleCenter, ContentAlignment.MiddleRight,
                        QuarorioTextImageRelation.ImageAboveText);

                    mCurrentState = mFinaliseCaliState;

                    break;
            }

            SendUpdateEvents();

            Trace(TraceLevels.Verbose, "Thread LEAVES OnCaliProcessChanged.");
        }

        private void mCaliWizardData_CalibrationCanceled(object sender, EventArgs e)
        {
            // Raises CancellationFinished through EventsHelper.FireAsync with this manager as
            // sender and empty args.
            EventsHelper.FireAsync(CancellationFinished, this, EventArgs.Empty);
        }

        private void OnCaliIterationComplete(object sender, EventArgs e)
        {
            try
            {
                // Once the run is Finished, late completion events no longer change the table.
                if (mCaliWizardData.CalibrationProcessStatus !=
                    CaliProcessStatus.Finished)
                {
                    Trace(TraceLevels.Verbose, "### UpdateCaliIterationData called by Thread ");
                    UpdateCaliIterationData();
                }
            }
            catch (Exception ex)
            {
                Trace(ex, string.Format("{0}: {1}", GetType().ToString(), "OnCaliIterationComplete"));
                throw;
            }
        }

        /// <summary>
        /// Fills the pre-linearisation table. Unlike the calibration handler, it does no status
        /// check.
        /// </summary>
        private void OnPreCaliIterationComplete(object sender, EventArgs e)
        {
            Trace(TraceLevels.Verbose, "### UpdatePreLinIterationData called by Thread ");
            UpdatePreLinIterationData();
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The data object given to the constructor. It supplies status, profiles, thresholds and
        /// events, and it receives every command.
        /// </summary>
        private IAutoCaliWizardData mCaliWizardData;
        /// <summary>
        /// The steps in display order. It is null until Setup.
        /// </summary>
        private List<AutoCaliWizardState> mStateList;
        /// <summary>
        /// The step currently shown. Null means none, which SendUpdateEvents reports as an empty
        /// StateChanged.
        /// </summary>
        private AutoCaliWizardState mCurrentState;

        /// <summary>
        /// The maintenance, precheck and pre-calibration fields stay null when SetupStepList leaves
        /// out those steps. The print, measure and finalise fields are always set by it.
        /// </summary>
        private MaintenanceAutoCaliState mMaintenanceAutoCaliState;
        private AutoCaliPreCheckState mAutoCaliPreCheckState;
        private PreAutoCaliState mPreAutoCaliState;
        private PrintCaliChartState mPrintCaliChartState;
        private MeasureCaliChartState mMeasureCaliChartState;
        private FinaliseCaliState mFinaliseCaliState;

        /// <summary>
        /// Rows are only appended by the Update methods. The precheck path may also remove the
        /// first row.
        /// </summary>
        private List<CaliIterationRowData> mCaliIterationData;
        private List<PreLinIterationRowData> mPreLinIterationData;
        /// <summary>
        /// A value of -1 after Setup means no choice. Values of 0 or below are treated as no
        /// choice, and positive values are row numbers up to the table's count.
        /// </summary>
        private int mUserSelection;

        /// <summary>
        /// Set only in OnPrevSelect's cancel path. It is true when the run was in
        /// IterationMeasuring after the cancel.
        /// </summary>
        private bool _isUserDiscardNotCalibratedWizard;

        /// <summary>
        /// Backs IsScheduledCalibration. It is read when the step list is built and when precheck
        /// rows are added.
        /// </summary>
        private bool _isScheduledCalibration;

        private bool _isCaliOutdated;
        #endregion
    }
}
