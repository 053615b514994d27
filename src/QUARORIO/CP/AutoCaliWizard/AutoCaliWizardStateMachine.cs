/*
 * Runs one automatic printer calibration as a message-driven state machine: optional maintenance,
 * pre-check and pre-linearisation, then repeated rounds of printing a chart, drying, measuring,
 * evaluating the dE error and calculating new settings. The rounds stop when the tolerances are
 * met, the iteration limit is reached, the user cancels or a step fails. Each state's entry
 * handler starts its work and posts the next message. Printer, job, progress and measurement
 * updates from the system's update collector are moved onto two synchronizer threads and turned
 * into further messages. Progress, status and errors are written into a shared data object that
 * the GUI reads, and the user's pause, resume, retry, cancel and finish requests come back through
 * that object's events. A caller constructs the machine, may set the job creation constraints and
 * then calls StartCalibration; OnFinished reports the outcome.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.IO;
using System.Collections.Generic;

using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CP.Printer;
using QUARORIO.CP.AutoCaliWizard.Interfaces;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Shared.Colors;
using QUARORIO.Db;

using QUARORIO.Measurement;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Printers;
using QUARORIO.Tools;


namespace QUARORIO.CP.AutoCaliWizard
{
   


    /// <summary>
    /// The state entry handlers and the update handlers share every field below. Job, measurement
    /// and progress updates run on the _jobSync thread, printer status updates run on _printerSync,
    /// and the step completion events run on whatever thread the step raises them on.
    /// </summary>
    [LogAttribute("AutoCaliWizard")]
    internal class AutoCaliWizardStateMachine : TraceBase<AutoCaliWizardStateMachine>
    {

        /// <summary>
        /// Matches the signature of StartIteration, so StartCalibration can hand that method to
        /// _jobSync.BeginInvoke.
        /// </summary>
        public delegate void StartIterationDelegate();

        /// <summary>
        /// Pause in milliseconds between the ten progress steps in dummy mode. With the 2000 ms
        /// pause at the start, each dummy state takes 2000 + 10 × 200 = 4000 ms before it posts its
        /// completion message.
        /// </summary>
        private const int DUMMY_STEP_TIME = 200;

        /// <summary>
        /// Set when the job reports the Printing status and cleared on DONE, both in
        /// UpdateJobStatus. While it is false, progress updates are applied only in the Drying,
        /// PreparingForMeasurement and Measuring states.
        /// </summary>
        private bool _processing = false;
        // State / Action / Conditions
        // =================================
        private QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int> _stateMachine;

        // dependencies
        private IAutoCaliProcess _autoCaliProcess;

        // = our data visible to GUI =
        private AutoCaliWizardData _stateData;

        // used to check if anything progressed during print (to distinguish live preview)
        private int _lastPrintProgress = 0;

        // Current print job
        private Guid _currentFrameID;
        /// <summary>
        /// PrintChart fills _currentFrameID and _currentJob through the out parameters of
        /// NewAutoCaliWizardJob and replaces them for every printed page. Measurement results are
        /// matched on the frame ID, and job and progress updates on the job's ID. _currentJob stays
        /// null until the first job is created.
        /// </summary>
        private IJob _currentJob = null;
        /// <summary>
        /// System services used throughout: update collector and job progress subscriptions, the
        /// system DB, the job manager, the temp path and event tracking.
        /// </summary>
        private ICPSystem _cpSystem;

        /// <summary>
        /// Held by PrintChart and CancelCurrentPrintJob, so a cancel coming from the GUI or the
        /// printer thread cannot run between creating a job and subscribing to its updates.
        /// </summary>
        private object _jobLock = new object();
        /// <summary>
        /// Error text passed to SignalJobError when UpdateJobStatus cannot read the job's print
        /// status from the DB.
        /// </summary>
        private const string FALIED_TO_GET_JOB_DATA_FROM_DB_STR = "Internal error: Failed to retrieve job data from DB!";

        // pause
        private bool _pauseRequested = false;
        /// <summary>
        /// Set by CancelCurrentState before it signals _resume, so OnEnterPause can tell a cancel
        /// from a resume after its wait returns.
        /// </summary>
        private bool _cancelRequested = false;
        /// <summary>
        /// Created unsignalled and set by the user resume event and by CancelCurrentState. As an
        /// AutoResetEvent, one Set releases one WaitOne. A Set that comes with no waiter stays
        /// pending, so the next pause returns at once.
        /// </summary>
        private System.Threading.AutoResetEvent _resume = new System.Threading.AutoResetEvent(false);

        // measurement settings
        private bool _caliBasedBackground = true;
        /// <summary>
        /// PrintChart copies these into the job creator for every chart page. After construction,
        /// InitCaliJobCreationConstraints is the only method that changes them.
        /// </summary>
        private bool _customBackground = false;
        private double _customBasedBackgroundIntensity = 100.0;

        //Threshold used for checking if deltaE is worse than the previous iteration
        private double threshold = 0.1;

        // synchronisation
        private QUARORIO.Synchronizer.Synchronizer _jobSync;
        /// <summary>
        /// _jobSync runs the start of the run and all job, measurement and progress updates in
        /// sequence. _printerSync handles printer status updates, so the stop-print polling there
        /// sleeps on a separate thread from job updates. Both are handed to the maintenance,
        /// pre-check and pre-linearisation steps, and Close disposes them.
        /// </summary>
        private QUARORIO.Synchronizer.Synchronizer _printerSync;
        // events
        public event EventHandler<CaliWizardFinishedEventArgs> OnFinished;
        /// <summary>
        /// Shown to the user when the profile cannot compute its error values at the start of
        /// evaluation.
        /// </summary>
        private const string FAILED_TO_CALC_DE_VALUES_STR = "Internal error: Failed to calculate dE values.";
        /// <summary>
        /// Name of the temp file that holds one page's measurement XML, filled with the iteration
        /// and the zero-based page index; iteration 2, page 0 gives
        /// AutoCaliWizardsMeasuredData_2-0.dat. It is written under verbose tracing and read back
        /// in dummy mode.
        /// </summary>
        private string DATA_FILE_FORMAT = "AutoCaliWizardsMeasuredData_{0}-{1}.dat";

        // = constructor with dependencies
        public AutoCaliWizardStateMachine(ICPSystem cpsystem, IAutoCaliProcess autoCaliProcess)
        {
            // store dependencies
            _cpSystem = cpsystem;
            // The process must be stored before CollectSessionDescription and the data object are
            // built. The data object must exist before InitStateMachine, which subscribes to its
            // user events.
            _autoCaliProcess = autoCaliProcess;

            // info we want to track in statistics
            Dictionary<string, string> sessionDescription = CollectSessionDescription(cpsystem, autoCaliProcess);

            // initialize data struct
            _stateData = new AutoCaliWizardData(_autoCaliProcess, sessionDescription);

            // create command handler (sync), auto-start
            _jobSync = new QUARORIO.Synchronizer.Synchronizer();

            //create printer synchronizer
            _printerSync = new QUARORIO.Synchronizer.Synchronizer();

            // create state-machine
            InitStateMachine();
        }
        // using result of global calibration wizard as job crossing constraint
        public void InitCaliJobCreationConstraints(IMeasureCondition jobCreationConditionForMeasurement)
        {
            // neither of both - start with defaults
            _caliBasedBackground = true;
            _customBackground = false;
            _customBasedBackgroundIntensity = 100.0;


            // With the calibration set's undercoat mode the custom intensity is forced to 0 rather
            // than left at its default of 100.
            if (jobCreationConditionForMeasurement.UseUnderCoatModeFromCaliSet)
            {
                _caliBasedBackground = true;
                _customBackground = false;
                _customBasedBackgroundIntensity = 0;
            }
            else
            {
                // Without the calibration set's undercoat mode, a custom background needs both the
                // user's choice and a non-zero intensity from the set. For example,
                // UserDefinedUnderCoat true with UnderCoatIntensityFromCaliSet 0 gives no custom
                // background and intensity 0, while a set intensity of 50 keeps the user's own
                // intensity.
                _caliBasedBackground = false;
                _customBackground = jobCreationConditionForMeasurement.UserDefinedUnderCoat;

                // no base intensity from calibration set - don't use a custom intnesity from calibration set
                if (jobCreationConditionForMeasurement.UnderCoatIntensityFromCaliSet == 0)
                {
                    _customBackground = false;
                }

                // only if custom background true, use it
                if (_customBackground)
                {
                    _customBasedBackgroundIntensity = jobCreationConditionForMeasurement.UserDefinedUnderCoatIntensity;
                }
                else
                {
                    _customBasedBackgroundIntensity = 0;
                }
            }

            // Override for Generation Dialog - Should use No Undercoat!
            _caliBasedBackground = true;
            // Whatever the branches above computed, the method ends with the background taken from
            // the calibration set, no custom background and intensity 0. PrintChart passes these
            // values to the job creator.
            _customBackground = false;
            _customBasedBackgroundIntensity = 0;
        }


        /// <summary>
        /// The data object is the GUI's view of the run. It carries progress, status, errors and
        /// the chart, and its user events feed back into pause, resume, retry, cancel and finish
        /// handling here.
        /// </summary>
        public IAutoCaliWizardData AutoCaliWizardData
        {
            get
            {
                return _stateData;
            }
        }

        // ==========================================================
        // code to start Calibration
        // ==========================================================
        public void StartCalibration()
        {
            StartIterationDelegate startIter = new StartIterationDelegate(StartIteration);
            // The iteration starts on the job synchronizer thread, so the caller returns without
            // waiting for the run.
            _jobSync.BeginInvoke(startIter, null);
        }


        /// <summary>
        /// Entry point of the run on the job synchronizer thread. Only the Initial state has a rule
        /// for Initialized, so a second StartCalibration posts a message that no later state lists.
        /// </summary>
        private void StartIteration()
        {
            LogLine("Begin StartIteration");
            _stateMachine.PutMessage(AutoCalibrationMessages.Initialized);
            LogLine("End StartIteration");
        }
        

        /// <summary>
        /// Builds the transition table. The main path is Maintenance, PreCheck and
        /// PreLinearization, then SendingData, Drying, PreparingForMeasurement, Measuring and
        /// Evaluating. From Evaluating, NewIteration goes through Calculating back to SendingData;
        /// a worsening result goes through SmartMaintenance to Calculating; a pause goes through
        /// Paused to Calculating. Measuring returns to SendingData with NewPage for multi-page
        /// charts, and Error is left by RetryPrinting or RetryPrelin.
        /// </summary>
        private void InitStateMachine()
        {
            // Every state except Finished routes ProcessCanceledByUser and ActionFailed to
            // Finished, so a cancel or failure in any step ends in OnEnterFinished. SendingData
            // also accepts Dried and Drying also accepts PreparedForMeasurement, which lets print
            // status updates jump over a state. Initial has rules but no entry or exit handlers.
            QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State[] states =
                new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State[]
                {
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.Initial,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.Initialized, AutoCalibrationStates.Maintenance),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.Maintenance,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterMaintenance),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitMaintenance),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.MaintenanceFinished, AutoCalibrationStates.PreCheck),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.PreCheck,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterPreCheck),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitPreCheck),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.PreCheckFinished, AutoCalibrationStates.PreLinearization),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.PreCheckResultsBelowThresholds, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.PreLinearization,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterPreLin),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitPreLin),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.PreLinearizationFinished, AutoCalibrationStates.SendingData),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.PrintingPrelinFailed, AutoCalibrationStates.Error),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.SendingData,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterPrinting),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitPrinting),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.Printed, AutoCalibrationStates.Drying),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.Dried, AutoCalibrationStates.PreparingForMeasurement),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished),
																															  new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.PrintingFailed, AutoCalibrationStates.Error)}),                                                                                                                              
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.Error,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterError),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitError),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.RetryPrinting, AutoCalibrationStates.SendingData),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.RetryPrelin, AutoCalibrationStates.PreLinearization),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.Paused,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterPause),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitPause),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {
                            new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.NewIteration, AutoCalibrationStates.Calculating),
                            new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                            new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.Drying,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterDrying),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitDrying),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.Dried, AutoCalibrationStates.PreparingForMeasurement),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.PreparedForMeasurement, AutoCalibrationStates.Measuring),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.PreparingForMeasurement,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterPrepareForMeasurement),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitPrepareForMeasurement),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.PreparedForMeasurement, AutoCalibrationStates.Measuring),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.Measuring,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterMeasuring),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitMeasuring),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.Measured, AutoCalibrationStates.Evaluating),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.NewPage, AutoCalibrationStates.SendingData),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.Evaluating,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterEvaluation),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitEvaluation),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.Pause, AutoCalibrationStates.Paused),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.NewIteration, AutoCalibrationStates.Calculating),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.NewIterationWithSmartMaintenance, AutoCalibrationStates.SmartMaintenance),                                                                                                                              
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.MaxIterationCountExceeded, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ResultsBelowThresholds, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.Calculating,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterCalculation),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitCalculation),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.Calculated, AutoCalibrationStates.SendingData),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.SmartMaintenance,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterSmartMaintenance),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitSmartMaintenance),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.MaintenanceFinished, AutoCalibrationStates.Calculating),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ProcessCanceledByUser, AutoCalibrationStates.Finished),
                                                                                                                              new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)}),
                    new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.State(AutoCalibrationStates.Finished,
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnEnterFinished),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.StateHandler(OnExitFinished),
                        new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule[] {new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Rule(AutoCalibrationMessages.ActionFailed, AutoCalibrationStates.Finished)})
                };

            // The machine starts in Initial and advances only on messages; Initialized from
            // StartIteration leads into Maintenance.
            _stateMachine = new QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>(AutoCalibrationStates.Initial, states);

            // The GUI controls the run through these five subscriptions. The handlers set the
            // pause flag, signal _resume, or call the retry, cancel and close helpers.
            _stateData.OnUserPauseEvent += new EventHandler<EventArgs>(_stateData_OnUserPauseEvent);
            _stateData.OnUserResumeEvent += new EventHandler<EventArgs>(_stateData_OnUserResumeEvent);
            _stateData.OnUserCancelEvent += new EventHandler<EventArgs>(_stateData_OnUserCancelEvent);
            _stateData.OnUserFinishEvent += new EventHandler<EventArgs>(_stateData_OnUserFinishEvent);
            _stateData.OnUserRetryEvent += new EventHandler<EventArgs>(_stateData_OnUserRetryEvent);
        }

        // functions executed when entering or leaving states
        #region State entering / leaving handlers

        #region State Maintenance

        private void OnEnterMaintenance(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            // Entered on Initialized. Either moves straight on to PreCheck or starts the
            // maintenance step, whose result arrives later through
            // MaintenanceStep_MaintenanceFinished.
            LogLine(String.Format("OnEnterMaintencance on message: {0}", message.Id));

            // Smart maintenance is not run at the start; it is only entered later from evaluation,
            // so here it is skipped like a missing step.
            if (_autoCaliProcess.MaintenanceStep == null || _autoCaliProcess.MaintenanceStep.MaintenanceFct == MaintenanceFunctions.SmartMaintenance)
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.MaintenanceFinished);                

                LogLine("leaving OnEnterMaintencance without Maintenance");
                
                return;
            }
            else
            {
               
                // The process and iteration status set here are what the GUI shows while
                // maintenance runs.
                _stateData.CalibrationProcessStatus = CaliProcessStatus.PreReq;
                _stateData.CalibrationIterationStatus = AutoCalibrationStates.Maintenance;

                // dummy behavior
                if (QUARORIO.CP.Properties.Settings.Default.ACW_UseDummy == true)
                {
                    // Dummy mode waits five seconds and reports success without calling the
                    // maintenance step.
                    System.Threading.Thread.Sleep(5000);
                    _stateMachine.PutMessage(AutoCalibrationMessages.MaintenanceFinished);
                }
                else
                {
                    // listen for completion
                    _autoCaliProcess.MaintenanceStep.MaintenanceFinished += new EventHandler<MaintenanceFinishedEventArgs>(MaintenanceStep_MaintenanceFinished);

                    // call actual maintenance process
                    IQuarorioResult runResult = _autoCaliProcess.MaintenanceStep.StartMaintenance(_stateData, _jobSync, _printerSync);
                    // The completion handler is attached before StartMaintenance, so a finish
                    // event raised during that call is still seen. If the start itself fails, the
                    // run ends through ActionFailed; otherwise the outcome arrives later in
                    // MaintenanceStep_MaintenanceFinished.
                    if (!runResult.Succeeded)
                    {
                        LogLine("Maintenance failed or canceled: " + runResult.UserMessage);
                        // the process failed (for external reasons)
                        _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, QUARORIO.Localized.Resources.Properties.Resources.MaintenanceFailed);
                        _stateData.CalibrationIterationStatus = AutoCalibrationStates.Error;
                        _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
                    }
                }
            }

            LogLine("leaving OnEnterMaintencance");
        }

        /// <summary>
        /// The maintenance completion handler does not remove itself, so it is removed here on
        /// leaving the state. If it stayed, the later smart maintenance, which attaches it again,
        /// would have it twice and post MaintenanceFinished twice.
        /// </summary>
        private void OnExitMaintenance(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            if (_autoCaliProcess.MaintenanceStep != null)
            {
                _autoCaliProcess.MaintenanceStep.MaintenanceFinished -= new EventHandler<MaintenanceFinishedEventArgs>(MaintenanceStep_MaintenanceFinished);
            }
        }
        #endregion

        #region State PreCheck

        /// <summary>
        /// Entered on MaintenanceFinished. With no pre-check step the run goes straight to
        /// pre-linearisation. Otherwise the step runs, and PreCheckStep_PreCheckFinished later
        /// chooses between finishing early and continuing.
        /// </summary>
        private void OnEnterPreCheck(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterPreCheck on message: {0}", message.Id));

            if (_autoCaliProcess.PreCheckStep == null)
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.PreCheckFinished);

                LogLine("leaving OnEnterPreCheck without Precheck");

                return;
            }
            else
            {
                _stateData.CalibrationProcessStatus = CaliProcessStatus.CheckPrinter;
                _stateData.CalibrationIterationStatus = AutoCalibrationStates.PreCheck;

                // listen for completion
                _autoCaliProcess.PreCheckStep.PreCheckFinished += new EventHandler<PreCheckFinishedEventArgs>(PreCheckStep_PreCheckFinished);

                // call actual pre-check process
                IQuarorioResult runResult = _autoCaliProcess.PreCheckStep.StartPreCheck(_stateData, _jobSync, _printerSync);
                // As with maintenance, the handler is attached before the start call, and a start
                // that fails ends the run through ActionFailed.
                if (!runResult.Succeeded)
                {
                    LogLine("PreCheck failed or canceled: " + runResult.UserMessage);
                    // the process failed (for external reasons)
                    _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardPreCheckFailed);
                    _stateData.CalibrationIterationStatus = AutoCalibrationStates.Error;
                    _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
                }
            }

            LogLine("leaving OnEnterMaintencance");
        }

        /// <summary>
        /// Removes the completion handler when the run leaves PreCheck through a cancel or failure
        /// before the completion event has come; after completion the handler has already removed
        /// itself.
        /// </summary>
        private void OnExitPreCheck(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            if (_autoCaliProcess.PreCheckStep != null)
            {
                _autoCaliProcess.PreCheckStep.PreCheckFinished -= new EventHandler<PreCheckFinishedEventArgs>(PreCheckStep_PreCheckFinished);
            }
        }
        #endregion

        #region State PreLinearization
        /// <summary>
        /// Entered on PreCheckFinished, or from Error on RetryPrelin. With no step the chart is
        /// printed at once; otherwise the step runs and
        /// PreLinearizationStep_PreLinearizationFinished posts the next message.
        /// </summary>
        private void OnEnterPreLin(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterPreLin on message: {0}", message.Id));

            if (_autoCaliProcess.PreLinearizationStep == null)
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.PreLinearizationFinished);

                LogLine("leaving OnEnterPreLin without Prelin");

                return;
            }
            else
            {
                // pass data used to _state
                _stateData.PreLinearisationProfile = _autoCaliProcess.PreLinearizationStep.PreLinearizationProfile;

                _stateData.CalibrationProcessStatus = CaliProcessStatus.PreLin;
                _stateData.CalibrationIterationStatus = AutoCalibrationStates.PreLinearization;

                // listen for completion
                _autoCaliProcess.PreLinearizationStep.PreLinearizationFinished += new EventHandler<PreLinearizationFinishedEventArgs>(PreLinearizationStep_PreLinearizationFinished);

                // call actual pre-linearization process
                IQuarorioResult runResult = _autoCaliProcess.PreLinearizationStep.StartLinearization(_stateData, _jobSync, _printerSync);
                // A start that fails goes to Error through PrintingPrelinFailed whatever
                // AutoCloseOnSuccess is, with the result's user message as the shown error.
                // OnEnterError then sets FailedPrelinPrinting, which RetryCurrentState turns into
                // RetryPrelin.
                if (!runResult.Succeeded)
                {
                    LogLine("Pre-Linearization failed or canceled: " + runResult.UserMessage);
                    // the process failed (for external reasons)
                    _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, runResult.UserMessage);

                    _stateMachine.PutMessage(AutoCalibrationMessages.PrintingPrelinFailed);
                }
            }

            LogLine("leaving OnEnterPreLin");
        }

        /// <summary>
        /// Left empty; the completion handler removes its own subscription when it runs.
        /// </summary>
        private void OnExitPreLin(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {

        }

        #endregion

        #region State Printing

        /// <summary>
        /// Entered once for each chart page: from PreLinearization, from Calculating for a new
        /// iteration, from Measuring on NewPage, and from Error on RetryPrinting. It creates the
        /// print job, and the job's status updates then move the machine on.
        /// </summary>
        private void OnEnterPrinting(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterPrinting on message: {0}", message.Id));

            // The chart moves to the next page on every entry, so a retry must reset the chart
            // first or it skips a page.
            _stateData.Chart.NextPage();
            // Progress starts at zero with a marquee bar. SetProgress switches to the regular bar
            // when the job reports progress above zero.
            _stateData.CurrentProgress = 0;
            _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

            _stateData.CalibrationProcessStatus = CaliProcessStatus.Print;
            _stateData.CalibrationIterationStatus = AutoCalibrationStates.SendingData;

            // In dummy mode the progress climbs from 10 to 100 over 4000 ms and then Printed is
            // posted, which moves the machine to Drying.
            if (QUARORIO.CP.Properties.Settings.Default.ACW_UseDummy == true)
            {
                System.Threading.Thread.Sleep(2000);

                _stateData.CurrentProgressHint = ProgressHint.RegularStyle;

                _stateData.CurrentProgress = 10;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 20;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 30;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 40;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 50;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 60;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 70;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 80;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 90;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 100;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateMachine.PutMessage(AutoCalibrationMessages.Printed);
            }
            else
            {
                // On success nothing is posted here. Printed, Dried and PreparedForMeasurement
                // come from UpdateJobStatus as the job's print status changes, and the measurement
                // comes later through the update collector.
                IQuarorioResult printResult = PrintChart();
                if (!printResult.Succeeded)
                {
                    LogLine(printResult.UserMessage);
                    _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, printResult.UserMessage);
                    // GeneralError is set first. When the failure goes to Error, OnEnterError
                    // overwrites it with FailedMarkerPrinting, and that status makes a retry
                    // reprint the chart.
                    _stateData.CalibrationProcessStatus = CaliProcessStatus.GeneralError;

                    // When auto-close is set a print failure ends the run; otherwise it goes to
                    // Error so the user can retry.
                    if (_stateData.AutoCloseOnSuccess)      //Check if the execution was from Print Calibration wizard
                    {
                        _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
                    }
                    else
                    {
                       _stateMachine.PutMessage(AutoCalibrationMessages.PrintingFailed);
                    }
                }
            }          

            LogLine("leaving OnEnterPrinting");
        }

        private void OnExitPrinting(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {

        }
        #endregion

        #region State Drying

        /// <summary>
        /// Entered on Printed. Outside dummy mode only the status and progress are set;
        /// UpdateJobStatus posts Dried when the job reports Drying or WaitingForMeasurement.
        /// </summary>
        private void OnEnterDrying(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterDrying on message: {0}", message.Id));

            _stateData.CurrentProgress = 0;
            _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

            _stateData.CalibrationProcessStatus = CaliProcessStatus.Print;
            _stateData.CalibrationIterationStatus = AutoCalibrationStates.Drying;

            // Dummy mode runs the same 4000 ms progress sequence as printing and then posts Dried.
            if (QUARORIO.CP.Properties.Settings.Default.ACW_UseDummy == true)
            {
                System.Threading.Thread.Sleep(2000);

                _stateData.CurrentProgressHint = ProgressHint.RegularStyle;

                _stateData.CurrentProgress = 10;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 20;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 30;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 40;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 50;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 60;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 70;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 80;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 90;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 100;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateMachine.PutMessage(AutoCalibrationMessages.Dried);
            }

            LogLine("leaving OnEnterDrying");
        }

        private void OnExitDrying(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {

        }
        #endregion

        #region Prepare for Measurement
        /// <summary>
        /// Entered on Dried. Outside dummy mode nothing more happens here; UpdateJobStatus posts
        /// PreparedForMeasurement on the WaitingForMeasurement print status.
        /// </summary>
        private void OnEnterPrepareForMeasurement(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterPrepareForMeasurement on message: {0}", message.Id));

            _stateData.CurrentProgress = 0;
            _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

            _stateData.CalibrationProcessStatus = CaliProcessStatus.Print;
            _stateData.CalibrationIterationStatus = AutoCalibrationStates.PreparingForMeasurement;

            // Dummy mode runs the 4000 ms progress sequence and posts PreparedForMeasurement,
            // which moves the machine to Measuring.
            if (QUARORIO.CP.Properties.Settings.Default.ACW_UseDummy == true)
            {
                System.Threading.Thread.Sleep(2000);

                _stateData.CurrentProgressHint = ProgressHint.RegularStyle;

                _stateData.CurrentProgress = 10;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 20;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 30;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 40;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 50;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 60;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 70;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 80;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 90;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 100;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateMachine.PutMessage(AutoCalibrationMessages.PreparedForMeasurement);
            }

            LogLine("leaving OnEnterPrepareForMeasurement");
        }

        private void OnExitPrepareForMeasurement(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {

        }
        #endregion

        #region State Measuring

        /// <summary>
        /// Entered on PreparedForMeasurement. The real measurement arrives through
        /// UpdatesCollector_UpdatesMeasureResultEvent, subscribed in PrintChart. That handler
        /// passes the XML to UpdateMeasurement, which posts NewPage or Measured.
        /// </summary>
        private void OnEnterMeasuring(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterMeasuring on message: {0}", message.Id));

            _stateData.CurrentProgress = 0;
            _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

            _stateData.CalibrationIterationStatus = AutoCalibrationStates.Measuring;

            if (QUARORIO.CP.Properties.Settings.Default.ACW_UseDummy == true)
            {
                System.Threading.Thread.Sleep(2000);

                _stateData.CurrentProgressHint = ProgressHint.RegularStyle;

                _stateData.CurrentProgress = 10;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 20;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 30;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 40;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 50;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 60;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 70;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 80;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 90;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                _stateData.CurrentProgress = 100;

                System.Threading.Thread.Sleep(DUMMY_STEP_TIME);

                // Dummy mode reads measurement data saved by an earlier verbose run for this
                // iteration and page; a missing file throws here.
                string path = Path.Combine(_cpSystem.PathTranslator.TempPath, string.Format(DATA_FILE_FORMAT, _stateData.CalibrationIteration, _stateData.Chart.CurrentPageNum));
                string measurement = File.ReadAllText(path);         

                // Dummy data takes the same path as real results, including the NewPage check for
                // multi-page charts.
                UpdateMeasurement(measurement);
            }



            LogLine("leaving OnEnterMeasuring");
        }    

        /// <summary>
        /// Leaving Measuring removes the measurement subscription, so results that arrive after
        /// this no longer reach UpdateMeasurement. PrintChart adds the subscription again for the
        /// next page.
        /// </summary>
        private void OnExitMeasuring(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine("OnExitMeasuring");
            _cpSystem.UpdatesCollector.UpdatesMeasureResultEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesMeasureResultEvent);
        }
        #endregion

        #region State Evaluation

        /// <summary>
        /// Entered on Measured. Computes the error values, tells the GUI the iteration is complete,
        /// then picks the next step. The run finishes when every error is within its threshold.
        /// While iterations remain it continues, pauses or runs smart maintenance; at the iteration
        /// limit it finishes.
        /// </summary>
        private void OnEnterEvaluation(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterEvaluation on message: {0}", message.Id));
            
            _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

            _stateData.CalibrationProcessStatus = CaliProcessStatus.Print;
            _stateData.CalibrationIterationStatus = AutoCalibrationStates.Evaluating;

            // calc it all - this is a must have prior to
            // any usage of de values
            bool res = ((IProfileCalculations)_stateData.CalibrationProfile).CalculateErrorValues();
            if (!res)
            {
                LogLine("Internal error: Failed to calculate dE values");
                _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, FAILED_TO_CALC_DE_VALUES_STR);
                _stateData.CalibrationProcessStatus = CaliProcessStatus.GeneralError;
                _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
                LogLine("leaving OnEnterEvaluation");
                return;
            }

            // notify the GUI
            LogLine("notifying GUI on completed iteration...");
            // The GUI is told before the threshold check, so it gets the finished iteration's
            // values even when the run ends here.
            _stateData.NotifyIterationComplete();
            LogLine("GUI notified on completed iteration");

            // check if the process is finished
            bool BarBelowThreshold = true;
            // BarBelowThreshold starts true and is ANDed with the check for each error ID. One
            // value outside its threshold keeps the run going, and an empty ID list counts as
            // within thresholds.
            List<string> detalAvgErrIds = _stateData.CalibrationProfile.MeasureState.ErrorIDs;
            foreach (string detalAvgErrID in detalAvgErrIds)
            {
                BarBelowThreshold &= _stateData.IsValueWithinThreshold(detalAvgErrID);
            }         

            // With MaximumIterationCount 5, iterations 1 to 4 that miss the thresholds continue,
            // and iteration 5 ends with MaxIterationCountExceeded.
            if (BarBelowThreshold)
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.ResultsBelowThresholds);
                LogLine("leaving OnEnterEvaluation");
                return;
            }

            // if not check if the iteration can complete
            if (_stateData.CalibrationIteration < _autoCaliProcess.MaximumIterationCount)
            {
                // A pause is honoured only here, between iterations; a request made earlier in the
                // iteration waits until evaluation is reached.
                if (_pauseRequested == true)
                {
                    _stateMachine.PutMessage(AutoCalibrationMessages.Pause);
                }
                else
                {
                    // Smart Maintenance 
                    if (_autoCaliProcess.MaintenanceStep != null && _autoCaliProcess.MaintenanceStep.MaintenanceFct == MaintenanceFunctions.SmartMaintenance 
                        && _stateData.CalibrationIteration > 1  && _stateData.GetIterationDisplayData(_stateData.CalibrationIteration).MeasureState.ErrorValues["CaliWizardAverageDeltaErrorKey"]
                        > _stateData.GetIterationDisplayData(_stateData.CalibrationIteration - 1).MeasureState.ErrorValues["CaliWizardAverageDeltaErrorKey"] + threshold)
                    {
                        // Smart maintenance runs only from the second iteration on, and only when
                        // the maintenance function is SmartMaintenance and the average dE rose by
                        // more than threshold. For example, 2.3 in iteration 2 and 2.5 in
                        // iteration 3 gives 2.5 > 2.4, so maintenance runs; 2.35 would not trigger
                        // it.
                        _stateMachine.PutMessage(AutoCalibrationMessages.NewIterationWithSmartMaintenance);
                    }
                    else
                    {
                        // NewIteration leads to Calculating, which prepares new settings and
                        // prints the next chart.
                        _stateMachine.PutMessage(AutoCalibrationMessages.NewIteration);
                    }
                }
            }
            else
            {
                // At the limit, OnEnterFinished stores an iteration that is already selected, or
                // waits for the user to select one.
                _stateMachine.PutMessage(AutoCalibrationMessages.MaxIterationCountExceeded);
            }

            LogLine("leaving OnEnterEvaluation");
        }

        private void OnExitEvaluation(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {

        }
        #endregion

        #region State Calculation

        /// <summary>
        /// Entered on NewIteration from Evaluating or Paused, and on MaintenanceFinished from
        /// SmartMaintenance.
        /// </summary>
        private void OnEnterCalculation(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterCalculation on message: {0}", message.Id));

            _stateData.CurrentProgress = 0;
            _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

            _stateData.CalibrationProcessStatus = CaliProcessStatus.Print;
            _stateData.CalibrationIterationStatus = AutoCalibrationStates.Calculating;

            // calculate new settings
            IQuarorioResult runResult = _stateData.SetupForNewCaliIteration();
            // If the data object cannot prepare the next iteration, the run ends through
            // ActionFailed; there is no retry path from this state.
            if (!runResult.Succeeded)
            {
                LogLine(string.Format("Signalling error: {0}", runResult.UserMessage));
                _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, runResult.UserMessage);
                _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);

                LogLine("leaving OnEnterCalculation");

                return;
            }

            // Calculated leads to SendingData, where OnEnterPrinting prints the chart for the new
            // iteration.
            _stateMachine.PutMessage(AutoCalibrationMessages.Calculated);

            LogLine("leaving OnEnterCalculation");
        }

        private void OnExitCalculation(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {

        }
        #endregion

        #region State SmartMaintenance

        /// <summary>
        /// Entered from Evaluating when the average error got worse. Unlike OnEnterMaintenance,
        /// this handler runs the step when its function is SmartMaintenance. With no step it goes
        /// straight on to Calculating.
        /// </summary>
        private void OnEnterSmartMaintenance(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterSmartMaintencance on message: {0}", message.Id));

            if (_autoCaliProcess.MaintenanceStep == null)
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.MaintenanceFinished);

                LogLine("leaving OnEnterSmartMaintencance without Maintenance");

                return;
            }
            else
            {
                _stateData.CurrentProgress = 0;
                _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

                _stateData.CalibrationProcessStatus = CaliProcessStatus.Print;
                _stateData.CalibrationIterationStatus = AutoCalibrationStates.SmartMaintenance;

                // dummy behavior
                if (QUARORIO.CP.Properties.Settings.Default.ACW_UseDummy == true)
                {
                    System.Threading.Thread.Sleep(5000);
                    _stateMachine.PutMessage(AutoCalibrationMessages.MaintenanceFinished);
                }
                else
                {
                    // listen for completion
                    _autoCaliProcess.MaintenanceStep.MaintenanceFinished += new EventHandler<MaintenanceFinishedEventArgs>(MaintenanceStep_MaintenanceFinished);

                    // call actual maintenance
                    IQuarorioResult runResult = _autoCaliProcess.MaintenanceStep.StartMaintenance(_stateData, _jobSync, _printerSync);
                    // A start failure ends the run as in OnEnterMaintenance. A failure reported
                    // later by the completion event does the same through
                    // MaintenanceStep_MaintenanceFinished.
                    if (!runResult.Succeeded)
                    {
                        LogLine("Maintenance failed or canceled: " + runResult.UserMessage);
                        // the process failed (for external reasons)
                        _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, QUARORIO.Localized.Resources.Properties.Resources.MaintenanceFailed);
                        _stateData.CalibrationIterationStatus = AutoCalibrationStates.Error;
                        _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
                    }
                }
            }

            LogLine("leaving OnEnterSmartMaintencance");
        }

        /// <summary>
        /// Removes the completion handler, which does not remove itself, so the next smart
        /// maintenance attaches exactly one.
        /// </summary>
        private void OnExitSmartMaintenance(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            if (_autoCaliProcess.MaintenanceStep != null)
            {
                _autoCaliProcess.MaintenanceStep.MaintenanceFinished -= new EventHandler<MaintenanceFinishedEventArgs>(MaintenanceStep_MaintenanceFinished);
            }
        }
        #endregion

        #region State Error
        /// <summary>
        /// Error is reached by PrintingFailed from SendingData and by PrintingPrelinFailed from
        /// PreLinearization. The process status set here tells RetryCurrentState which step to
        /// repeat.
        /// </summary>
        private void OnEnterError(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterError on message: {0}", message.Id));


            if (message.Id == AutoCalibrationMessages.PrintingFailed)
            {
                _stateData.CurrentProgress = 0;
                // Progress is hidden while the run waits for the user to retry or cancel.
                _stateData.CurrentProgressHint = ProgressHint.InVisible;

                _stateData.CalibrationProcessStatus = CaliProcessStatus.FailedMarkerPrinting;
                _stateData.CalibrationIterationStatus = AutoCalibrationStates.Error;
            }
            else if (message.Id == AutoCalibrationMessages.PrintingPrelinFailed)
            {
                _stateData.CurrentProgress = 0;
                _stateData.CurrentProgressHint = ProgressHint.InVisible;

                _stateData.CalibrationProcessStatus = CaliProcessStatus.FailedPrelinPrinting;
                _stateData.CalibrationIterationStatus = AutoCalibrationStates.Error;
            }
            else
            {
                // Error is only meant for print failures; any other message leaves it at once as
                // ActionFailed.
                _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
            }

            LogLine(string.Format("leaving OnEnterError on message: {0}", message.Id));

        }

        private void OnExitError(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {

        }
        #endregion

        #region State Paused

        /// <summary>
        /// Entered on Pause from Evaluating. The handler blocks its thread on _resume until the
        /// user resumes or cancels. A resume posts NewIteration; after a cancel, it relies on the
        /// ProcessCanceledByUser message that CancelCurrentState already posted.
        /// </summary>
        private void OnEnterPause(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterPause on message: {0}", message.Id));

            // Cleared on entry so that the next evaluation does not pause again unless the user
            // asks anew.
            _pauseRequested = false;

            _stateData.CurrentProgress = 0;
            _stateData.CurrentProgressHint = ProgressHint.InVisible;

            _stateData.CalibrationProcessStatus = CaliProcessStatus.Paused;
            _stateData.CalibrationIterationStatus = AutoCalibrationStates.Paused;

            // wait for resume event
            _resume.WaitOne();

            if (!_cancelRequested)
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.NewIteration);
            }

            LogLine(String.Format("leaving OnEnterPause on message: {0}", message.Id));
        }

        private void OnExitPause(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {

        }
        #endregion

        #region State Finished

        /// <summary>
        /// Entered on every message that ends the run. It drops all update subscriptions and hides
        /// progress. Then, depending on the message, it stores the calibration, reports the result
        /// through OnFinished and decides when the synchronizers are closed.
        /// </summary>
        private void OnEnterFinished(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {
            LogLine(String.Format("OnEnterFinished on message: {0}", message.Id));

            // Every update subscription is removed here because PrintChart re-adds them on each
            // page and the run is over.
            _cpSystem.UpdatesCollector.UpdatesJobsEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent);
            _cpSystem.UpdatesCollector.UpdatesPrinterEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
            _cpSystem.UpdatesCollector.UpdatesPrintStatusEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
            _cpSystem.UpdatesCollector.UpdatesMeasureResultEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesMeasureResultEvent);
            _cpSystem.JobProgressTracker.UpdateJobProgressEvent -= new UpdateDelegate<UpdateJobProgressItem>(JobProgressTracker_UpdateJobProgressEvent);

            _stateData.CurrentProgress = 0;
            _stateData.CurrentProgressHint = ProgressHint.InVisible;

            _stateData.CalibrationIterationStatus = AutoCalibrationStates.Finished;

            switch (message.Id)
            {
                case AutoCalibrationMessages.PreCheckResultsBelowThresholds:
                    // A pre-check that already meets the tolerances finishes as success without
                    // writing any calibration to the DB.
                    FireOnFinished(true);
                    _stateData.CalibrationProcessStatus = CaliProcessStatus.ToleranceReached;
                    break;
                // Tolerance reached: the final profile is written to the DB before OnFinished
                // reports success. A write failure posts ActionFailed, the only rule Finished has,
                // which leads back into Finished.
                case AutoCalibrationMessages.ResultsBelowThresholds:
                    // store data
                    IQuarorioResult writeDbResult = _autoCaliProcess.FinalizationStep.WriteCalibrationToDB(_stateData.CalibrationProfile);

                    if (!writeDbResult.Succeeded)
                    {
                        // calibration wasn't written - report problem as error
                        _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, writeDbResult.UserMessage);
                        _stateData.CalibrationProcessStatus = CaliProcessStatus.GeneralError;
                        _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
                        return;
                    }

                    // notify we are finished
                    FireOnFinished(true);

                    _stateData.CalibrationProcessStatus = CaliProcessStatus.ToleranceReached;
                    break;

                // IterationsReached must be set before CheckUseIteration, which acts only for that
                // status or Cancelled. OnFinished reports false here even when an iteration gets
                // stored.
                case AutoCalibrationMessages.MaxIterationCountExceeded:
                    // set cali process status
                    _stateData.CalibrationProcessStatus = CaliProcessStatus.IterationsReached;

                    // When no iteration was chosen yet, the calibration is stored later from the
                    // user's selection through StateDataIterationSelected.
                    if (CheckUseIteration() == false)
                    {
                        _stateData.IterationSelected += new EventHandler<EventArgs>(StateDataIterationSelected);
                    }

                    FireOnFinished(false);
                    break;

                // A failure from any step ends up here. The error text shown is the one set where
                // ActionFailed was posted.
                case AutoCalibrationMessages.ActionFailed:
                    _stateData.CalibrationProcessStatus = CaliProcessStatus.GeneralError;
                    FireOnFinished(false);
                    break;

                // Cancelled is set first because CheckUseIteration, run later from
                // _stateData_IterationSelected_OnUserCancel, stores only for Cancelled or
                // IterationsReached. With only the first iteration there is nothing to choose, so
                // cancellation is reported and the synchronizers are closed at once.
                case AutoCalibrationMessages.ProcessCanceledByUser:
                    _stateData.CalibrationProcessStatus = CaliProcessStatus.Cancelled;

                    // check if there are some iteration to choose
                    if (_stateData.CalibrationIteration > 1)
                    {
                        // wait for user selection
                        _stateData.IterationSelected += new EventHandler<EventArgs>(_stateData_IterationSelected_OnUserCancel);
                    }
                    else
                    {
                        _stateData.SendCancellationFinished();
                        Close();
                    }

                    FireOnFinished(false);
                    break;

                default:
                    _stateData.CalibrationProcessStatus = CaliProcessStatus.NONE;
                    break;
            }

            LogLine("leaving OnEnterFinished");
        }

        private void OnExitFinished(QUARORIO.Tools.StateMachine.Machine<AutoCalibrationMessages, AutoCalibrationStates, bool, int>.Message message)
        {

        }
        #endregion

        #endregion

        #region State Machine helper functions

        /// <summary>
        /// Creates the print job for the current chart page with the current calibration profile
        /// and subscribes to that job's updates. Returns success or the first error found.
        /// Exceptions are logged and turned into an error result instead of being thrown.
        /// </summary>
        private IQuarorioResult PrintChart()
        {
            IQuarorioResult result = QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();
            try
            {
                lock (_jobLock)
                {
                    LogLine("creating new print job...");

                    // -- start new print job --
                    ICaliWizardJobCreator jobCreator = _cpSystem.JobManager.CreateCaliWizardJobCreator();
                    
                    // The checks return in this order, so a missing current page, for example, is
                    // reported before the profile is examined. The job creator is obtained before
                    // these checks.
                    if (_stateData == null)
                    {
                        LogLine("State Data not found.");
                        return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError("State Data not found.");
                    }

                    if(_stateData.Chart.CurrentPage == null)
                    {
                        LogLine("Chart Page not found.");
                        return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError("Chart Page not found.");
                    }

                    if (_stateData.CalibrationProfile == null)
                    {
                        LogLine("CalibrationProfile not found.");
                        return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError("CalibrationProfile not found.");
                    }

                    string chartFile = _stateData.Chart.CurrentPage.AbsoluteChartFileName;

                    LogLine(String.Format("Chart: {0}", _stateData.Chart.CurrentPage.AbsoluteChartFileName));

                    if (string.IsNullOrEmpty(chartFile))
                    {
                        LogLine("Chart Page File not found.");
                        return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError("Chart Page File not found.");
                    }

                    string caliFile = _stateData.CalibrationProfile.FileName;

                    if (string.IsNullOrEmpty(caliFile))
                    {
                        LogLine("Cali File not found.");
                        return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError("Cali File not found.");
                    }

                    LogLine(string.Format("creating new print job (6): cali {0} profile {1}", chartFile, caliFile));

                    // The background settings come from InitCaliJobCreationConstraints or from the
                    // field defaults.
                    jobCreator.UseBackgroundGenerationInfoFromCali = _caliBasedBackground;
                    jobCreator.CustomBackground = _customBackground;
                    jobCreator.CustomBackgroundIntensity = _customBasedBackgroundIntensity;

                   
                    // launch it and Prepare internal gui

                    result = jobCreator.NewAutoCaliWizardJob(                                    
                                    chartFile,
                                    caliFile,
                                    _autoCaliProcess.Printer.PrinterID,
                                    Guid.Empty,
                                    _autoCaliProcess.CaliContainerBinding,
                                    MakeLabelText(),
                                    _stateData.CaliSWFilter,
                                    out _currentFrameID,
                                    out _currentJob);

                    // NewAutoCaliWizardJob sets _currentFrameID and _currentJob through out
                    // parameters. The update handlers compare against these, so they are set
                    // before the subscriptions below. On failure the result goes back to
                    // OnEnterPrinting and the subscriptions are left as they were.
                    if (!result.Succeeded)
                    {
                        Trace(result);
                        return result;
                    }


                    // Removing before adding keeps exactly one subscription per handler, since
                    // PrintChart runs once per printed page and on retries.
                    _cpSystem.UpdatesCollector.UpdatesJobsEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent);
                    _cpSystem.UpdatesCollector.UpdatesPrinterEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
                    _cpSystem.UpdatesCollector.UpdatesPrintStatusEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
                    _cpSystem.UpdatesCollector.UpdatesMeasureResultEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesMeasureResultEvent);
                    _cpSystem.JobProgressTracker.UpdateJobProgressEvent -= new UpdateDelegate<UpdateJobProgressItem>(JobProgressTracker_UpdateJobProgressEvent);

                    _cpSystem.UpdatesCollector.UpdatesJobsEvent += new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent);
                    _cpSystem.UpdatesCollector.UpdatesPrinterEvent += new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
                    _cpSystem.UpdatesCollector.UpdatesPrintStatusEvent += new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
                    _cpSystem.UpdatesCollector.UpdatesMeasureResultEvent += new UpdatesDelegate(UpdatesCollector_UpdatesMeasureResultEvent);
                    _cpSystem.JobProgressTracker.UpdateJobProgressEvent += new UpdateDelegate<UpdateJobProgressItem>(JobProgressTracker_UpdateJobProgressEvent);

                    // force immediate printer status update, to make sure the add printer wizard is registered before printer query thread is started
                    UpdatesCollector_UpdatesPrinterEvent(new UpdateItem[] { new UpdateItem(_autoCaliProcess.PrinterID, UpdatesCollectorConsts.cUpdateStatus) }, false);

                    LogLine("new print job created: " + _currentJob.Name + " " + _currentJob.ID);



                }

            }
            catch (Exception ex)
            {
                LogLine(string.Format("Exception in PrintChart(): {0}, full info: {1}", ex.Message, ex.ToString()));

                result = QuarorioResultFactory.GetErrorFromException(ex);

                // The error result built above is returned to the caller.
                return result;
            }

            return result;
        }

        /// <summary>
        /// Builds the two label lines for the printed job. The first is the localized iteration
        /// word and number, with page information on multi-page charts; the second is the
        /// calibration set name.
        /// </summary>
        private string[] MakeLabelText()
        {
            string[] labels = new string[2];

            labels[0] = String.Format("{0} {1}", QUARORIO.Localized.Resources.Properties.Resources.Iteration, _stateData.CalibrationIteration);

            if (_stateData.Chart.PageNumber > 1)
            {
                // Multi-page charts get the 1-based page number in the label, e.g. page index 1 of
                // 3 shows as 2 of 3.
                labels[0] = String.Format(QUARORIO.CP.Properties.Resources.ACWStep_Title, labels[0], _stateData.Chart.CurrentPageNum + 1, _stateData.Chart.PageNumber);
            }

            labels[1] = _stateData.DisplaySettings.CaliSetName;

            return labels;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        private void Close()
        {
            // Disposes both synchronizers. Called when the user finishes, after a cancel with
            // nothing to choose, and once a chosen iteration is stored.
            LogLine("in Close(), disposing synchronization thread...");

            // dispose synchronization 
            _jobSync.Dispose();
            _printerSync.Dispose();

            LogLine("in Close(), synchronization thread disposed");
        }

        // cancel any processing state machine is in
        private void CancelCurrentState()
        {
            // Only PreLinearization, Maintenance and PreCheck have a step to cancel here. The
            // print job is cancelled and ProcessCanceledByUser is posted in every state.
            if (AutoCalibrationStates.PreLinearization == _stateMachine.Current)
            {
                // cancel PreLinearization
                if (_autoCaliProcess.PreLinearizationStep != null)
                {
                    _autoCaliProcess.PreLinearizationStep.Cancel();
                }
            }
            else if (AutoCalibrationStates.Maintenance == _stateMachine.Current)
            {
                // cancel Maintenance
                if (_autoCaliProcess.MaintenanceStep != null)
                {
                    _autoCaliProcess.MaintenanceStep.Cancel();
                }
            }
            else if (AutoCalibrationStates.PreCheck == _stateMachine.Current)
            {
                // cancel PreCheck
                if (_autoCaliProcess.PreCheckStep != null)
                {
                    _autoCaliProcess.PreCheckStep.Cancel();
                }
            }

            // cancel current printing
            CancelCurrentPrintJob();

            // signal cancellation
            _cancelRequested = true;
            // _cancelRequested is set before _resume is signalled, so a paused OnEnterPause that
            // wakes up sees the flag and does not post NewIteration.
            _stateMachine.PutMessage(AutoCalibrationMessages.ProcessCanceledByUser);
            _resume.Set();
        }

        // retry the failed printing step, otherwise cancel
        private void RetryCurrentState()
        {
            // Clears the shown error, then picks the step to repeat from the status that
            // OnEnterError set.
            _stateData.CaliProcessError = string.Empty;

            // An active printer that is not in plotter mode has its output status reset in the DB
            // before retrying.
            if ( _autoCaliProcess.Printer.PrintStatus == PrinterStatusEnum.Active && _autoCaliProcess.PrinterStatus != QueueStatus.PLOTTER)
            {
                _cpSystem.SystemDB.DBCommon.SetOutputStatus(_autoCaliProcess.Printer.PrinterID, (int)PrintStatus.Error, String.Empty);                
            }

            // FailedPrelinPrinting repeats pre-linearisation from Error and leaves the chart
            // position unchanged.
            if(_stateData.CalibrationProcessStatus == CaliProcessStatus.FailedPrelinPrinting)
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.RetryPrelin);
                return;
            }

            if (_stateData.CalibrationProcessStatus == CaliProcessStatus.FailedMarkerPrinting)
            {
                // A marker-printing retry cancels the old job and restarts the chart from its
                // first page.
                CancelCurrentPrintJob();
                _stateData.Chart.Reset();
                _stateMachine.PutMessage(AutoCalibrationMessages.RetryPrinting);
                return;
            }

            // Any other failure cannot be retried and is treated as a user cancel.
            CancelCurrentState();
            return;
        }

        // cancel current print job
        private void CancelCurrentPrintJob()
        {
            // Unsubscribing happens first and under _jobLock. The handlers stop getting updates
            // even when there is no job, and a PrintChart on another thread cannot subscribe
            // halfway through. PrintChart subscribes again for the next job.
            lock (_jobLock)
            {

                _cpSystem.UpdatesCollector.UpdatesJobsEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent);
                _cpSystem.UpdatesCollector.UpdatesPrinterEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
                _cpSystem.UpdatesCollector.UpdatesPrintStatusEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
                _cpSystem.UpdatesCollector.UpdatesMeasureResultEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesMeasureResultEvent);
                _cpSystem.JobProgressTracker.UpdateJobProgressEvent -= new UpdateDelegate<UpdateJobProgressItem>(JobProgressTracker_UpdateJobProgressEvent);

                // skip if cancellation is already started or this step doesn't care about a job id
                if (_currentJob == null)
                    return;

                Trace(TraceLevels.Info, String.Format("Cancel Job: {0}", _currentJob.Name));
                _cpSystem.SystemDB.DBGUI.CancelJob(_currentJob.ID);
            }
        }

        // signal general failure
        private void SignalJobError(string errorDescription)
        {
            // Called from UpdateMeasurement, UpdateJobStatus and the job and printer update
            // handlers. PrintingFailed has a rule only in SendingData.
            LogLine(String.Format("Signalling error: {0}", errorDescription));

            _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, errorDescription);

            // Same routing as print failures in OnEnterPrinting: auto-close ends the run,
            // otherwise Error allows a retry.
            if (_stateData.AutoCloseOnSuccess)      //Check if the execution was from Print Calibration wizard
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
            }
            else
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.PrintingFailed);
            }
        }

        // receiving measurement updates message
        private void UpdateMeasurement(string xml)
        {
            // An empty or null XML is ignored, and the machine stays in Measuring until data
            // arrives.
            if(string.IsNullOrEmpty(xml))
                return;

            // Each page's XML is kept so that all pages can be merged once the last one is
            // measured.
            _stateData.Chart.CurrentPage.MeasureXml = xml;
            _stateData.Chart.CurrentPage.Measured = true;

            // Only once every chart page is measured is the data combined; until then the next
            // page is printed through NewPage.
            if (!_stateData.Chart.Measured)
            {
                // NewPage takes Measuring back to SendingData, where OnEnterPrinting moves the
                // chart to its next page. On a three-page chart, for example, the first two
                // results post NewPage and the third goes on below.
                _stateMachine.PutMessage(AutoCalibrationMessages.NewPage);
                return;
            }

            QUARORIO.Measurement.MeasurementDataWrapper measurementData = null;

            // The XML of all pages is merged in page order into one data set, the first page
            // creating the wrapper.
            foreach (IDetailedChartPage page in _stateData.Chart.Pages)
            {
                if (measurementData == null)            
                    measurementData = new MeasurementDataWrapper(page.MeasureXml);
                else
                    measurementData.AddXml(page.MeasureXml);
               
            }

            
            try
            {
                // Each patch of the merged data is checked. Matching patches get a spectrum report
                // sent to the event tracker. Any exception in this loop is caught, and the method
                // goes on to set the measured values.
                for (int patch = 0; patch < measurementData.GetSize(); ++patch)
                {
                    double[] cmyk = measurementData.GetCmyk(patch);
                    // Patches with all four CMYK values equal to zero are the paper-tone patches
                    // and are reported for tracking.
                    if (Comparer.IsEqual(cmyk[0], 0) && Comparer.IsEqual(cmyk[1], 0) && Comparer.IsEqual(cmyk[2], 0) && Comparer.IsEqual(cmyk[3], 0))
                    {
                        PaperToneToRevulytics report = new PaperToneToRevulytics();
                        System.Collections.ObjectModel.ReadOnlyCollection<double> spectrumData = new System.Collections.ObjectModel.ReadOnlyCollection<double>(measurementData.GetSpectrum(patch));
                        System.Collections.ObjectModel.ReadOnlyCollection<string> spectrumKeys = MeasurementDataConversion.GetSpectrumKeys(measurementData, patch);
                        report.Spectrum = new QUARORIO.Shared.Colors.BraraNexSpectrum(spectrumData, spectrumKeys);
                        report.Spectrum.Step = measurementData.GetSpectrumStep();
                        report.Spectrum.Start = measurementData.GetSpectrumStart();
                        report.Spectrum.Range = measurementData.GetSpectrumRange();
                        report.MeasurementDevice = _autoCaliProcess.Printer.PrinterInstanceMeasDev.ToString();
                        report.PrinterType = _autoCaliProcess.Printer.PrinterTypeName;
                        report.MediaType = _autoCaliProcess.Printer.Media.GetPaperTypeName();
                        _cpSystem.Revulytics.TrackEvent(QUARORIO.CP.Revulytics.EventGroup.Calibration, QUARORIO.CP.Revulytics.EventName.PaperToneMeasurement, report);
                    }
                }
            }
            catch (Exception)
            {

            }
                        

            // The merged data become the profile's measured values. On failure the error goes to
            // SignalJobError and Measured is not posted. On success the profile is saved before
            // Measured moves the machine to Evaluating.
            IProfileCalculations profileCalc = (IProfileCalculations) _stateData.CalibrationProfile;
            IQuarorioResult setValueResult =  profileCalc.SetMeasuredValues(measurementData);

            if (!setValueResult.Succeeded)
            {
                SignalJobError(setValueResult.UserMessage);
                return;
            }

            _stateData.CalibrationProfile.Save();

            _stateMachine.PutMessage(AutoCalibrationMessages.Measured);
        }

        // receiving job status update message
        private void UpdateJobStatus(UpdateItem updateItem)
        {
            // Reads the job's print status from the DB and maps it to state messages. The status
            // starts at -1, so a read that leaves it unchanged counts as an error in the same way
            // as a failed read.
            int status = -1;
            string errMsg = string.Empty;

            // this should not fail. but in any case printing must be cancelled
            bool res = _cpSystem.SystemDB.DBCommon.GetPrintStatus(_currentJob.ID, ref status, ref errMsg);
            // A failed read or a negative status is treated as a print error, so the run never
            // continues on unknown job state.
            if (!res || status < 0)
            {
                SignalJobError(FALIED_TO_GET_JOB_DATA_FROM_DB_STR);
                return;
            }

            // convert to numeric parameter
            PrintStatus printstate = (PrintStatus)status;

            LogLine(String.Format("Current: {1} - Got status update: {0}", printstate.ToString(), _stateMachine.Current.ToString()));

            switch (printstate)
            {
                // ready
                case PrintStatus.DONE:
              
                    // DONE ends the print phase for progress purposes. With _processing false,
                    // progress updates apply only in Drying, PreparingForMeasurement and
                    // Measuring, and the live-printing check starts again from zero.
                    _processing = false;
                    _lastPrintProgress = 0;                    
                    break;

                // cancelled
                case PrintStatus.CANCELED:
                    SignalJobError(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardPrintError_JobCanceldByPrinter);
                    break;

                // error
                case PrintStatus.Error:

                    SignalJobError(String.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardPrintError_JobFailed, errMsg));
                    break;

                // deleted
                case PrintStatus.DELETED:
                case PrintStatus.FOLDERDELETED:
                 case PrintStatus.ERROR_DELETED:
                    // For a deleted job, the job, printer and progress subscriptions are dropped.
                    // The measurement-result subscription stays, so a result for the current frame
                    // is still processed.
                    _cpSystem.UpdatesCollector.UpdatesJobsEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent);
                    _cpSystem.UpdatesCollector.UpdatesPrinterEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
                    _cpSystem.UpdatesCollector.UpdatesPrintStatusEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
                    _cpSystem.JobProgressTracker.UpdateJobProgressEvent -= new UpdateDelegate<UpdateJobProgressItem>(JobProgressTracker_UpdateJobProgressEvent);
                    break;

                // printing
                case PrintStatus.Printing:
                    if (!_processing)
                    {

                        // Printing only turns on progress display; the state does not change.
                        _processing = true;
                    }

                    break;
                // printed
                case PrintStatus.Printed:
                    // Status updates may arrive repeatedly; the state checks keep a repeated
                    // status from sending a message the current state has no rule for.
                    if (_stateMachine.Current == AutoCalibrationStates.SendingData)
                    {
                        _stateMachine.PutMessage(AutoCalibrationMessages.Printed);
                    }

                    break;

                case PrintStatus.Drying:
                    if (_stateMachine.Current == AutoCalibrationStates.SendingData ||
                        _stateMachine.Current == AutoCalibrationStates.Drying)
                    {

                        // Dried is accepted in SendingData, moving straight to
                        // PreparingForMeasurement, and in Drying.
                        _stateMachine.PutMessage(AutoCalibrationMessages.Dried);
                    }
                    break;

                // Waiting For Measurement -> host scan
                case PrintStatus.WaitingForMeasurement:
                    // When drying was skipped, both messages are queued so the machine still
                    // passes through PreparingForMeasurement to Measuring.
                    if (_stateMachine.Current == AutoCalibrationStates.Drying ||
                        _stateMachine.Current == AutoCalibrationStates.SendingData)
                    {
                        _stateMachine.PutMessage(AutoCalibrationMessages.Dried);
                        _stateMachine.PutMessage(AutoCalibrationMessages.PreparedForMeasurement);
                    }
                    else if (_stateMachine.Current == AutoCalibrationStates.PreparingForMeasurement)
                    {
                        _stateMachine.PutMessage(AutoCalibrationMessages.PreparedForMeasurement);
                    }                  
                    break;
                default:
                    LogLine(String.Format("got UNHANDLED status update"));
                    break;

            }
        }

        // sets iteration progress in context of sate machine
        private void SetProgress(int progress)
        {
            // During SendingData, progress that falls below the previous value marks the print as
            // live printing. For example, 80 followed by 10 sets LivePrinting, while 10, 40, 80
            // stays SendingData. The first value above zero also turns the marquee bar into a
            // regular one.
            try
            {
                // make sure loading animation is stopped
                if (progress > 0 && _stateData.CurrentProgressHint == ProgressHint.MarqueeStyle)
                {
                    _stateData.CurrentProgressHint = ProgressHint.RegularStyle;
                }

                // check if anything progressed
                if (_stateData.CalibrationIterationStatus == AutoCalibrationStates.SendingData && progress < _lastPrintProgress)
                {
                    _stateData.CalibrationIterationStatus = AutoCalibrationStates.LivePrinting;
                }

                _lastPrintProgress = progress;

                _stateData.CurrentProgress = progress;
                LogLine(String.Format("SetProgress: {0}", progress));
            }
            catch (Exception ex)
            {
                LogLine(String.Format("Exception in SetProgress(): {0}, full info: {1}", ex.Message, ex.ToString()));

                throw ex;
            }
        }

        /// <summary>
        /// Use the Iteration if needed.
        /// </summary>
        /// <returns></returns>
        private bool CheckUseIteration()
        {
            // Stores the user's selected iteration when the run ended at the iteration limit or by
            // cancel. Returns true only when a profile was written. It returns false for another
            // status, no selection, a missing profile or a failed write; a failed write also ends
            // the run through ActionFailed.
            bool ret = false;

            if (_stateData.CalibrationProcessStatus == CaliProcessStatus.IterationsReached ||
                CaliProcessStatus.Cancelled == _stateData.CalibrationProcessStatus)
            {
                // An iteration number of 0 or less means nothing was chosen, so nothing is stored
                // and false is returned.
                if (_stateData.SelectedIteration > 0)
                {
                    // use calibration
                    IProfile caliProfile = _stateData.GetIterationProfile(_stateData.SelectedIteration);
                    if (caliProfile == null)
                    {
                        return ret;
                    }

                    // store data
                    IQuarorioResult writeDbResult = _autoCaliProcess.FinalizationStep.WriteCalibrationToDB(caliProfile);

                    if (!writeDbResult.Succeeded)
                    {
                        // calibration wasn't written - report problem as error
                        _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, writeDbResult.UserMessage);
                        _stateData.CalibrationProcessStatus = CaliProcessStatus.GeneralError;
                        _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
                        return false;
                    }

                    return true;
                }
            }

            return ret;
        }

        // collect descriptive data for statistics
        private static Dictionary<string, string> CollectSessionDescription(ICPSystem cpSystem, IAutoCaliProcess autoCaliProcess)
        {
            // Builds the key-value description stored with the data object for statistics. Keys
            // are added only for what is present: no process or printer gives an empty dictionary,
            // and a null system skips serial, version, paper and diagnostic entries.
            Dictionary<string, string> ret = new Dictionary<string, string>();

            if (autoCaliProcess != null && autoCaliProcess.Printer != null)
            {
                ret.Add("PrinterTypeName", autoCaliProcess.Printer.PrinterTypeName);
                ret.Add("PrinterName", autoCaliProcess.Printer.PrinterName);
                if (autoCaliProcess.CaliContainerBinding != null)
                {
                    ret.Add("CalisetName", autoCaliProcess.CaliContainerBinding.Name);
                }

                if (cpSystem != null)
                {
                    ret.Add("Serial", cpSystem.ProductInfo.SerialNumber);
                    ret.Add("Version", new global::BasicTools.Version.VersionReader().ProductVersionStr);

                    string paperTypeName = autoCaliProcess.Printer.Media.GetPaperTypeName();
                    if (!String.IsNullOrEmpty(paperTypeName))
                    {
                        ret.Add("PaperTypeName", paperTypeName);
                    }

                    IPrinterPaper printerInstancePaper = cpSystem.SystemPools.PrinterPaperPool.GetPrinterInstancePaper(autoCaliProcess.Printer.Media.PaperType, autoCaliProcess.Printer.PrinterTypeID, autoCaliProcess.Printer.PrinterID);
                    if (printerInstancePaper != null)
                    {
                        IAdvancedPaper advancedSettings = printerInstancePaper.AdvancedSettings;
                        if (advancedSettings != null)
                        {
                            // The paper's advanced settings write their own diagnostic entries
                            // into the same dictionary.
                            advancedSettings.WriteDiagnosticParameters(DiagnosticUseCase.ICPStatistics, ret);
                        }
                    }
                }
            }

            return ret;
        }
        
        #endregion

        #region Events

        private void UpdatesCollector_UpdatesMeasureResultEvent(QUARORIO.CPTypes.System.UpdateItem[] updateIDs, bool fullRefresh)
        {
            // All job-related updates are moved to the job synchronizer thread so they are handled
            // in sequence with the state machine calls started there.
            if (_jobSync.InvokeRequired)
            {
                _jobSync.BeginInvoke(new UpdatesDelegate(UpdatesCollector_UpdatesMeasureResultEvent), new object[] { updateIDs, fullRefresh });
                return;
            }

            LogLine("received DB measurement results event");

            Guid frameID; Guid jobID;

            // Each update item is read from the DB by its ID. A failed read is logged, and the
            // item is not evaluated.
            foreach (UpdateItem updateItem in updateIDs)
            {
                try
                {
                    byte[] xmlData;

                    bool res = _cpSystem.SystemDB.DBProcessing.GetMeasurementResult(updateItem.ID, out frameID, out jobID, out xmlData);
                    if (!res)
                        LogLine("Failed to read measurement results from DB!");

                    // Results for other frames are ignored, so only the chart printed in this run
                    // is evaluated.
                    if (res && frameID == _currentFrameID)
                    {
                        // write measure results into file for debuggin purpose
                        String stringData = Encoding.Default.GetString(xmlData);
                        // At verbose tracing the measurement is written to the same temp file the
                        // dummy mode reads back.
                        if (TraceLevel == TraceLevel.Verbose)
                        {
                            string path = Path.Combine(_cpSystem.PathTranslator.TempPath, string.Format(DATA_FILE_FORMAT, _stateData.CalibrationIteration, _stateData.Chart.CurrentPageNum));
                            System.IO.File.WriteAllText(path, stringData);
                        }

                        UpdateMeasurement(stringData);
                    }
                }
                catch (Exception ex)
                {
                    // An exception while handling one item ends the run and skips the remaining
                    // items of this batch.
                    LogLine(String.Format("Exception in UpdatesCollector_UpdatesMeasureResultEvent(): {0}, full info: {1}", ex.Message, ex.ToString()));
                    _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, ex.Message);
                    _stateData.CalibrationProcessStatus = CaliProcessStatus.GeneralError;
                    _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
                    return;
                }
            }
        }

        private void UpdatesCollector_UpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            // Job updates are moved onto _jobSync in the same way as measurement results.
            if (_jobSync.InvokeRequired)
            {
                _jobSync.BeginInvoke(new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent), new object[] { updateIDs, fullRefresh });
                return;
            }

            // Only items with the current job's ID are handled. Action is a bit mask: a delete bit
            // takes priority over a status bit in the same item, and a delete stops processing of
            // the batch after SignalJobError.
            foreach (UpdateItem updateItem in updateIDs)
            {                
                // is what we are printing?
                if (updateItem.ID == _currentJob.ID)
                {
                    // was deleted?
                    if ((updateItem.Action & UpdatesCollectorConsts.cDelete) == UpdatesCollectorConsts.cDelete)
                    {
                        SignalJobError(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardPrintError_JobDeleted);
                        return;
                    }
                    // was status updated?
                    else if ((updateItem.Action & UpdatesCollectorConsts.cUpdateStatus) == UpdatesCollectorConsts.cUpdateStatus)
                    {
                        UpdateJobStatus(updateItem);
                    }
                } 
            }   
        }

        private void UpdatesCollector_UpdatesPrinterEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                // Printer updates go to _printerSync, so the stop-print wait below sleeps on that
                // thread and not on the job thread.
                if (_printerSync.InvokeRequired)
                {
                    _printerSync.BeginInvoke(new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent), new object[] { updateIDs, fullRefresh });
                    return;
                }

                foreach (UpdateItem updateItem in updateIDs)
                {
                    // is what we are printing?
                    if (updateItem.ID == _autoCaliProcess.PrinterID)
                    {
                        // was status updated?
                        if ((updateItem.Action & UpdatesCollectorConsts.cUpdateStatus) == UpdatesCollectorConsts.cUpdateStatus)
                        {
                            LogLine("UpdatesCollector_UpdatesPrinterEvent PrinterStatus: " + _autoCaliProcess.PrinterStatus);

                            if (_autoCaliProcess.PrinterStatus == QueueStatus.StopPrint)
                            {
                                // A stopped queue is tolerated for about six seconds, one wait
                                // plus five polls, before the job is cancelled and an error
                                // signalled.
                                System.Threading.Thread.Sleep(1000);

                                for (int i = 0; i < 5; ++i )
                                {
                                    if(_autoCaliProcess.PrinterStatus != QueueStatus.StopPrint)
                                        break;

                                    System.Threading.Thread.Sleep(1000);
                                }

                                if (_autoCaliProcess.PrinterStatus == QueueStatus.StopPrint)
                                {
                                    // The job is cancelled before the error is signalled, and the
                                    // printer's own error message is the text shown.
                                    CancelCurrentPrintJob();
                                    SignalJobError(_autoCaliProcess.PrinterErrorMessage);
                                }
                            }
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {}
            catch (System.Reflection.TargetInvocationException)
            { }
        }

        private void JobProgressTracker_UpdateJobProgressEvent(UpdateJobProgressItem[] updateIDs, bool fullRefresh)
        {
            if (_jobSync.InvokeRequired)
            {
                _jobSync.BeginInvoke(new UpdateDelegate<UpdateJobProgressItem>(JobProgressTracker_UpdateJobProgressEvent), new object[] { updateIDs, fullRefresh });
                return;
            }

            // Progress is shown only while the job is printing or after it, so late updates from a
            // previous job state are ignored.
            if (_processing || _stateMachine.Current == AutoCalibrationStates.Drying || _stateMachine.Current == AutoCalibrationStates.PreparingForMeasurement || _stateMachine.Current == AutoCalibrationStates.Measuring)
                foreach (UpdateJobProgressItem updateItem in updateIDs)
                {
                    // notify new status if this update is for our job
                    if (updateItem.ID == _currentJob.ID)
                    {
                       SetProgress(updateItem.JobProgress);                      
                    }
                }
        }

        /// <summary>
        /// A successful pre-check means the results are already within the thresholds, so the run
        /// finishes early as a success with ToleranceReached. An unsuccessful pre-check continues
        /// with pre-linearisation.
        /// </summary>
        private void PreCheckStep_PreCheckFinished(Object sender, PreCheckFinishedEventArgs e)
        {
            // The handler unsubscribes itself so that a repeated finish event cannot send a second
            // message.
            _autoCaliProcess.PreCheckStep.PreCheckFinished -= new EventHandler<PreCheckFinishedEventArgs>(PreCheckStep_PreCheckFinished);

            // process successfully finished
            if (e.Succeeded)
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.PreCheckResultsBelowThresholds);
            }
            else
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.PreCheckFinished);
            }
        }

        /// <summary>
        /// Shared by Maintenance and SmartMaintenance: depending on the current state,
        /// MaintenanceFinished goes on to PreCheck or to Calculating. The exit handlers of both
        /// states remove this subscription.
        /// </summary>
        private void MaintenanceStep_MaintenanceFinished(Object sender, MaintenanceFinishedEventArgs e)
        {
            // process successfully finished
            if (e.Succeeded)
            {
                _stateMachine.PutMessage(AutoCalibrationMessages.MaintenanceFinished);
            }
            else
            {
                _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, QUARORIO.Localized.Resources.Properties.Resources.MaintenanceFailed);

                _stateData.CalibrationProcessStatus = CaliProcessStatus.GeneralError;
                _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
            }
        }

         /// <summary>
         /// Runs on the thread that raised the event and first unsubscribes itself. Success goes on
         /// to print the chart. A cancelled step is handled like a print failure, and any other
         /// outcome ends the run with the thresholds-exceeded message.
         /// </summary>
         private void PreLinearizationStep_PreLinearizationFinished(Object sender, PreLinearizationFinishedEventArgs e)
        {
            Trace(TraceLevels.Info, "PreLinearizationStep_PreLinearizationFinished: " + e.Succeeded + " " + e.Message);

            _autoCaliProcess.PreLinearizationStep.PreLinearizationFinished -= new EventHandler<PreLinearizationFinishedEventArgs>(PreLinearizationStep_PreLinearizationFinished);

            // process successfully finished
            if (e.Succeeded)
            {
                // Waits ten seconds after pre-linearisation before the chart is printed; this runs
                // on the thread that raised the event.
                System.Threading.Thread.Sleep(10000);
                _stateMachine.PutMessage(AutoCalibrationMessages.PreLinearizationFinished);
            }
            else if(e.Canceled)
            {
                _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, e.Message);

                // When auto-close is set the failure ends the run; otherwise it goes to Error,
                // where the user can retry.
                if (_stateData.AutoCloseOnSuccess)      //Check if the execution was from Print Calibration wizard
                {
                    _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);
                }
                else
                {
                    _stateMachine.PutMessage(AutoCalibrationMessages.PrintingPrelinFailed);
                }
            }
            else
            {
                _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardPreLinResultsExceedThresholds);
                _stateMachine.PutMessage(AutoCalibrationMessages.ActionFailed);         
            }
        }

        // user selects an interation on exit on cancel
        private void _stateData_IterationSelected_OnUserCancel(object sender, EventArgs e)
        {
            // Removed first, so a second selection event does nothing, even when storing fails.
            _stateData.IterationSelected -= new EventHandler<EventArgs>(_stateData_IterationSelected_OnUserCancel);

            // Cancellation is reported as finished even when nothing was stored, but the sync
            // threads are disposed only after a successful store.
            if (CheckUseIteration() == true)
            {
                Close();
            }

            _stateData.SendCancellationFinished();
        }

        // user selects an iteration on exit (MaxIterationCountExceeded)
        private void StateDataIterationSelected(object sender, EventArgs e)
        {
            // The handler stays subscribed until storing succeeds, so the user can select another
            // iteration after a failure.
            if (CheckUseIteration() == true)
            {
                _stateData.IterationSelected -= new EventHandler<EventArgs>(StateDataIterationSelected);
                this.Close();
            }
        }

        // this is called on finishing
        private void FireOnFinished(bool isSuccess)
        {
            // The event arguments carry success, the printer ID and the session ID; OnFinished is
            // raised from OnEnterFinished.
            EventsHelper.Fire(OnFinished, this, new CaliWizardFinishedEventArgs(isSuccess, _autoCaliProcess.PrinterID, _stateData.SessionID));
        }

        // events we listen to coming from AutoCaliWizardData to control state
        private void _stateData_OnUserRetryEvent(object sender, EventArgs e)
        {
            // Acts on the process status that OnEnterError left; any other status ends in a
            // cancel.
            RetryCurrentState();

        }

        private void _stateData_OnUserPauseEvent(object sender, EventArgs e)
        {
            // The flag can be set any number of times before the next evaluation; OnEnterPause
            // clears it.
            _pauseRequested = true;
        }

        private void _stateData_OnUserResumeEvent(object sender, EventArgs e)
        {
            // Wakes OnEnterPause; see _resume for what happens to a resume sent while nothing is
            // paused.
            _resume.Set();
        }

        private void _stateData_OnUserCancelEvent(object sender, EventArgs e)
        {
            // Cancelling works from any state, not only Paused.
            CancelCurrentState();
        }

        private void _stateData_OnUserFinishEvent(object sender, EventArgs e)
        {
            // Finishing only disposes the synchronizers; no message is sent to the state machine.
            this.Close();
        }
        #endregion

        #region Logging

        /// <summary>
        /// Synchronized so log lines from the job and printer threads are not interleaved.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        void LogLine(string message)
        {
            Trace(TraceLevels.Info, message);
        }

        public override string ToString()
        {
            return _autoCaliProcess.PrinterName + " " + _autoCaliProcess.CaliSetName + " | AutCaliWizardStateMachine";
        }

 
        #endregion


        /// <summary>
        /// Payload for the paper-tone tracking event built in UpdateMeasurement. It holds the
        /// printer type, the media type name, the measurement device and the measured spectrum with
        /// its start, step and range.
        /// </summary>
        public class PaperToneToRevulytics
        {
            public string PrinterType;
            public string MediaType;
            public string MeasurementDevice;

            public BraraNexSpectrum Spectrum;
        }
    }
}
