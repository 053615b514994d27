/*
 * Runs one printer maintenance function as a step of the auto calibration wizard and reports its
 * end through the MaintenanceFinished event. StartMaintenance hooks printer and print status
 * updates, stores the synchronizers and wizard state, then asks the printer's first maintenance
 * entry to run the function. Ethernet-connected bidirectional printers are then watched by a
 * background poller that waits for the print status to return to Idle, while other printers get a
 * fixed wait. A status update that reports a lasting printer error cancels the step, stops the
 * poller and marks the wizard state aborted. Instances come only from Create, since the
 * constructor is private.
 */
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Printers;
using System;
using System.Collections.Generic;
using System.Reflection;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.AutoCaliWizard.Interfaces;
using QUARORIO.Tools;
using System.Threading;
using QUARORIO.Localized.Resources;

namespace QUARORIO.CP.AutoCaliWizard
{
    internal class MaintenanceStep : IAutoCaliMaintenanceStep
    {
        private const string ARGUMENTNULL_STR = "Some arguments are null (MaintenanceStep)";
        private const string ACW_MAINTENANCE_WORKER_STR = "ACW Maintenance PrintStatus Poller";

        #region Public static methods

        /// <summary>
        /// Returns the outcome as an IQuarorioResult and the step through the out parameter. A null
        /// system or MaintenanceFunctions.No yields an error result and leaves maintenanceStep
        /// null. A null printer is accepted here and is only handled when maintenance starts.
        /// </summary>
        public static IQuarorioResult Create(
            PrinterBase printer, 
            MaintenanceFunctions maintenanceFct,
            out IAutoCaliMaintenanceStep maintenanceStep, 
            ICPSystem system)
        {
            maintenanceStep = null;
            if ((null == system) || (MaintenanceFunctions.No == maintenanceFct))
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            }

            maintenanceStep = new MaintenanceStep(printer, maintenanceFct, system);
            if (null == maintenanceStep)
            {
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Can't create maintenance step"));
            }
            else
            {
                return QuarorioResultFactory.GetSuccess();
            }
        }

        #endregion

        #region Constructor

        private MaintenanceStep(
                    PrinterBase printer, 
                    MaintenanceFunctions maintenanceFct,
                    ICPSystem system)
        {
            _printer = printer;
            _maintenanceFct = maintenanceFct;
            _system = system;
        } 

        #endregion

        #region Public properties

        public MaintenanceFunctions MaintenanceFct
        {
            get
            {
                return _maintenanceFct;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Each handler is removed before it is added so that a repeated call does not subscribe
        /// twice, because delegate removal matches by target and method, not by instance. The
        /// synchronizers and state data must be stored before PrinterMaintenance runs, since it and
        /// the update handler read them. Completion or failure is reported through
        /// MaintenanceFinished, not through the returned result.
        /// </summary>
        public IQuarorioResult StartMaintenance(AutoCaliWizardData stateData, QUARORIO.Synchronizer.Synchronizer jobSync, QUARORIO.Synchronizer.Synchronizer printerSync)
        {
            _system.UpdatesCollector.UpdatesPrinterEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
            _system.UpdatesCollector.UpdatesPrintStatusEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
            _system.UpdatesCollector.UpdatesPrinterEvent += new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
            _system.UpdatesCollector.UpdatesPrintStatusEvent += new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);

            _jobSync = jobSync;
            _printerSync = printerSync;
            _stateData = stateData;

            return PrinterMaintenance();
        }

        public void Cancel()
        {
            CancelIntern();
        }

        #endregion

        #region Public events

        public event EventHandler<EventArgs> OnCanceled
        {
            add
            {
                _onCanceled += value;
            }
            remove
            {
                _onCanceled -= value;
            }
        }

        /// <summary>
        /// Removing a MaintenanceFinished handler also unhooks this step from the updates
        /// collector, so a caller that unsubscribes stops further error handling even if other
        /// handlers remain.
        /// </summary>
        public event EventHandler<MaintenanceFinishedEventArgs> MaintenanceFinished
        {
            add
            {
                _maintenanceFinished += value;
            }
            remove
            {
                _maintenanceFinished -= value;
                _system.UpdatesCollector.UpdatesPrinterEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
                _system.UpdatesCollector.UpdatesPrintStatusEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
            }
        }

        #endregion
        
        #region Protected methods

        /// <summary>
        /// Unhooks the update handlers first so no new error handling starts, then stops the poller
        /// under _workerLock, and only then raises OnCanceled. StopWorker can block for up to five
        /// seconds while it waits for the poller to notice the end flag.
        /// </summary>
        protected void CancelIntern()
        {
            _system.UpdatesCollector.UpdatesPrinterEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
            _system.UpdatesCollector.UpdatesPrintStatusEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
          
            Monitor.Enter(_workerLock);
            StopWorker();
            Monitor.Exit(_workerLock);

            EventsHelper.Fire<EventArgs>(_onCanceled, this, EventArgs.Empty);
        }

        /// <summary>
        /// Records the error text with the localized prefix, sets the process status to Aborted and
        /// raises MaintenanceFinished with both flags false. It does not stop the poller itself;
        /// the update handler calls CancelIntern before this for that purpose.
        /// </summary>
        protected void SignalError(string errorDescription)
        {
            _system.UpdatesCollector.UpdatesPrinterEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);
            _system.UpdatesCollector.UpdatesPrintStatusEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent);

