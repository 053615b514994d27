/*
 * Runs the pre-check of an automatic printer calibration. When a settings flag asks for it, the
 * whole print, dry and measure cycle is only simulated; otherwise a calibration-check print job is
 * created and followed through system update events until a measured average delta E can be judged
 * against a threshold. StartPreCheck stores the wizard state and both synchronizers, subscribes
 * the handlers and calls PrinterPreCheckChart, which validates the printer maintenance settings
 * and builds the job through CreateParams. The job, printer, progress and measurement handlers
 * move onto their synchronizer, update the shared AutoCaliWizardData, and end the step by
 * unsubscribing and raising PreCheckFinished with a pass or fail value. _currentJob is shared
 * between handlers under _jobLock, and StartPreCheck must run first because the handlers read
 * _jobSync, _printerSync and _stateData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using System.Text;
using System.Threading;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;
using QUARORIO.DeviceCalibration;
using QUARORIO.Printers;
using QUARORIO.Shared.Measurement;
using QUARORIO.Tools;
using Task = System.Threading.Tasks.Task;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Instances are built only through the static Create factory, because the constructor is
    /// private; one instance follows at most one pre-check job at a time through _currentJob.
    /// </summary>
    [Log("AutoCaliWizard")]
    class AutoCaliPreCheckStep : TraceBase<AutoCaliPreCheckStep>, IAutoCaliPreCheckStep
    {
        #region Definition
        /// <summary>
        /// Message for the argument-null error built when no printer was supplied.
        /// </summary>
        private const string ARGUMENTNULL_STR = "Some arguments are null (AutoCaliPreCheckStep)";
        /// <summary>
        /// The system.
        /// </summary>
        private ICPSystem _system;
        /// <summary>
        /// The printer.
        /// </summary>
        private PrinterBase _printer;

        /// <summary>
        /// The printer cali id
        /// </summary>
        private Guid _printerCaliID;

        /// <summary>
        /// The internal Threshold
        /// stores the Threshold of the PrintCheck Chart
        /// </summary>
        private double _precheckThreshold;

        private const string ACW_PRECHECK_WORKER_STR = "ACW PreCheck PrintStatus Poller";

        /// <summary>
        /// Upper bound for the configured threshold; ValidateAutoCaliPreCheck rejects any threshold
        /// above 4.0.
        /// </summary>
        private const double MAX_AUTOCALI_PRECHECK = 4.0;

        /// <summary>
        /// Lower bound used twice: a configured threshold below 0.1 is rejected, and a measured
        /// delta E below 0.1 never passes, so a measured value of 0.05 fails even under a threshold
        /// of 2.5.
        /// </summary>
        private const double MIN_AUTOCALI_PRECHECK = 0.1;

        #endregion
        /// <summary>
        /// Backing delegate for PreCheckFinished; the second constructor argument of the event args
        /// carries whether the pre-check passed.
        /// </summary>
        protected event EventHandler<PreCheckFinishedEventArgs> _precheckFinished;

        /// <summary>
        /// Returns an error result and leaves precheckStep null only when system is null; a null
        /// printer is accepted here and is handled later by PrinterPreCheckChart, which reports
        /// "not passed" through the event.
        /// </summary>
        public static IQuarorioResult Create(PrinterBase printer, out IAutoCaliPreCheckStep precheckStep, Guid PrinterCaliID,
                                        ICPSystem system)
        {
            precheckStep = null;
            if (system == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException());
            precheckStep = new AutoCaliPreCheckStep(printer, system, PrinterCaliID);
            if (precheckStep == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentNullException("Can't create autocali-precheck step"));
            return QuarorioResultFactory.GetSuccess();
        }

        #region AutoCaliPreCheckStep Members

        /// <summary>
        /// Used by UpdateJobStatus when the job's print status cannot be read from the database or
        /// comes back negative.
        /// </summary>
        protected const string FALIED_TO_GET_JOB_DATA_FROM_DB_STR = "Internal error: Failed to retrieve job data from DB!";
        /// <summary>
        /// Only stores the collaborators; no event subscription happens until StartPreCheck runs.
        /// </summary>
        private AutoCaliPreCheckStep(
            PrinterBase printer,
            ICPSystem system,
            Guid PrinterCaliID)
        {
            _printer = printer;
            _system = system;
            _printerCaliID = PrinterCaliID;
        }

        /// <summary>
        /// Entry point of the step. On the dummy path the call blocks for the whole simulation and
        /// fires PreCheckFinished before returning; on the real path it returns once the job
        /// exists, and the outcome arrives later through the subscribed handlers.
        /// </summary>
        public IQuarorioResult StartPreCheck(AutoCaliWizardData stateData, QUARORIO.Synchronizer.Synchronizer jobSync, QUARORIO.Synchronizer.Synchronizer printerSync)
        {
            // Builds a tiny XML payload holding one empty Calibration element, used only as the
            // data of the tracking event below.
            StringBuilder eventStatistics = new StringBuilder();
            using (XmlWriter wrt = XmlWriter.Create(eventStatistics))
            {
                wrt.WriteStartElement("Calibration");
                wrt.WriteEndElement();
            }

            // Sends the start-of-pre-check tracking event before either path is chosen, so both
            // the dummy and the real run report it.
            _system.Revulytics.TrackEvent(
            QUARORIO.CP.Revulytics.EventGroup.Calibration,
            QUARORIO.CP.Revulytics.EventName.StartPreCheck,
            eventStatistics.ToString());

            // The handlers check these synchronizers on every event to move work onto the right
            // thread, so they must be set before any subscription below.
            _jobSync = jobSync;
            _printerSync = printerSync;

            _stateData = stateData;

            //if this is just a dummy, we will not wait for anything to come back from the DB, or wait for the printer...
            if (QUARORIO.CP.Properties.Settings.Default.ACW_PreCheckDummy)
            {
                // Each DummyPrintDryMeasure call sleeps 15 seconds in total (four 2000 ms waits
                // plus 35 steps of 200 ms), so with the 2 second pause between the calls the dummy
                // path blocks the calling thread for about 32 seconds.
                DummyPrintDryMeasure(_stateData);
                _stateData.PreCaliIterationStatus = AutoCalibrationStates.Calculating;
                _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;


                Thread.Sleep(2000);
                DummyPrintDryMeasure(_stateData);

                // The pass or fail result of the dummy run comes from a second setting, while the
                // delta value is fixed at 1.0.
                bool accepted = QUARORIO.CP.Properties.Settings.Default.ACW_PassPreCheckDummy;

                double avrgDeltaDummy = 1.0;

                _stateData.AutoCaliPreCheckAvrgDelta = avrgDeltaDummy;
                _stateData.IsAutoCaliPreCheckBelowThreshold = accepted;

                // The completion notice is sent before CalFinished is set, which is the same order
                // the real measurement handler uses.
                _stateData.NotifyIterationComplete();

                if(accepted)
                    _stateData.CalibrationProcessStatus = CaliProcessStatus.CalFinished;

                // Reports the dummy result the same way the real path does, so listeners need no
                // separate handling for simulation.
                EventsHelper.Fire(_precheckFinished, this, new PreCheckFinishedEventArgs(false, accepted));
  
                return QuarorioResultFactory.GetSuccess();
            }

            // Removing every handler first keeps a second StartPreCheck call from subscribing them
            // twice; removing a handler that is not attached is a no-op for C# events. The
            // print-status event is routed to the same handler as printer updates.
            _system.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
            _system.UpdatesCollector.UpdatesPrinterEvent -= UpdatesCollector_UpdatesPrinterEvent;
            _system.UpdatesCollector.UpdatesPrintStatusEvent -= UpdatesCollector_UpdatesPrinterEvent;
            _system.UpdatesCollector.UpdatesMeasureResultEvent -= UpdatesCollector_UpdatesMeasureResultEvent;
            _system.JobProgressTracker.UpdateJobProgressEvent -= JobProgressTracker_UpdateJobProgressEvent;
            _system.UpdatesCollector.UpdatesJobsEvent += UpdatesCollector_UpdatesJobsEvent;
            _system.UpdatesCollector.UpdatesPrinterEvent += UpdatesCollector_UpdatesPrinterEvent;
            _system.UpdatesCollector.UpdatesPrintStatusEvent += UpdatesCollector_UpdatesPrinterEvent;
            _system.UpdatesCollector.UpdatesMeasureResultEvent += UpdatesCollector_UpdatesMeasureResultEvent;
            _system.JobProgressTracker.UpdateJobProgressEvent += JobProgressTracker_UpdateJobProgressEvent;
            // The returned result only tells whether the job could be created; pass or fail is
            // delivered later through PreCheckFinished.
            return PrinterPreCheckChart();
        }

        /// <summary>
        /// Handlers added through the interface are kept in _onCanceled.
        /// </summary>
        event EventHandler<EventArgs> IAutoCaliPreCheckStep.OnCanceled
        {
            add { _onCanceled += value; }
            remove { _onCanceled -= value; }
        }

        public event EventHandler<PreCheckFinishedEventArgs> PreCheckFinished
        {
            add { this._precheckFinished += value; }
            remove { this._precheckFinished -= value; }
        }
        
        /// <summary>
        /// Cancels the database job and detaches all handlers, but does not raise PreCheckFinished
        /// itself.
        /// </summary>
        public void Cancel()
        {
            CancelCurrentPrintJob();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Printer pre check and printing its result
        /// </summary>
        /// <returns></returns>
        private IQuarorioResult PrinterPreCheckChart()
        {
            // Stays a success unless job creation fails or an exception is caught.
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            //Step 3
            try
            {
                LogLine("printing autocali pre-check chart...");
                if (_printer == null)
                    QuarorioResultFactory.GetErrorFromException(new ArgumentNullException(ARGUMENTNULL_STR));
                {
                    // The UI shows a marquee "sending data" state while maintenance settings are
                    // read and the job is created.
                    _stateData.PreCaliIterationStatus = AutoCalibrationStates.SendingData;
                    _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

                    // Only the first entry of the printer's maintenance list is used to decide
                    // whether a pre-check is possible.
                    PrinterMaintenanceBase maint = null;
                    if (_printer != null && _printer.IsMaintenanceSupported())
                    {
                        var settingsList = _printer.MaintenanceList;
                        if (settingsList != null && settingsList.Count > 0)
                            maint = settingsList[0];
                    }
                    // A missing maintenance entry is not treated as an error: the method returns
                    // success and the "not passed" outcome goes out only through the event.
                    if (maint == null)
                    {
                        EventsHelper.Fire(_precheckFinished, this, new PreCheckFinishedEventArgs(false, false));
                        return QuarorioResultFactory.GetSuccess();
                    }

                    // Besides checking, ValidateAutoCaliPreCheck stores _precheckThreshold, which
                    // the measurement handler later compares against, so this call must come
                    // before the job is created.
                    if (!ValidateAutoCaliPreCheck(maint))
                    {
                        EventsHelper.Fire(_precheckFinished, this, new PreCheckFinishedEventArgs(false, false)); //unable to proceed to perform AutoCaliPreCheck
                        return QuarorioResultFactory.GetSuccess();
                    }

                    // CreateParams returns null whenever any lookup in its chain fails.
                    var jobParams = CreateParams(_printerCaliID, _stateData.CaliSWFilter);

                    // Without job parameters the step reports "not passed" through the event.
                    if (jobParams == null)
                    {
                        EventsHelper.Fire(_precheckFinished, this, new PreCheckFinishedEventArgs(false, false));
                        return QuarorioResultFactory.GetSuccess();
                    }

                    List<IJob> jobs;
                    // Exactly one job is expected; zero or several jobs both end up in the else
                    // branch below.
                    result = _system.JobManager.NewJobs(jobParams, out jobs);
                    if (jobs != null && jobs.Count == 1)
                    {
                        // The job, progress and cancel handlers only act on updates whose ID
                        // matches this job.
                        _currentJob = jobs[0];
                    }
                    else
                    {
                        LogLine("Error: Pre-check created more than one jobs.");
                        // A failed creation goes back to the caller as an error; otherwise the
                        // step reports "not passed" through the event.
                        if (result.Succeeded)
                            EventsHelper.Fire(_precheckFinished, this, new PreCheckFinishedEventArgs(false, false));
                        return result;
                    }
                    // From here on the step waits for update events; nothing else runs in this
                    // method.
                    LogLine(result.Succeeded ? "new print job created" : "ERROR: failed to create pre-check chart job!");
                }
            }
            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
                // An exception is logged and returned as an error result without raising
                // PreCheckFinished, so callers must watch both the return value and the event.
                LogLine(string.Format("Exception in PrinterPreCheckChart(): {0}, full info: {1}", ex.Message, ex.ToString()));
                result = QuarorioResultFactory.GetErrorFromException(ex);
            }
            // Returns the job creation result, or the error when an exception was caught.
            return result;
            
        }

        /// <summary>
        /// Builds the calibration-check job parameters from the printer calibration, the database
        /// checker settings or the defaults, and the binding ID. Any failed lookup returns null,
        /// which the caller reports as "not passed".
        /// </summary>
        private CaliCheckJobCreatorParam CreateParams(Guid printerCaliId, StandardProofControlFilter stdProofCntlFilter)
        {
            PrinterCali printerCalibration;
            // get the printer cali
            var result = _system.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(printerCaliId, out printerCalibration);

            // Logs the lookup result only when it failed.
            Logging.LogIf(!result.Succeeded, result);
            if (!result.Succeeded)
                return null;
            // A successful lookup can still leave printerCalibration null, which is treated as a
            // failure.
            if (printerCalibration == null)
            {
                Trace(TraceLevels.Error, "wrong amount if found printer calis");
                return null;
            }
            // An outdated calibration produces no check at all, so the caller reports "not
            // passed".
            if (printerCalibration.CalibrationOutdated)
            {
                Trace(TraceLevels.Warning, "No automatic calibration check because there is no valid calibration");
                return null;
            }

            CaliCheckSettings settings = null;
            // A false return means the database read failed; a true return with null settings
            // means none are stored, and defaults are built below.
            if (!_system.SystemDB.DBGUI.GetCaliStripCheckerSettings(printerCalibration.Printer, out settings))
            {
                Trace(TraceLevels.Error, "get cali checker settings for this printer failed");
                return null;
            }

            // The printer is fetched from the pool by the calibration's printer ID rather than
            // taken from _printer, and this instance drives the defaults, the binding lookup and
            // the V2 decision.
            PrinterBase printer = _system.SystemPools.PrinterPool.GetPrinter(printerCalibration.Printer);

            if (printer == null)
                return null;

            // cali check of single printer
            if (settings == null)  // if settings are not available
            {
                // CreateWithDefaults returns null when no usable calibration rules or measurement
                // devices exist, and Settings is then null in the parameters.
                settings = CreateWithDefaults(printer, printerCalibration.CaliContainerDetail, printerCalibration.ID, _system.SystemPools);
            }

            // Stays Guid.Empty if no container or master binding is found.
            Guid bindingId = Guid.Empty;
            GetBindingInforamtion(printer, printerCalibration.CaliContainerDetail, ref bindingId);

            // IsCaliCheckV2 is true only when the printer's instance measurement device is the
            // internal device type named in the comparison.
            var param = new CaliCheckJobCreatorParam
            {
                Settings = settings,
                CaliContainerDetail = printerCalibration.CaliContainerDetail,
                CalibrationSetBindingID = bindingId,
                SoftWareFilter = stdProofCntlFilter,
                // if the EPSON ILS 30 cali bitmap is available a CaliCheckV2 should be performed (only available for Epson XP5100)
                IsCaliCheckV2 = (printer as IInternalMeasDevPrinter).PrinterInstanceMeasDev == MeasurementDeviceType.EpsonIls30Internal
            };

            // set the Fileinformation for CaliCheckV2 if available in the database
            // find cali bitmap file information that should be available in the database has been installed
            PageSelectionInfo psi = null;

            // The bitmap file is added only for V2 checks and only when a matching chart was
            // found; FileList is keyed by file name.
            if (param.IsCaliCheckV2 && TryGetFiles(out psi))
            {
                param.FileList.Add(psi.FileName, psi);
            }

            return param;
        }

        /// <summary>
        /// Starts from fixed defaults (10 jobs between checks enabled, a 24 hour interval defined
        /// but disabled, and delta limits of 2 and 5 all disabled), then overrides them from the
        /// calibration container's rules and picks a measurement device and strip. Returns null if
        /// the container, its rules or any suitable measurement device is missing.
        /// </summary>
        private CaliCheckSettings CreateWithDefaults(PrinterBase printer, Guid caliDetailID, Guid printerCaliID, ICPSystemPools cpPools)
        {
            var settings = new CaliCheckSettings(printer.PrinterID)
            {
                NumberOfHoursBeforeNextCaliCheck = 24,
                NumberOfHoursBeforeNextCaliCheckInUse = false,
                NumberOfJobsBeforeNextCaliCheck = 10,
                NumberOfJobsBeforeNextCaliCheckInUse = true,
                SchedulerEnabled = false,
                DeltaEAverageInUse = false,
                DeltaEMaxInUse = false,
                DeltaLAverageInUse = false,
                DeltaLMaxInUse = false,
                DeltaEAverage = 2,
                DeltaEMax = 5,
                DeltaLAverage = 2,
                DeltaLMax = 5
            };

            // The container is looked up by the calibration detail ID passed in.
            CaliContainer caliContainer = cpPools.CaliContainers.GetCaliContainerDetail(caliDetailID);
            TraceIf(caliContainer == null, TraceLevels.Error, "Failed to get cali container for detail ID.");

            if (caliContainer == null)
            {
                return null;
            }

            // An empty rules string returns null in the else branch, so pure defaults are never
            // handed back.
            if (!string.IsNullOrEmpty(caliContainer.CalibrationRules))
            {
                ICalibrationRules rules = caliContainer.GetCalibrationRules();

                // Each rule replaces both the value and its in-use flag only when that rule is
                // marked as specified; unspecified rules keep the defaults above.
                if (rules.AverageDeltaESpecified)
                {
                    settings.DeltaEAverage = rules.AverageDeltaE;
                    settings.DeltaEAverageInUse = rules.UseAverageDeltaE;
                }

                if (rules.MaxDeltaESpecified)
                {
                    settings.DeltaEMax = rules.MaxDeltaE;
                    settings.DeltaEMaxInUse = rules.UseMaxDeltaE;
                }

                if (rules.AverageDeltaLSpecified)
                {
                    settings.DeltaLAverage = rules.AverageDeltaL;
                    settings.DeltaLAverageInUse = rules.UseAverageDeltaL;
                }

                if (rules.MaxDeltaLSpecified)
                {
                    settings.DeltaLMax = rules.MaxDeltaL;
                    settings.DeltaLMaxInUse = rules.UseMaxDeltaL;
                }
            }
            else
            {
                return null;
            }

            // Maps measurement device IDs to the strip names each device can measure for this
            // printer's device type; an empty or null map gives no settings.
            var measDevGuidToStrip4MeasDevBinding = cpPools.MeasurementDevicePool.GetMeasDevicesForPrinterWithCaliStrip(printer.Model.PrinterTypeMeasDev, cpPools.StripPool);
            if (measDevGuidToStrip4MeasDevBinding == null || measDevGuidToStrip4MeasDevBinding.Count == 0)
                return null;            


            settings.PrinterCaliID = printerCaliID;

            // If there is already the user defined strip for this printer use it, if not supported by current measuerement devices, set the proper one
            Guid measurementDevice = cpPools.MeasurementDevicePool.GetID(printer.Model.PrinterTypeMeasDev);
            // Example: if the printer's own device ID is a key of the map, it is used; otherwise
            // the first key in the map's enumeration order is taken.
            Guid measDevGuidToUse;
            if (measDevGuidToStrip4MeasDevBinding.ContainsKey(measurementDevice))
                measDevGuidToUse = measurementDevice;
            else
            {
                // The map was checked above to be non-empty, so MoveNext finds at least one key.
                System.Collections.IEnumerator preferredStrips = measDevGuidToStrip4MeasDevBinding.Keys.GetEnumerator();
                bool x = preferredStrips.MoveNext();
                measDevGuidToUse = (Guid)preferredStrips.Current;
            }
            settings.MeasurementDeviceID = measDevGuidToUse;
            // The first strip name listed for the chosen device becomes the strip type.
            settings.StripTypeName = measDevGuidToStrip4MeasDevBinding[measDevGuidToUse][0];
            settings.InUse = true;

            return settings;
        }

        /// <summary>
        /// Writes the ID of the master binding that matches the printer type and loaded paper type,
        /// or Guid.Empty when the container or the binding is missing.
        /// </summary>
        private void GetBindingInforamtion(PrinterBase printer, Guid caliContainerDetailID, ref Guid bindingID)
        {
            // Get binding id
            CaliContainer dList = _system.SystemPools.CaliContainers.GetCaliContainerDetail(caliContainerDetailID);
            if (dList == null)
            {
                bindingID = Guid.Empty;
                return;
            }
            // The master binding depends on both the printer type and the paper type of the
            // currently loaded media.
            var cntnrMaster = dList.GetMasterBinding(printer.PrinterTypeID, printer.Media.PaperType);
            if (cntnrMaster == null)
            {
                bindingID = Guid.Empty;
                return;
            }
            bindingID = cntnrMaster.ID;
        }

        /// <summary>
        /// Looks for a target chart of the calibration bitmap kind and describes its first page as
        /// a one-page, one-copy print file. Returns false when no chart matches or the chart cannot
        /// be loaded.
        /// </summary>
        private bool TryGetFiles(out PageSelectionInfo psi)
        {
            psi = null;
            // The three filters below narrow the list by database ID, then by manufacturer and by
            // target type, both compared case-insensitively.
            List<QUARORIO.CPTypes.CustomStrip4PrinterMeasureDevice.ChartDataXMLEntry> charts = _system.SystemPools.ChartsRepository.Get(ChartType.Target); // get targets only
            charts = charts.FindAll(c => c.DatabaseID == Guid.Empty);  // remove system target
            charts = charts.FindAll(c => c.Manufacturer.Equals("Epson_ILS30", StringComparison.InvariantCultureIgnoreCase));
            charts = charts.FindAll(c => c.TargetType.Equals("CalibrationBitmap", StringComparison.InvariantCultureIgnoreCase));   // only CalibrationBitmap
            if (charts.Count == 0)
            {
                return false;
            }
            IMeasureableChart chart = null;
            // Only the first remaining chart is used when several match.
            var result = _system.SystemPools.ChartsRepository.GetChart(charts[0].ID.Value, out chart);
            if (!result.Succeeded)
            {
                return false;
            }
            // Only the first page of the chart is printed.
            var fileName = chart.Pages[0].AbsoluteChartFileName;
            // The file type is the extension without its dot in upper case, so "chart.tif" gives
            // "TIF".
            psi = new PageSelectionInfo() { FileName = fileName, FileType = Path.GetExtension(fileName).Trim('.').ToUpper(), NumberOfPages = 1, Copies = 1 };
            return true;
        }

        /// <summary>
        /// Detaches all five handlers under _jobLock so no job update is processed during
        /// cancellation, then cancels the current job in the database if one exists.
        /// </summary>
        protected void CancelCurrentPrintJob()
        {
            lock (_jobLock)
            {
                _system.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
                _system.UpdatesCollector.UpdatesPrinterEvent -= UpdatesCollector_UpdatesPrinterEvent;
                _system.UpdatesCollector.UpdatesPrintStatusEvent -= UpdatesCollector_UpdatesPrinterEvent;
                _system.UpdatesCollector.UpdatesMeasureResultEvent -= UpdatesCollector_UpdatesMeasureResultEvent;
                _system.JobProgressTracker.UpdateJobProgressEvent -= JobProgressTracker_UpdateJobProgressEvent;

                // Without a job only the handlers are detached.
                if (_currentJob == null)
                    return;

                Trace(TraceLevels.Verbose, "Cancel Job: " + _currentJob.Name);
                // Cancellation goes through the database by job ID; the resulting job update will
                // no longer reach this step because the handlers are already removed.
                _system.SystemDB.DBGUI.CancelJob(_currentJob.ID);
            }
        }

        /// <summary>
        /// Validates the set Pre-Check Parameters
        /// </summary>
        /// <returns></returns>
        private bool ValidateAutoCaliPreCheck(PrinterMaintenanceBase epsonSettings)
        {
            // Maintenance of the first type is accepted only if the pre-check is enabled and its
            // threshold lies in range; for example 2.5 passes, while 0.05 or 4.5 do not.
            Ex900Maintenance ex900Maint = epsonSettings as Ex900Maintenance;
            if (ex900Maint != null && ex900Maint.AutoCaliEnableCaliPreCheck)
            {
                _precheckThreshold = ex900Maint.AutoCaliPreCheckThreshold;

                if (_precheckThreshold >= MIN_AUTOCALI_PRECHECK && _precheckThreshold <= MAX_AUTOCALI_PRECHECK)
                    return true;
            }

            // A failed first check falls through to the second maintenance type; settings of
            // neither type, or with the pre-check disabled, return false.
            ESCPx500Maintenance ex3500Maint = epsonSettings as ESCPx500Maintenance;
            if (ex3500Maint != null && ex3500Maint.AutoCaliEnableCaliPreCheck)
            {
                _precheckThreshold = ex3500Maint.AutoCaliPreCheckThreshold;

                if (_precheckThreshold >= MIN_AUTOCALI_PRECHECK && _precheckThreshold <= MAX_AUTOCALI_PRECHECK)
                    return true;
            }            

            return false;
        }

        /// <summary>
        /// Drives the UI through the same stages as a real run (sending, printing, drying,
        /// preparing, measuring), moving progress in 10 percent steps every DUMMY_STEP_TIME, for
        /// about 15 seconds in total.
        /// </summary>
        private void DummyPrintDryMeasure(AutoCaliWizardData stateData)
        {
            stateData.PreCaliIterationStatus = AutoCalibrationStates.SendingData;
            stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

            Thread.Sleep(2000);

            stateData.CurrentProgressHint = ProgressHint.RegularStyle;
            stateData.CurrentProgress = 10;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 20;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 30;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 40;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 50;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 60;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 70;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 80;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 90;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 100;

            //SendDataToPrinter
            Thread.Sleep(DUMMY_STEP_TIME);
            // The live printing stage restarts progress at 70 instead of 0.
            stateData.PreCaliIterationStatus = AutoCalibrationStates.LivePrinting;
            stateData.CurrentProgress = 70;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 80;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 90;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 100;

            //DryingDataAfterPrint
            Thread.Sleep(DUMMY_STEP_TIME);
            // Drying starts with a 2 second marquee phase before the regular progress steps.
            stateData.PreCaliIterationStatus = AutoCalibrationStates.Drying;
            stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

            Thread.Sleep(2000);
            stateData.CurrentProgressHint = ProgressHint.RegularStyle;
            stateData.CurrentProgress = 10;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 20;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 30;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 40;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 50;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 60;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 70;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 80;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 90;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 100;

            //SendDataToMeasuringDevice
            Thread.Sleep(DUMMY_STEP_TIME);
            // Preparing for measurement shows only a marquee phase followed by a jump to 100.
            stateData.PreCaliIterationStatus = AutoCalibrationStates.PreparingForMeasurement;
            stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

            Thread.Sleep(2000);
            stateData.CurrentProgressHint = ProgressHint.RegularStyle;
            stateData.CurrentProgress = 100;

            //MeasuringData
            Thread.Sleep(DUMMY_STEP_TIME);
            // Measuring repeats the 10 to 100 pattern; the final sleep pauses before returning.
            stateData.PreCaliIterationStatus = AutoCalibrationStates.Measuring;
            stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;

            Thread.Sleep(2000);
            stateData.CurrentProgressHint = ProgressHint.RegularStyle;
            stateData.CurrentProgress = 10;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 20;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 30;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 40;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 50;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 60;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 70;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 80;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 90;

            Thread.Sleep(DUMMY_STEP_TIME);
            stateData.CurrentProgress = 100;

            Thread.Sleep(DUMMY_STEP_TIME);
        }

        #endregion

        #region Route events

        /// <summary>
        /// The Synchronized attribute locks the instance, so log lines from handlers on different
        /// threads are written one at a time. Each line is prefixed with the printer ID and the job
        /// ID, or Guid.Empty when either is missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void LogLine(string message)
        {
            string logMessage = string.Format(
                "{0} {1} {2}",
                _printer == null ? Guid.Empty : _printer.PrinterID,
                _currentJob == null ? Guid.Empty : _currentJob.ID,
                message);

            Trace(TraceLevels.Verbose, logMessage);
        }

        /// <summary>
        /// Updates the collector updates measure result event.
        /// </summary>
        /// <param name="updateIDs">The update i ds.</param>
        /// <param name="fullRefresh">if set to <c>true</c> [full refresh].</param>
        private void UpdatesCollector_UpdatesMeasureResultEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                bool bPassRange = false;
                StringBuilder buffer = new StringBuilder();
                // Events raised on other threads are re-posted onto the job synchronizer, and this
                // call returns at once.
                if (_jobSync.InvokeRequired)
                {
                    _jobSync.BeginInvoke(new UpdatesDelegate(UpdatesCollector_UpdatesMeasureResultEvent),
                                         new object[] { updateIDs, fullRefresh });
                    return;
                }
                LogLine("Received DB measurement results event");
                // The handler sleeps 5 seconds on the synchronizer thread before reading the
                // database.
                int dbRetryTimeInMils = 5000;
                Thread.Sleep(dbRetryTimeInMils);

                // Only the first update item whose evaluation gives exactly one result XML is
                // used; the break below stops the loop after it.
                foreach (UpdateItem updateItem in updateIDs)
                {
                    try
                    {

                        Guid stripID;
                        Guid measurementFrameID;
                        byte[] rawData;
                        // Loads the strip and measurement frame IDs needed to look up the
                        // evaluation.
                        bool success = _system.SystemDB.DBProcessing.GetMeasurementResult(updateItem.ID, out measurementFrameID, out stripID, out rawData);
                        if (!success)
                        {
                            LogLine("Failed to read measurement results from DB!");
                        }
                        else
                        {
                            List<string> resultsXmlList = new List<string>();
                            // Zero or several evaluation results leave this item unused and the
                            // loop moves to the next item.
                            if (ReadEvaluationResults(stripID, measurementFrameID, Guid.Empty, resultsXmlList))
                            {
                                if (resultsXmlList.Count == 1)
                                {
                                    XmlDocument doc = new XmlDocument();
                                    doc.LoadXml(resultsXmlList[0].ToString());
                                    if (doc != null)
                                    {
                                        // A missing Avg_dE node leaves "0", which parses to 0.0
                                        // and therefore fails the MIN_AUTOCALI_PRECHECK check.
                                        string deltaValue = "0";
                                        XmlNode devalue = doc.SelectSingleNode("ProofControlData/Results/Avg_dE");
                                        if (devalue != null)
                                        {
                                            deltaValue = devalue.InnerText.Trim();
                                        }
                                        // XmlConvert parses with invariant rules, so the text must
                                        // use a dot as decimal separator.
                                        double deltaE = XmlConvert.ToDouble(deltaValue);

                                        // Example: with a threshold of 2.5, a measured 1.8 passes,
                                        // 2.7 fails and 0.05 fails because it is under the lower
                                        // bound.
                                        if (MIN_AUTOCALI_PRECHECK <= deltaE && deltaE <= _precheckThreshold)
                                            bPassRange = true;

                                        // The log shows the unrounded value formatted to two
                                        // decimals; the value stored below is rounded separately.
                                        buffer.AppendFormat("Measured AvrgDeltaE value: {0:F2} \n", deltaE);
                                        buffer.AppendFormat("Precheck Threshold value: {0:F2} \n", _precheckThreshold);

                                        // round to 2 decimal
                                        deltaE = Math.Round(deltaE, 2);

                                        // Stores the rounded value, for example 1.8349 becomes
                                        // 1.83.
                                        _stateData.AutoCaliPreCheckAvrgDelta = deltaE;
                                        _stateData.IsAutoCaliPreCheckBelowThreshold = bPassRange;

                                        // send revulytics post dE and PrechckThreshold
                                        StringBuilder wrtr = new StringBuilder();
                                        using (XmlWriter wrt = XmlWriter.Create(wrtr))
                                        {
                                            wrt.WriteStartElement("PreCheck_Calibration");
                                            // The en-US culture keeps a dot as decimal separator
                                            // in the tracked values whatever the machine's
                                            // culture.
                                            wrt.WriteElementString("PreCheckThreshold", _precheckThreshold.ToString(CultureInfo.CreateSpecificCulture("en-US")));
                                            wrt.WriteElementString("AvrgDeltaE", deltaE.ToString(CultureInfo.CreateSpecificCulture("en-US")));
                                            wrt.WriteEndElement();
                                        }
                                        _system.Revulytics.TrackEvent(
                                                QUARORIO.CP.Revulytics.EventGroup.Calibration,
                                                QUARORIO.CP.Revulytics.EventName.PreCheckEvaluation,
                                                wrtr.ToString());

                                    }
                                    else
                                    {
                                        LogLine(string.Format("Error while loading Evalution result."));
                                        SignalJobError("Error while loading Evalution result.");
                                    }
                                    // Stops the loop after the first item that yielded exactly one
                                    // result.
                                    break;
                                }
                            }
                        }
                    }               
                    catch (Exception ex)
                    {
                        // An exception for one item is logged and the loop goes on with the next
                        // item.
                        LogLine(string.Format("Exception in UpdatesCollector_UpdatesMeasureResultEvent(): {0}, full info: {1}", ex.Message, ex.ToString()));
                    }
                }
                // The step finishes after the loop whether or not a value was read; with no usable
                // result bPassRange stays false and the pre-check fails.
                LogLine("evaluating measured values...");
                // Detaching the handlers here keeps later updates from re-entering a finished
                // step.
                _system.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
                _system.UpdatesCollector.UpdatesPrintStatusEvent -= UpdatesCollector_UpdatesPrinterEvent;
                _system.UpdatesCollector.UpdatesMeasureResultEvent -= UpdatesCollector_UpdatesMeasureResultEvent;
                _system.JobProgressTracker.UpdateJobProgressEvent -= JobProgressTracker_UpdateJobProgressEvent;
                // Evaluating is set and the completion notice goes out before CalFinished is set,
                // the same order as the dummy path.
                _stateData.CurrentProgressHint = ProgressHint.InVisible;
                _stateData.PreCaliIterationStatus = AutoCalibrationStates.Evaluating;
                _stateData.NotifyIterationComplete();
                if(bPassRange)
                    _stateData.CalibrationProcessStatus = CaliProcessStatus.CalFinished;


                buffer.AppendFormat("Precheck result: {0}", bPassRange.ToString());
                LogLine(buffer.ToString());

                // The single place on the real path that reports a measured pass or fail.
                EventsHelper.Fire(_precheckFinished, this, new PreCheckFinishedEventArgs(false, bPassRange));
                
            }
            // ReSharper disable once CatchAllClause
            catch (Exception ex)
            {
                // For errors outside the per-item loop, a modal message box is shown on the
                // synchronizer thread before "not passed" is reported.
                LogLine(string.Format("Exception in UpdatesCollector_UpdatesMeasureResultEvent(): {0}, full info: {1}", ex.Message, ex.ToString()));
                string printerName = _system.SystemPools.PrinterPool.GetPrinterName(_currentJob.Printer);
                string message = Resources.AutoCaliWizardPrelinErrorFormat(printerName, ex.ToString());
                MessageBox.Show(message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                EventsHelper.Fire(_precheckFinished, this, new PreCheckFinishedEventArgs(false, false));
            }
        }

        /// <summary>
        /// Reads the evaluation results.
        /// </summary>
        /// <param name="stripId">The strip id.</param>
        /// <param name="frameId">The frame id.</param>
        /// <param name="stdId">The standard id.</param>
        /// <param name="resultsXmlList">The results XML list.</param>
        /// <returns></returns>
        private bool ReadEvaluationResults(Guid stripId, Guid frameId, Guid stdId,
            List<string> resultsXmlList)
        {
            // Stays true on every path that returns, so callers rely on the count of the filled
            // list rather than on this value.
            bool readFromDB = true;
            try
            {
                string[] resultsXmlStr;
                bool success = _system.SystemDB.DBProcessing.GetEvaluationResult(stripId, frameId, stdId, Guid.Empty, out resultsXmlStr);
                if (success && resultsXmlStr != null && resultsXmlStr.Length > 0)
                {
                    // Empty or null entries are skipped, so the caller's "exactly one" check
                    // counts only non-empty XML strings.
                    for (int i = 0; i < resultsXmlStr.GetLength(0); i++)
                    {
                        if (!string.IsNullOrEmpty(resultsXmlStr[i]))
                        {
                            resultsXmlList.Add(resultsXmlStr[i]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so the exception reaches the per-item catch of the
                // measurement handler.
                Logging.LogException(ex);
                throw;
            }

            return readFromDB;
        }

        /// <summary>
        /// Re-posts itself onto the job synchronizer, then handles deletion or modification of the
        /// current job; updates for other jobs are ignored.
        /// </summary>
        private void UpdatesCollector_UpdatesJobsEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            if (_jobSync.InvokeRequired)
            {
                _jobSync.BeginInvoke(new UpdatesDelegate(UpdatesCollector_UpdatesJobsEvent), new object[] { updateIDs, fullRefresh });
                return;
            }

            foreach (UpdateItem item in updateIDs)
            {
                lock (_jobLock)
                {
                    // _jobLock keeps this check consistent with CancelCurrentPrintJob and the
                    // progress handler.
                    if (_currentJob != null && item.ID == _currentJob.ID)
                    {
                        // The flags are tested as bit masks and deletion is checked first, so an
                        // Action of 10 (both 2 and 8 set) is treated as a deletion.
                        if ((item.Action & ACTION_DELETED) == ACTION_DELETED)
                        {
                            SignalJobError(Resources.AutoCaliWizardPrintError_JobDeleted);
                            // After a deletion is signalled, the remaining items of this batch are
                            // skipped.
                            break;
                        }

                        if ((item.Action & ACTION_MODIFIED) == ACTION_MODIFIED)
                        {
                            UpdateJobStatus(item);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Reacts to modifications of this printer while the wizard shows an error status. Disposed
        /// objects and invocation errors from the synchronizer are swallowed, so an update that
        /// arrives after the UI is gone is dropped.
        /// </summary>
        private void UpdatesCollector_UpdatesPrinterEvent(UpdateItem[] updateIDs, bool fullRefresh)
        {
            try
            {
                if (_printerSync.InvokeRequired)
                {
                    _printerSync.BeginInvoke(new UpdatesDelegate(UpdatesCollector_UpdatesPrinterEvent), new object[] { updateIDs, fullRefresh });
                    return;
                }

                foreach (UpdateItem item in updateIDs)
                {
                    // Only modification updates for the printer this step was created with are
                    // considered.
                    if (item.ID == _printer.PrinterID && (item.Action & ACTION_MODIFIED) == ACTION_MODIFIED)
                    {
                        // The error must persist: the handler waits 1 second, then checks up to 3
                        // more times 1 second apart, so it can block the printer synchronizer for
                        // about 4 seconds before cancelling.
                        if (_stateData.DisplaySettings.PrinterStatus == QueueStatus.Error)
                        {
                            Thread.Sleep(1000);

                            for (int i = 0; i < 3; i++)
                            {
                                if (_stateData.DisplaySettings.PrinterStatus != QueueStatus.Error)
                                    break;

                                Thread.Sleep(1000);
                            }

                            if (_stateData.DisplaySettings.PrinterStatus == QueueStatus.Error)
                            {
                                // Cancels the job first, then reports the printer's error message
                                // and "not passed".
                                CancelCurrentPrintJob();
                                SignalJobError(_stateData.DisplaySettings.PrinterErrorMessage);
                            }
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (TargetInvocationException)
            {
                //General Exception from Control Lib
            }
        }

        #endregion

        #region Utilities
        /// <summary>
        /// Updates the job status.
        /// </summary>
        /// <param name="updateItem">The item.</param>
        private void UpdateJobStatus(UpdateItem updateItem)
        {
            // Reads the current print status of the job from the database and maps it onto wizard
            // stages and progress hints; a failed read ends the step with an error.
            int job_status_id = -1;
            string printErrorMsg = string.Empty;

            bool success = _system.SystemDB.DBCommon.GetPrintStatus(_currentJob.ID, ref job_status_id, ref printErrorMsg);
            if (!success || job_status_id < 0)
            {
                SignalJobError(FALIED_TO_GET_JOB_DATA_FROM_DB_STR);
                return;
            }

            // ReSharper disable once PossibleInvalidCastException
            PrintStatus newStatus = (PrintStatus)job_status_id;
            // The integer from the database is cast straight to PrintStatus; values without a case
            // land in the default branch and are only logged.
            switch (newStatus)
            {
                case PrintStatus.DataReceived:
                    // The per-stage log flags are reset only under verbose tracing, where they
                    // make each stage log once.
                    if (TraceLevel == System.Diagnostics.TraceLevel.Verbose)
                    {
                        _processing = false;
                        _drying = false;
                        _preparing4Measurement = false;
                        _measuring = false;
                    }
                    // Resetting the last print progress lets SetPrintProgress tell a new first
                    // pass from a drop in progress.
                    _lastPrintProgress = 0;
                    _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;
                    _stateData.CurrentProgress = 0;
                    LogLine(string.Format("got status update: {0}", newStatus.ToString()));
                    break;
                // Cancellation by the printer ends the step as "not passed".
                case PrintStatus.Canceled:
                    LogLine(string.Format("got status update: {0}", newStatus.ToString()));
                    SignalJobError(Resources.AutoCaliWizardPrintError_JobCanceldByPrinter);
                    break;

                // The printer's error text is put into the localized failure message.
                case PrintStatus.Error:
                    SignalJobError(string.Format(Resources.AutoCaliWizardPrintError_JobFailed, printErrorMsg));
                    break;

                // These statuses are only logged and do not change the UI.
                case PrintStatus.PrintDataOK:
                case PrintStatus.DeliveryConfirmed:
                case PrintStatus.JobPaused:
                    LogLine(string.Format("got status update: {0}", newStatus.ToString()));
                    break;

                // _processing is set only here and only under verbose tracing; the progress
                // handler uses it to route progress to SetPrintProgress.
                case PrintStatus.Printing:
                    if (TraceLevel == System.Diagnostics.TraceLevel.Verbose && _processing == false)
                    {
                        LogLine(string.Format("got status update: {0}", newStatus.ToString()));
                        _processing = true;
                    }
                    break;

                // Drying switches the wizard stage; the progress handler then forwards progress to
                // SetProgress.
                case PrintStatus.Drying:
                    if (TraceLevel == System.Diagnostics.TraceLevel.Verbose && _drying == false)
                    {
                        LogLine(string.Format("got status update: {0}", newStatus.ToString()));
                        _drying = true;
                    }
                    _stateData.PreCaliIterationStatus = AutoCalibrationStates.Drying;
                    break;

                // Shows a marquee at 90 percent while the printer finishes drying.
                case PrintStatus.FinishingDrying:
                    if (TraceLevel == System.Diagnostics.TraceLevel.Verbose && _preparing4Measurement == false)
                    {
                        LogLine(string.Format("got status update: {0}", newStatus.ToString()));
                        _preparing4Measurement = true;
                    }
                    _stateData.PreCaliIterationStatus = AutoCalibrationStates.PreparingForMeasurement;
                    _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;
                    _stateData.CurrentProgress = 90;
                    break;

                // The Measuring stage also lets the progress handler forward job progress.
                case PrintStatus.Measuring:
                    if (TraceLevel == System.Diagnostics.TraceLevel.Verbose && _measuring == false)
                    {
                        LogLine(string.Format("got status update: {0}", newStatus.ToString()));
                        _measuring = true;
                    }
                    _stateData.PreCaliIterationStatus = AutoCalibrationStates.Measuring;
                    break;

                // Unknown statuses are logged and change nothing.
                default:
                    {
                        LogLine(string.Format("got UNHANDLED status update: {0}", newStatus.ToString()));
                        break;
                    }
            }
        }

        /// <summary>
        /// Re-posts itself onto the job synchronizer, then forwards progress of the current job: to
        /// SetPrintProgress while _processing is set, otherwise to SetProgress only during the
        /// Measuring or Drying stages.
        /// </summary>
        private void JobProgressTracker_UpdateJobProgressEvent(UpdateJobProgressItem[] updateIDs, bool fullRefresh)
        {
            if (_jobSync.InvokeRequired)
            {
                _jobSync.BeginInvoke(new UpdateDelegate<UpdateJobProgressItem>(JobProgressTracker_UpdateJobProgressEvent), new object[] { updateIDs, fullRefresh });
                return;
            }
            foreach (UpdateJobProgressItem item in updateIDs)
            {
                lock (_jobLock)
                {
                    if (_currentJob != null && item.ID == _currentJob.ID)
                    {
                        if (_processing)
                        {
                            SetPrintProgress(item.JobProgress);
                        }
                        else if (_stateData.PreCaliIterationStatus == AutoCalibrationStates.Measuring ||
                                _stateData.PreCaliIterationStatus == AutoCalibrationStates.Drying)
                        {
                            SetProgress(item.JobProgress);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handler for a cancelled calibration; _finished makes a second call, or a call after an
        /// error was signalled, do nothing.
        /// </summary>
        protected void _stateData_CalibrationCanceled(object sender, EventArgs e)
        {
            if (_finished)
                return;

            CancelCurrentPrintJob();
            _finished = true;
        }

        /// <summary>
        /// Progress 0 shows a marquee, and the first positive value switches a marquee to a regular
        /// bar; negative values are stored without changing the hint.
        /// </summary>
        protected void SetProgress(int progress)
        {
            try
            {
                if (progress == 0)
                    _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;
                else if (progress > 0 && _stateData.CurrentProgressHint == ProgressHint.MarqueeStyle)
                    _stateData.CurrentProgressHint = ProgressHint.RegularStyle;

                _stateData.CurrentProgress = progress;
            }
            catch (Exception ex)
            {
                LogLine(string.Format("Exception in SetProgress(): {0}, full info: {1}", ex.Message, ex.ToString()));
                // Logs the exception and throws it again to the caller.
                throw ex;
            }
        }

        /// <summary>
        /// A drop in progress marks a second pass as live printing; for example going from 100 to 5
        /// switches SendingData to LivePrinting, and later rises keep LivePrinting because only
        /// non-LivePrinting states are reset to SendingData.
        /// </summary>
        protected void SetPrintProgress(int progress)
        {
            try
            {
                if (progress < _lastPrintProgress)
                    _stateData.PreCaliIterationStatus = AutoCalibrationStates.LivePrinting;
                else if (_stateData.PreCaliIterationStatus != AutoCalibrationStates.LivePrinting)
                    _stateData.PreCaliIterationStatus = AutoCalibrationStates.SendingData;

                _lastPrintProgress = progress;

                if (progress == 0)
                    _stateData.CurrentProgressHint = ProgressHint.MarqueeStyle;
                else if (progress > 0 && _stateData.CurrentProgressHint == ProgressHint.MarqueeStyle)
                    _stateData.CurrentProgressHint = ProgressHint.RegularStyle;

                _stateData.CurrentProgress = progress;
            }
            catch (Exception ex)
            {
                LogLine(string.Format("Exception in SetPrintProgress(): {0}, full info: {1}", ex.Message, ex.ToString()));
                throw ex;
            }
        }

        /// <summary>
        /// Ends the step with "not passed": detaches the job, print-status, measurement and
        /// progress handlers, marks the step finished and raises PreCheckFinished. The error text
        /// is only written to the log.
        /// </summary>
        protected void SignalJobError(string errorDescription)
        {
            _system.UpdatesCollector.UpdatesJobsEvent -= UpdatesCollector_UpdatesJobsEvent;
            _system.UpdatesCollector.UpdatesPrintStatusEvent -= UpdatesCollector_UpdatesPrinterEvent;
            _system.UpdatesCollector.UpdatesMeasureResultEvent -= UpdatesCollector_UpdatesMeasureResultEvent;
            _system.JobProgressTracker.UpdateJobProgressEvent -= JobProgressTracker_UpdateJobProgressEvent;

            // Setting _finished keeps a later calibration-cancel event from cancelling the job
            // again.
            _finished = true;

            LogLine(string.Format("Signalling error: {0}", errorDescription));

            EventsHelper.Fire(_precheckFinished, this, new PreCheckFinishedEventArgs(false, false));
        }
        #endregion

        #region Members
        /// <summary>
        /// Delay in milliseconds between two progress steps of the simulated run.
        /// </summary>
        protected const int DUMMY_STEP_TIME = 200;
        /// <summary>
        /// Bit tested in UpdateItem.Action to detect that the job was deleted.
        /// </summary>
        private const uint ACTION_DELETED = 2u;
        /// <summary>
        /// Bit tested in UpdateItem.Action to detect that the job or printer was modified.
        /// </summary>
        private const uint ACTION_MODIFIED = 8u;
        /// <summary>
        /// Stage flags that limit verbose status logging to once per stage; _processing also
        /// selects the print-progress route.
        /// </summary>
        protected bool _processing = false;
        protected bool _drying = false;
        protected bool _preparing4Measurement = false;
        protected bool _measuring = false;
        /// <summary>
        /// Set when the step has ended through an error or a cancellation.
        /// </summary>
        protected bool _finished = false;
        /// <summary>
        /// Last print progress seen, used to detect a drop that starts live printing.
        /// </summary>
        protected int _lastPrintProgress = 0;

        protected QUARORIO.Synchronizer.Synchronizer _jobSync;
        protected QUARORIO.Synchronizer.Synchronizer _printerSync;
        protected AutoCaliWizardData _stateData;
        protected IJob _currentJob;
        /// <summary>
        /// Guards _currentJob and the handler detachment shared by the job, progress and cancel
        /// paths.
        /// </summary>
        protected object _jobLock = new object();
        /// <summary>
        /// Collects handlers registered through IAutoCaliPreCheckStep.OnCanceled.
        /// </summary>
        protected EventHandler<EventArgs> _onCanceled;


        #endregion
    }
}