            _stateData.CaliProcessError = string.Format(QUARORIO.Localized.Resources.Properties.Resources.AutoCaliWizardErrorPrefix, errorDescription);
            _stateData.CalibrationProcessStatus = CaliProcessStatus.Aborted;
            
            EventsHelper.Fire<MaintenanceFinishedEventArgs>(_maintenanceFinished, this, new MaintenanceFinishedEventArgs(false, false));
        } 

        #endregion

        #region private methods

        /// <summary>
        /// Uses only the first entry of the printer's maintenance list. With no printer, no
        /// maintenance support or an empty list, MaintenanceFinished fires at once with (false,
        /// true). If RunMaintenance returns false, it fires with (false, false). Otherwise
        /// completion comes later, either from the poller or after the fixed wait.
        /// </summary>
        private IQuarorioResult PrinterMaintenance()
        {
            if(null == _printer)
            {
                QuarorioResultFactory.GetErrorFromException(
                    new ArgumentNullException( ARGUMENTNULL_STR));
            }

            // Progress indicator
            _stateData.PreCaliIterationStatus = AutoCalibrationStates.Maintenance;
            _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

            PrinterMaintenanceBase maintenance = null;
            if ((null != _printer) && _printer.IsMaintenanceSupported())
                {
                    List<PrinterMaintenanceBase> maintenanceList = _printer.MaintenanceList;
                    if ((null != maintenanceList) && (0 < maintenanceList.Count))
                    {
                        maintenance = maintenanceList[0];
                    }
                }

                if (null == maintenance)
                {
                    EventsHelper.Fire<MaintenanceFinishedEventArgs>(_maintenanceFinished, this, new MaintenanceFinishedEventArgs(false, true));
                    return QuarorioResultFactory.GetSuccess();
                }

                if (false == maintenance.RunMaintenance(_maintenanceFct))
                {
                    EventsHelper.Fire<MaintenanceFinishedEventArgs>(_maintenanceFinished, this, new MaintenanceFinishedEventArgs(false, false));
                    return QuarorioResultFactory.GetSuccess();
                }

                // Start polling the printer status
                if ((_printer.Model.IsBiDirPrinter()) && (null != _printer.CurrentConnection) && (_printer.CurrentConnection.ConnectType == ConnectionType.ETHERNET))
                {
                    // On this path the poller thread reports completion, so this method returns
                    // right away.
                    StartWorker();
                }
                // Some printer manufacturer do not support polling via CoPrint for some print actions, at least for now. Hence
                // we should wait for some time here before fire the maintenance result.
                else
                {
                    // Blocks the calling thread for 20 seconds before reporting completion with
                    // (false, true).
                    Thread.Sleep(20000);
                    EventsHelper.Fire<MaintenanceFinishedEventArgs>(_maintenanceFinished, this, new MaintenanceFinishedEventArgs(false, true));
                }
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion

        #region Events
        /// <summary>
        /// Runs on the _printerSync thread. A call from any other thread is re-posted with
        /// BeginInvoke and then returns, so the checks below run only once, on that thread.
        /// </summary>
        private void UpdatesCollector_UpdatesPrinterEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                //  A change of a printer or a print status was reported. 
                if (_printerSync.InvokeRequired)
                {
                    _printerSync.BeginInvoke(
                        new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent),
                                new object[] { updateIDs, fullRefresh });
                    return;
                }
                //  update for our printer?
                foreach (UpdateItem updateID in updateIDs)
                {
                    // Acts only on a status update for this printer while the wizard's displayed
                    // status is Error.
                    if (updateID.ID == _printer.PrinterID &&
                        (updateID.Action & UpdatesCollectorConsts.cUpdateStatus) == UpdatesCollectorConsts.cUpdateStatus &&
                        _stateData.DisplaySettings.PrinterStatus == QueueStatus.Error)
                    {
                        // we may get a false positive because the status update is sent by the PPK to jss before the error is written
                        // hence wait a moment to see if the error status persists
                        Thread.Sleep(1000);
                        // After the first one-second wait, the status is checked up to three more
                        // times one second apart, so a persisting error is confirmed after about
                        // four seconds. Any reading other than Error ends the loop early, and the
                        // step goes on.
                        for (int i = 0; i < 3; i++)
                        {
                            if (_stateData.DisplaySettings.PrinterStatus != QueueStatus.Error)
                            {
                                break;
                            }
                            Thread.Sleep(1000);
                        }
                        if (_stateData.DisplaySettings.PrinterStatus == QueueStatus.Error)
                        {
                            // Cancels before signalling, so the poller is stopped and OnCanceled
                            // is raised before MaintenanceFinished reports the failure.
                            CancelIntern();
                            SignalError(_stateData.DisplaySettings.PrinterErrorMessage);

                        }
                    }
                }
            }
            catch (System.ObjectDisposedException)
            {
            }
            catch (TargetInvocationException)
            {
            }
        }
        #endregion

        #region Worker thread methods

        /// <summary>
        /// Clears the end flag before starting so that an earlier StopWorker does not end the new
        /// poller at once. The thread copies the caller's cultures so that handlers it invokes
        /// format text the same way as the caller.
        /// </summary>
        public bool StartWorker()
        {
            _endFLG = false;
            _workerThread = new Thread(new ThreadStart(WorkerThread));
            _workerThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            _workerThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            _workerThread.Name = ACW_MAINTENANCE_WORKER_STR;
            _workerThread.Start();

            return true;
        }

        /// <summary>
        /// Sets the end flag, which the poller reads about once per second, then waits up to 5000
        /// ms for the thread to exit. The thread reference is dropped even if the thread is still
        /// alive after that timeout.
        /// </summary>
        public bool StopWorker()
        {
            // Stop thread
            _endFLG = true;

            if (null != _workerThread)
            {
                if (_workerThread.IsAlive)
                {
                    _workerThread.Join(5000);
                }
                _workerThread = null;
            }

            return true;
        }

        /// <summary>
        /// Thread method polling the printer status while the maintenance is running
        /// </summary>
        private void WorkerThread()
        {
            // Counts one-second sleeps. The poller gives up and reports completion once the
            // counter passes 600, which is about ten minutes.
            const int MAINTENANCE_TIMEOUT = 600;
            int i = 0;
            // Starting from Idle means an Idle status seen at the first check does not count; the
            // printer must be seen in another state and then back at Idle. Example: the readings
            // Idle, Busy, Idle fire the event on the third check.
            PrinterStatusEnum prev_prstat = PrinterStatusEnum.Idle;
            while (false == _endFLG)
            {
                // Check printer status and wait
                if (((_printer.PrintStatus == PrinterStatusEnum.Idle) && (_printer.PrintStatus != prev_prstat)) || (i > MAINTENANCE_TIMEOUT))
                {
                    EventsHelper.Fire<MaintenanceFinishedEventArgs>(_maintenanceFinished, this, new MaintenanceFinishedEventArgs(false, true));
                    return;
                }
                prev_prstat = _printer.PrintStatus;
                Thread.Sleep(1000);    // Check all second
                i++;                // to check for the timeout
            }
        }

        #endregion Worker thread methods
        private QUARORIO.CPTypes.System.ICPSystem _system;
        private MaintenanceFunctions _maintenanceFct;
        private PrinterBase _printer;
        
        protected QUARORIO.Synchronizer.Synchronizer _jobSync;
        protected QUARORIO.Synchronizer.Synchronizer _printerSync;
        protected AutoCaliWizardData _stateData;

        // Auto cal states
        protected event EventHandler<EventArgs> _onCanceled;
        /// <summary>
        /// These are the backing delegates for the public events. EventsHelper.Fire raises them on
        /// whichever thread calls it, which may be the poller, the _printerSync thread or the
        /// thread that started maintenance.
        /// </summary>
        protected event EventHandler<MaintenanceFinishedEventArgs> _maintenanceFinished;

        // Poller ------------
        private Thread _workerThread;
        // Flags for worker thread
        private bool _endFLG;
        /// <summary>
        /// Serializes the StopWorker calls made through CancelIntern.
        /// </summary>
        private readonly object _workerLock = new object();
        //-------------------

    }
}
