/*
 * Starts automatic calibration wizards for printers and tracks them until they close. A call is
 * checked first. Scheduler calls for a printer whose first maintenance entry calibrates all
 * calibrations of its media are queued, so that only one such wizard runs per printer. Each start
 * creates a session ID and locks the calibration, printer, calibration set and paper under it. It
 * then builds the calibration process, state machine, manager and form, and shows the form on its
 * own STA thread. That thread registers the form by session ID, runs it until it closes, then
 * releases the session's locks, unregisters it and signals CaliWizardSync. When a wizard finishes,
 * wizard_OnFinished reports a changed calibration, may write the statistics report, and starts the
 * printer's next queued scheduled trigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.BasicTools.Diagnostics;
using QUARORIO.Db;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CP.AutoCaliWizard;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Revulytics;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Tools;
using System.Xml;
using QUARORIO.CP.Calibration;
using System.Threading;
using System.Runtime.Remoting;
using Properties = QUARORIO.CP.Properties;

namespace QUARORIO.CP.CaliWizardTools
{
    /// <summary>
    /// Init must run before a calibration is started, because the start, lock, report and finish
    /// paths all read the system object it stores.
    /// </summary>
    [Log("AutoCaliWizard")]
    public class AutoCaliWizardSupport : TraceBase<AutoCaliWizardSupport>, IAutoCalibrationWizardSupport
    {
        /// <summary>
        /// Set only by Init and null before it, so a start call that passes the null checks fails
        /// on its first use of this field.
        /// </summary>
        private ICPSystem _cpSystem;
        /// <summary>
        /// Static, so it is shared by all instances; a wizard thread sets it after its form has
        /// closed and its session was released. As an AutoResetEvent, each Set lets one waiter
        /// through and then resets, and a Set with no waiter stays signalled until the next wait.
        /// </summary>
        public static AutoResetEvent CaliWizardSync = new AutoResetEvent(false);        
        /// <summary>
        /// Backing delegate for OnWizardChangedCalibration, raised only from wizard_OnFinished when
        /// the finished wizard changed the calibration.
        /// </summary>
        private event EventHandler<CaliWizardFinishedEventArgs> _onWizardChangedCalibration;

        /// <summary>
        /// Holds scheduled triggers for printers whose first maintenance entry calibrates all
        /// calibrations for the media. The first item of each printer is the one whose wizard is
        /// running; wizard_OnFinished removes it and starts that printer's next. This queue is
        /// touched without a lock, from the calling thread and from the finish handler.
        /// </summary>
        private Queue<ScheduledAutoCaliQueueItem> _scheduledAutoCaliProcessingQueue;
        /// <summary>
        /// Open wizard forms keyed by their session ID; every read or write locks this dictionary
        /// because wizard threads add and remove entries while other threads look them up or copy
        /// them.
        /// </summary>
        private IDictionary<Guid, AutoCaliWizardForm> _autoCaliWizards = new Dictionary<Guid, AutoCaliWizardForm>();

        #region Container class for scheduled calibration

        /// <summary>
        /// One scheduled trigger; duplicates are found by comparing printer ID, calibration set ID
        /// and calibration ID, not by reference.
        /// </summary>
        private class ScheduledAutoCaliQueueItem
        {
            #region Constructor

            /// <summary>
            /// Stores the three values as given, with no checks; the queue lookups later read
            /// Printer.PrinterID and CaliContainer.ID from them.
            /// </summary>
            public ScheduledAutoCaliQueueItem(PrinterBase printer, CaliContainer caliContainer, Guid caliID)
            {
                Printer = printer;
                CaliContainer = caliContainer;
                CaliID = caliID;
            }

            #endregion

            #region Public members

            public readonly PrinterBase Printer;
            public readonly CaliContainer CaliContainer;
            public readonly Guid CaliID;

            #endregion
        }

        #endregion        

        #region IAutoCalibration interface implementation

        public AutoCaliWizardSupport()
        {
            // wizard_OnFinished later replaces this queue with a filtered copy, so no code should
            // keep a reference to the first instance.
            _scheduledAutoCaliProcessingQueue = new Queue<ScheduledAutoCaliQueueItem>();
        }

        /// <summary>
        /// Keeps the system object that gives access to the pools, resource manager, database,
        /// settings and reporting services used below.
        /// </summary>
        public void Init(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        /// <summary>
        /// Resolves the calibration set from the system pool by its ID and forwards to the other
        /// overload, which returns the calibration error if the pool yields null.
        /// </summary>
        IQuarorioResult IAutoCalibrationWizardSupport.AutoCalibratePrinter(PrinterBase printer, Guid caliSetID, Guid caliID, CallSource callSource)
        {
            var caliContainer = _cpSystem.SystemPools.CaliContainers.Get(caliSetID);
            return (this as IAutoCalibrationWizardSupport).AutoCalibratePrinter(printer, caliContainer, caliID, callSource);
        }

        /// <summary>
        /// Example for two scheduler triggers A and B on the same eligible printer: A is queued,
        /// the count for the printer is 1, and A starts. B is then queued, the count is 2, and the
        /// call returns success without starting. B starts later from wizard_OnFinished when A's
        /// wizard finishes.
        /// </summary>
        IQuarorioResult IAutoCalibrationWizardSupport.AutoCalibratePrinter(PrinterBase printer, CaliContainer caliContainer, Guid caliID, CallSource callSource)
        {
            // make base checks
            if (printer == null || printer.PrinterInstanceMeasDev == MeasurementDeviceType.MaxNumber)
            {
                // A printer whose measurement device is MaxNumber is rejected like a null printer;
                // with a null printer the name argument is null and String.Format puts an empty
                // string in its place.
                return QuarorioResultFactory.GetCustomError(String.Format(Properties.Resources.ACW_Common_Printer_ErrorMsg, printer?.PrinterName));
            }

            if (caliContainer == null)
            {
                // The printer is known to be non-null here, so its name can go into the message.
                return QuarorioResultFactory.GetCustomError(String.Format(Properties.Resources.ACW_Common_Calibration_ErrorMsg, printer.PrinterName));
            }

            // If this is a scheduled calibration, we must check if the printer supports 
            // multiple equal triggers on different setups.
            if (callSource == CallSource.Scheduler)
            {
                // Only the first maintenance entry is looked at, and only when maintenance is
                // supported and the list has at least one entry.
                if (printer.IsMaintenanceSupported() && printer.MaintenanceList != null && printer.MaintenanceList.Count > 0)
                {
                    // An entry that is not IAutoCaliTimerable, or that uses another AutoCali
                    // value, skips the queue, and the call starts at once.
                    var autoCaliTimerablePrinterMaintenance = printer.MaintenanceList[0] as IAutoCaliTimerable;
                    if (autoCaliTimerablePrinterMaintenance != null && autoCaliTimerablePrinterMaintenance.AutoCali == PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID)
                    {
                        // If this trigger is already in the queue, we can ignore it
                        if (!_scheduledAutoCaliProcessingQueue.Any(x => x.Printer.PrinterID.Equals(printer.PrinterID)
                                                                        && x.CaliContainer.ID.Equals(caliContainer.ID)
                                                                        && x.CaliID.Equals(caliID)))
                        {
                            // But if not, we must add it to the queue.
                            _scheduledAutoCaliProcessingQueue.Enqueue(new ScheduledAutoCaliQueueItem(printer, caliContainer, caliID));
                        }

                        // If the trigger queue contains more than one trigger for the same printer, we must return immediately. Otherwise the current wizard would be overwritten by the next...
                        if (_scheduledAutoCaliProcessingQueue.Count(x => x.Printer.PrinterID.Equals(printer.PrinterID)) > 1)
                        {
                            // Success here means the trigger was accepted and is waiting in the
                            // queue, not that a wizard was started.
                            return QuarorioResultFactory.GetSuccess();
                        }
                    }
                }
            }

            // Manual, UI and cloud calls, and scheduler calls for printers that are not queued,
            // start at once; a wizard already running for the same resources is only stopped by
            // the resource locks.
            return StartAutomaticCalibration(printer, caliContainer, caliID, callSource);
        }

        /// <summary>
        /// Returns as soon as the wizard thread is started, without waiting for it. Any exception
        /// after locking releases the session's locks, is logged and returned as an error, like
        /// lock and process-creation failures.
        /// </summary>
        private IQuarorioResult StartAutomaticCalibration(PrinterBase printer, CaliContainer caliContainer, Guid caliID, CallSource callSource)
        {
            // A new session ID for each start; it keys the resource locks, the registered form and
            // the wizard data.
            Guid sessionID = Guid.NewGuid();
            // The application event for a cloud call is written before anything else, so it is
            // logged even when the start fails later.
            if (callSource == CallSource.ColorProofGo)
            {
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent("Cloud Event", Properties.Resources.ACW_CallSource_CPGo);
            }
            try
            {
                // get a master cali specified for the printer (e.g master calibrations)
                // when master cali is not present (e.g fast (non-master) cali.
                var masterBindings = caliContainer.GetMasterBinding(printer.PrinterTypeID, printer.Media.PaperType);
                
                //Lock resources
                IQuarorioResult quarorioResult = LockCaliResources(sessionID, printer, caliContainer, caliID);
                // LockCaliResources has already released whatever it locked when it fails, so the
                // result can be returned as it is.
                if (quarorioResult.Succeeded == false)
                {
                    return quarorioResult;
                }                

                #region Register StateMachine

                // The tracking payload is built with XmlWriter and holds a single empty
                // Calibration element.
                StringBuilder logSettingsMessage = new StringBuilder();
                using (XmlWriter xmlWriter = XmlWriter.Create(logSettingsMessage))
                {
                    xmlWriter.WriteStartElement("Calibration");
                    xmlWriter.WriteEndElement();
                }
                _cpSystem.Revulytics.TrackEvent(EventGroup.Calibration, EventName.AutoCalibration, logSettingsMessage.ToString());

                // The same system object is handed on to the process, state machine and form.
                ICPSystem serviceCPSystem = _cpSystem;

                //create process steps
                IAutoCaliProcess process;

                // The last argument is true only for scheduler calls.
                quarorioResult = AutoCaliProcess.Create(printer
                    , masterBindings
                    , caliID
                    , serviceCPSystem
                    , out process
                    , callSource == CallSource.Scheduler);

                // The session now holds both locks, so a failed process creation must release them
                // before returning.
                if (quarorioResult.Succeeded == false)
                {
                    // release locks
                    _cpSystem.SystemResourceManager.UnLockResources(sessionID);
                    return quarorioResult;
                }

                // The state machine drives the calibration steps of the process just created;
                // wizard_OnFinished is attached to it before the calibration starts.
                var lStateMachine = new AutoCaliWizardStateMachine(serviceCPSystem, process);

                // add handler when wizard is finished
                // the handler is added as the first one in order to catch/update the original calibration before 
                // sending it to even other objects
                lStateMachine.OnFinished += wizard_OnFinished;

                // start new wizard
                lStateMachine.StartCalibration();
                // The session ID is set on the wizard data before the manager is built from it;
                // the wizard thread later uses the manager's session ID to register the form, and
                // EndWizardObservation uses it to release the locks.
                lStateMachine.AutoCaliWizardData.SessionID = sessionID;
                // The wizard closes itself on success either when the default view setting asks
                // for it or when the call came from the cloud.
                lStateMachine.AutoCaliWizardData.AutoCloseOnSuccess = _cpSystem.DefaultViewSettings.CloseAutoCaliWizardOnSuccess || callSource == CallSource.ColorProofGo;
                #endregion

                // The manager wraps the same data object as the state machine, so both see the
                // same session and state.
                var wizardManager = new AutoCaliWizardManager(lStateMachine.AutoCaliWizardData);
                wizardManager.CallSource = callSource;

                if (callSource == CallSource.Scheduler)
                {
                    wizardManager.IsScheduledCalibration = true;
                }

                // Outdated is false when the printer's calibrations cannot be read or this
                // calibration is not among them.
                wizardManager.IsCaliOutdated = IsCaliOutdated(printer.PrinterID, caliID);

                // The e-mail alert event leads to CallCaliReport for this wizard's form.
                wizardManager.SendEmailAlert += lAutoCaliWizardManager_SendEmailAlert;

                // Each state change is forwarded to the online result service; see the handler.
                wizardManager.StateChanged += LAutoCaliWizardManager_StateChanged;

                // The form is created on the calling thread but shown and run on the wizard thread
                // started below.
                var autoCaliWizardFormDisplayers = new AutoCaliWizardForm(serviceCPSystem.ProductInfo.ProductIcon,
                                                                          serviceCPSystem.ProductInfo.LogoBadge,
                                                                          (IAutoCaliWizardManager) wizardManager);

                // The new thread copies the caller's UI culture and culture, so the wizard's
                // localized text and number formats match the caller's.
                var thread = new Thread(StartAutoCaliWizard)
                             {
                                 CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                                 CurrentCulture = Thread.CurrentThread.CurrentCulture
                             };
                // Windows Forms needs a single-threaded apartment on the thread that runs a form's
                // message loop.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Name = ThreadAnalyze.GetAutoCaliWizardThreadName();

                // The form is registered only once the new thread runs, so a CancelWizard call
                // made just after this return may not find it yet.
                thread.Start(autoCaliWizardFormDisplayers);
            }
            catch (Exception ex)
            {
                // Releases any locks the session took before the exception; if nothing was locked,
                // this is only an extra release call for the session.
                _cpSystem.SystemResourceManager.UnLockResources(sessionID);
                Logging.LogException(ex);
                return QuarorioResultFactory.GetCustomError(ex.Message);
            }


            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Exceptions thrown while handing over the result are logged and not passed on to the
        /// wizard; a sender or state of another type reaches the service as null because of the as
        /// casts.
        /// </summary>
        private void LAutoCaliWizardManager_StateChanged(object sender, AddPrinterWizManager.StateEventArgs e)
        {
            try
            {
                // send the results to amazon
                _cpSystem.AmazonService.SendAcwResultAsync(sender as IAutoCaliWizardManagerBase, e.WizardState as IFinaliseCaliStateBase);
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Linear search through the printer's calibrations by ID; it returns the first match's
        /// CalibrationOutdated flag, and false when nothing matches.
        /// </summary>
        private bool IsCaliOutdated(Guid printerID, Guid curCaliID)
        {
            bool isCaliOutdated = false;
            ICPSystemPools curCalibrationPool = _cpSystem.SystemPools;

            PrinterCaliColection curPrinterCaliList = null;
            PrinterCali curPrinterCali = null;

            // When the lookup fails, the list is not read at all, and the result stays false.
            if (curCalibrationPool.PrinterCalibrationPool.GetPrinterCaliForPrinter(printerID, out curPrinterCaliList).Succeeded)
            {
                for (int i = 0; i < curPrinterCaliList.Count; i++)
                {
                    if (curPrinterCaliList[i].ID == curCaliID)
                    {
                        curPrinterCali = curPrinterCaliList[i];
                        break;
                    }
                }
                if (curPrinterCali != null)
                {
                    isCaliOutdated = curPrinterCali.CalibrationOutdated;
                }
            }
            return isCaliOutdated;
        }

        /// <summary>
        /// Locks in two steps under the same session: the calibration ID through
        /// ExclusivelyLockResource, then printer ID, calibration set ID and paper ID through
        /// LockResources. The out flag tells whether a lock was granted, separately from the call's
        /// own result.
        /// </summary>
        private IQuarorioResult LockCaliResources(Guid sessionID, PrinterBase printer, CaliContainer caliSet, Guid caliID)
        {
            IList<Guid> lSharedIDs = new List<Guid>();
            IList<Guid> lExclusiveIDs = new List<Guid>();

            // Only the calibration itself goes on the exclusive list.
            lExclusiveIDs.Add(caliID);

            lSharedIDs.Add(printer.PrinterID);
            lSharedIDs.Add(caliSet.ID);
            lSharedIDs.Add(printer.Media.PaperID);

            var sessionName = String.Format("local Auto Cali Wizard session for {0} on printer {1}"
                                       , caliSet.Name
                                       , printer.PrinterName);
            // Set by each lock call: the returned result reports a failing call, while this flag
            // reports whether the lock was granted.
            bool successful = false;
            IQuarorioResult quarorioResult = _cpSystem.SystemResourceManager.ExclusivelyLockResource(sessionID,
                                                                                           lExclusiveIDs,
                                                                                           ResourceConsumerID.AutoCaliWizard,
                                                                                           sessionName,
                                                                                           out successful);
            // Nothing has been locked yet when the exclusive call itself fails, so its result is
            // returned without a release.
            if (quarorioResult.Succeeded == false)
            {
                return quarorioResult;
            }
            else
            {
                // A refused exclusive lock returns a localized message naming the calibration set
                // and the printer.
                if (successful == false)
                {
                    string message = Resources.CaliWizardFailedToLockResourcesErrorFormat(caliSet.Name, printer.PrinterName);
                    return QuarorioResultFactory.GetCustomError(message);
                }
            }

            // A failed call or a refused shared lock releases the session, the exclusive lock too.
            quarorioResult = _cpSystem.SystemResourceManager.LockResources(sessionID,
                                                                      lSharedIDs,
                                                                      ResourceConsumerID.AutoCaliWizard,
                                                                      sessionName,
                                                                      out successful);
            if (quarorioResult.Succeeded == false)
            {
                _cpSystem.SystemResourceManager.UnLockResources(sessionID);
                return quarorioResult;
            }

            if (successful == false)
            {
                _cpSystem.SystemResourceManager.UnLockResources(sessionID);
                return QuarorioResultFactory.GetCustomError(Resources.CaliWizardFailedToLockResourcesErrorFormat(caliSet.Name, printer.PrinterName));
            }

            // Success means that both the exclusive and the shared locks are held by the session
            // until EndWizardObservation or an error path releases them.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Body of the wizard thread. It registers the form, runs it until it closes, and in all
        /// cases releases the session and unregisters the form. After that, it signals
        /// CaliWizardSync.
        /// </summary>
        private void StartAutoCaliWizard(object autoCaliWizParam)
        {
            AutoCaliWizardForm autoCaliWizForm = autoCaliWizParam as AutoCaliWizardForm;

            try
            {
                // start observation
                StartWizardObservation(autoCaliWizForm);

                // Application.Run blocks this thread in the form's message loop until the form
                // closes.
                Application.Run(autoCaliWizForm);

            }
            catch (Exception ex)
            {
                // An exception from registration or from the form's loop is logged, reported in an
                // OK/Cancel message box, and traced, and it does not end the thread abnormally.
                Logging.LogException(ex);

                var res = DialogResult.OK;

                res = MessageBox.Show(
                     Resources.ErrMsg_UnhandledExceptionAppThread,
                     Resources.General_Title,
                     MessageBoxButtons.OKCancel,
                     MessageBoxIcon.Error
                    );

                Trace(ex, String.Format("{0}: {1}", GetType().ToString(), "StartAutoCaliWizard"));
            }
            finally
            {
                // Runs after both a normal close and a caught exception, so the session's locks
                // are released and the form is unregistered in either case.
                EndWizardObservation(autoCaliWizForm.WizardManager.SessionID);
            }
            // Signalled only after the cleanup in finally, so a waiter sees the session already
            // released.
            CaliWizardSync.Set();
        }

        /// <summary>
        /// Writes one calibration statistics log entry and, if enabled, sends the statistics
        /// e-mail. The values come from the wizard's chosen iteration row. Any exception in this
        /// method is logged and the report is skipped.
        /// </summary>
        private void CallCaliReport(AutoCaliWizardForm wizardForm)
        {
            try
            {
                // The printer type name comes from the printer pool, looked up by the wizard's
                // printer name.
                string printerTypeName = _cpSystem.SystemPools.PrinterPool.GetPrinter(wizardForm.WizardManager.PrinterName).PrinterTypeName;
                string printerName = wizardForm.WizardManager.PrinterName;
                string mediaName = wizardForm.WizardManager.MediaName;
                string caliSetName = wizardForm.WizardManager.CaliSetName;
                string measDeviceName = wizardForm.WizardManager.MeasurementDeviceName;

                // These stay 0 when the user discarded the wizard, when there are no iteration
                // rows, or in the pre-check branch below.
                double avgDeltaEColor = 0;
                double avgDeltaEBlack = 0;
                double maxDeltaEColor = 0;
                double maxDeltaEBlack = 0;

                bool passed = false;
                // A process status of sUserFinish marks that the user ended the wizard; it chooses
                // the extra text in the e-mail and is passed to the mailer.
                bool userDiscardNotCalibratedWizard = (wizardForm.WizardManager.CalibrationProcesState == CaliProcessStatus.sUserFinish);
                string additionInfo = string.Empty;

                // A discarded, not calibrated wizard skips row evaluation, so the report carries
                // zero delta E values and passed is false.
                if (wizardForm.WizardManager.IsUserDiscardNotCalibratedWizard)
                {
                    additionInfo = Properties.Resources.ACW_UserDiscardAfterCalibrationFaileReachMaxIteration;
                }
                else
                {
                    try
                    {
                        IAutoCaliWizardManagerState wizardState = (IAutoCaliWizardManagerState)wizardForm.WizardManager;

                        List<CaliIterationRowData> calibrationData = new List<CaliIterationRowData>(wizardState.CaliIterationData);

                        // Row choice, for example: with 3 rows where the last fails and
                        // UserSelectedRow is 2, row index 1 is used. When UserSelectedRow is 0 the
                        // last row stays in use. A passing last row is always used.
                        if (calibrationData.Count > 0)
                        {
                            // Check acceptance criteria by the row that the user accepted, by default the last for r
                            int lUserSelectedRow = (calibrationData.Count - 1);
                            // With the pre-check enabled and below its threshold, only the average
                            // color delta E of the last row decides, and the delta E values stay
                            // 0.
                            if (wizardState.IsAutoCaliPreCheckEnabled && wizardState.IsAutoCaliPreCheckBelowThreshold)
                            {
                                passed = calibrationData[lUserSelectedRow].AverageColorDeltaEValid;
                            }
                            else
                            {
                                // This first check only decides whether to move to the
                                // user-selected row; passed is computed again below for the row
                                // that is actually used.
                                passed = calibrationData[lUserSelectedRow].AverageBlackDeltaEValid && calibrationData[lUserSelectedRow].MaxBlackDeltaEValid && calibrationData[lUserSelectedRow].AverageColorDeltaEValid && calibrationData[lUserSelectedRow].MaxColorDeltaEValid;
                                if (!passed && wizardState.UserSelectedRow > 0)
                                {
                                    lUserSelectedRow = (wizardState.UserSelectedRow - 1);
                                }
                                avgDeltaEColor = calibrationData[lUserSelectedRow].AverageColorDeltaE;
                                maxDeltaEColor = calibrationData[lUserSelectedRow].MaxColorDeltaE;
                                avgDeltaEBlack = calibrationData[lUserSelectedRow].AverageBlackDeltaE;
                                maxDeltaEBlack = calibrationData[lUserSelectedRow].MaxBlackDeltaE;
                                passed = calibrationData[lUserSelectedRow].AverageBlackDeltaEValid && calibrationData[lUserSelectedRow].MaxBlackDeltaEValid && calibrationData[lUserSelectedRow].AverageColorDeltaEValid && calibrationData[lUserSelectedRow].MaxColorDeltaEValid;
                            }

                            // A failed result sets the extra e-mail text, which depends on whether
                            // the user ended the wizard.
                            if (!passed)
                            {
                                // User accept not calibrated wizard or
                                // Cancel after Not Calibarted message 
                                if (userDiscardNotCalibratedWizard)
                                {
                                    additionInfo = Properties.Resources.ACW_EmailAlert_WhenCanceled_AndUserAcceptOneIteration;
                                }
                                else
                                {
                                    additionInfo = Properties.Resources.ACW_EmailAlert_WhenMaxNumberOfIterationReached_AndUserAcceptOneIteration;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.LogException(ex);
                    }
                }

                // Local time is used for both the log entry and the e-mail.
                DateTime time = DateTime.Now;

                // A call source other than the four handled cases is reported as an empty string.
                string callSource = string.Empty;
                // The form's manager is always the AutoCaliWizardManager created in
                // StartAutomaticCalibration, which holds the call source.
                switch (((AutoCaliWizardManager)wizardForm.WizardManager).CallSource)
                {
                    case CallSource.Scheduler:
                        callSource = Properties.Resources.ACW_CallSource_Scheduled;
                        break;

                    case CallSource.ColorProofUI:
                        callSource = Properties.Resources.ACW_CallSource_ProofControlObserver;
                        break;

                    case CallSource.CI:
                        callSource = Properties.Resources.ACW_CallSource_Manual;
                        break;
                    case CallSource.ColorProofGo:
                        callSource = Properties.Resources.ACW_CallSource_CPGo;
                        break;
                }

                // log results
                _cpSystem.CaliStatLogger.WriteCaliLog(time,
                                                      printerName,
                                                      printerTypeName,
                                                      mediaName,
                                                      caliSetName,
                                                      callSource,
                                                      measDeviceName,
                                                      avgDeltaEColor,
                                                      maxDeltaEColor,
                                                      avgDeltaEBlack,
                                                      maxDeltaEBlack,
                                                      passed);

                // send mail
                if (_cpSystem.SystemAlertEmail.CalibrationStatistics)
                {
                    // The e-mail goes out only when calibration statistics alerts are on, and
                    // unlike the log entry it also carries the discard flag and the extra text.
                    _cpSystem.CaliStatMailer.SendCalibrationStatisticsEmail(time,
                                                                            printerName,
                                                                            printerTypeName,
                                                                            mediaName,
                                                                            caliSetName,
                                                                            callSource,
                                                                            measDeviceName,
                                                                            avgDeltaEColor,
                                                                            maxDeltaEColor,
                                                                            avgDeltaEBlack,
                                                                            maxDeltaEBlack,
                                                                            passed,
                                                                            userDiscardNotCalibratedWizard,
                                                                            additionInfo);
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Subscribers get the wizard's finish arguments only when that wizard changed the
        /// calibration.
        /// </summary>
        public event EventHandler<CaliWizardFinishedEventArgs> OnWizardChangedCalibration
        {
            add { _onWizardChangedCalibration += value; }
            remove { _onWizardChangedCalibration -= value; }
        }

        # region Manage observation of wizards

        #region Dispose: Close wizards
        /// <summary>
        /// Copies the open forms under the lock and closes them outside it, because closing ends
        /// the wizard threads, which need the same lock to unregister. A failing close is ignored
        /// so the remaining forms are still closed.
        /// </summary>
        public void CloseWizards()
        {
            List<AutoCaliWizardForm> wizardsForm = new List<AutoCaliWizardForm>();
            lock (_autoCaliWizards)
            {
                wizardsForm = new List<AutoCaliWizardForm>(_autoCaliWizards.Values);
            }
            foreach (var form in wizardsForm)
            {
                try
                {
                    ((Form)form).Close();
                }
                catch (Exception)
                {
                }
            }
            // Drops the pending scheduled triggers.
            _scheduledAutoCaliProcessingQueue.Clear();
        }
        #endregion Dispose: Close wizards

        /// <summary>
        /// Closes the first open wizard that matches both the printer and the calibration set.
        /// Nothing happens when none matches, and exceptions are ignored.
        /// </summary>
        public void CancelWizard(Guid printerId, Guid caliSetId, CallSource callsource)
        {
            List<AutoCaliWizardForm> wizardsForm = new List<AutoCaliWizardForm>();
            lock (_autoCaliWizards)
            {
                wizardsForm = new List<AutoCaliWizardForm>(_autoCaliWizards.Values);
            }
            try
            {
                AutoCaliWizardForm wizardForm = wizardsForm.Find(delegate(AutoCaliWizardForm i)
                {
                    return i.WizardManager.PrinterId == printerId && i.WizardManager.CaliSetId == caliSetId;
                });

                if (wizardForm == null)
                {
                    return;
                }
                if (callsource == CallSource.ColorProofGo)
                {
                    // For a cloud cancel, the wizard is told to close itself on error before the
                    // form is closed, and an application event records the cancel.
                    wizardForm.WizardManager.AutoCloseOnError = true;
                    _cpSystem.SystemDB.DBCommon.WriteApplicationEvent("Cloud Event", Properties.Resources.ACW_CallSource_CPGo_Cancel);
                }
                wizardForm?.Close();
            }
            catch (Exception)
            {
            }
        }

        #region handle registration of wizard
        /// <summary>
        /// Dictionary.Add throws on a duplicate key; each start creates a new session ID.
        /// </summary>
        private void StartWizardObservation(AutoCaliWizardForm wizardForm)
        {
            lock (_autoCaliWizards)
            {
                _autoCaliWizards.Add(wizardForm.WizardManager.SessionID, wizardForm);
            }
        }

        /// <summary>
        /// Only a registered session is released, so failures before the wizard thread registers
        /// its form must release their own locks. The lock is not held while the resource manager
        /// releases the session. The key is checked again afterwards, since another thread may have
        /// removed it in between.
        /// </summary>
        private void EndWizardObservation(Guid wizardSessionID)
        {
            lock (_autoCaliWizards)
            {
                if (_autoCaliWizards.ContainsKey(wizardSessionID) == false)
                {
                    return;
                }
            }

            _cpSystem.SystemResourceManager.UnLockResources(wizardSessionID);
            lock (_autoCaliWizards)
            {
                if (_autoCaliWizards.ContainsKey(wizardSessionID))
                {
                    _autoCaliWizards.Remove(wizardSessionID);
                }
            }
        }
        #endregion handle registration of wizard

        #endregion Handle the life cycle of wizards (observation of wizards)

        /// <summary>
        /// Chooses the row as CallCaliReport's non-pre-check branch does and returns that row's
        /// average color delta E. It returns 0 when the session has no registered form or no
        /// iteration rows.
        /// </summary>
        double GetAvgdEColor(Guid sessionID)
        {
            AutoCaliWizardForm wizardForm = null;
            double avgdEColor = 0.0;

            lock (_autoCaliWizards)
            {
                _autoCaliWizards.TryGetValue(sessionID, out wizardForm);
            }

            if (wizardForm != null)
            {
                IAutoCaliWizardManagerState wizardState = (IAutoCaliWizardManagerState)wizardForm.WizardManager;

                List<CaliIterationRowData> calibrationData = new List<CaliIterationRowData>(wizardState.CaliIterationData);
                if (calibrationData.Count > 0)
                {
                    // Check acceptance criteria by the row that the user accepted, by the last for r
                    int lUserSelectedRow = (calibrationData.Count - 1);

                    bool passed = false;
                    passed = calibrationData[lUserSelectedRow].AverageBlackDeltaEValid && calibrationData[lUserSelectedRow].MaxBlackDeltaEValid && calibrationData[lUserSelectedRow].AverageColorDeltaEValid && calibrationData[lUserSelectedRow].MaxColorDeltaEValid;
                    if (!passed && wizardState.UserSelectedRow > 0)
                    {
                        lUserSelectedRow = (wizardState.UserSelectedRow - 1);
                    }
                    avgdEColor = calibrationData[lUserSelectedRow].AverageColorDeltaE;
                }
            }

            return avgdEColor;
        }

        /// <summary>
        /// Called when a state machine finishes. For a changed calibration, it tracks the result,
        /// notifies subscribers and may write the report. Then it removes the printer's finished
        /// scheduled trigger and starts the next one.
        /// </summary>
        void wizard_OnFinished(object sender, CaliWizardFinishedEventArgs e)
        {

            if (e.ChangedCalibration)
            {
                RevulyticsCaliInfo revulyticsInfo = new RevulyticsCaliInfo();
                // This handler is attached only to AutoCaliWizardStateMachine instances, so the
                // cast matches its senders.
                AutoCaliWizardStateMachine lsm = (AutoCaliWizardStateMachine)sender;
                revulyticsInfo.CalibrationSet = lsm.AutoCaliWizardData.DisplaySettings.CaliSetName;
                revulyticsInfo.Printer = lsm.AutoCaliWizardData.DisplaySettings.PrinterTypeName;
                revulyticsInfo.MeasurementDeviceNames = lsm.AutoCaliWizardData.DisplaySettings.MeasurementDeviceName;
                revulyticsInfo.Media = lsm.AutoCaliWizardData.DisplaySettings.MediaName;
                revulyticsInfo.NumOfIterations = lsm.AutoCaliWizardData.CalibrationIteration;
                // The average comes from the registered form, so it is 0 if the form is no longer
                // registered.
                revulyticsInfo.AvgdE = GetAvgdEColor(e.SessionID);
                _cpSystem.Revulytics.TrackEvent(EventGroup.Calibration, EventName.SuccessfullyCalibration, revulyticsInfo);

                // Subscribers are notified after the tracking call.
                EventsHelper.Fire(_onWizardChangedCalibration, this, e);

                // With close on success set in the default view settings, the report is written
                // here for the registered form.
                if (_cpSystem.DefaultViewSettings.CloseAutoCaliWizardOnSuccess)
                {
                    AutoCaliWizardForm wizardForm = null;
                    lock (_autoCaliWizards)
                    {
                        _autoCaliWizards.TryGetValue(e.SessionID, out wizardForm);
                    }

                    if (wizardForm != null)
                    {
                        CallCaliReport(wizardForm);
                    }
                }
            }

            // Pick the next triggered scheduled calibration of the finished printer, if any
            var finishedInQueue = _scheduledAutoCaliProcessingQueue.FirstOrDefault(x => x.Printer.PrinterID.Equals(e.printerID));
            // Example: with the queue [P1:A, P2:C, P1:B] and P1's wizard finished, A is removed,
            // leaving [P2:C, P1:B]. B is then the next trigger for P1 and is started.
            if (finishedInQueue != null)
            {
                // Removes the trigger for the wizard that just finished: the first one queued for
                // its printer, which is the one running there. A wizard of a printer without queued
                // triggers removes nothing.
                _scheduledAutoCaliProcessingQueue = new Queue<ScheduledAutoCaliQueueItem>(_scheduledAutoCaliProcessingQueue.Where(x => x != finishedInQueue));

                // Start the printer's next AutoCali if enqueued
                var nextInQueue = _scheduledAutoCaliProcessingQueue.FirstOrDefault(x => x.Printer.PrinterID.Equals(e.printerID));
                if (nextInQueue != null)
                {
                    // The next trigger starts with the Scheduler call source, so its process and
                    // manager get the scheduled settings.
                    StartAutomaticCalibration(nextInQueue.Printer, nextInQueue.CaliContainer, nextInQueue.CaliID, CallSource.Scheduler);
                }
            }
        }


        /// <summary>
        /// Finds the form registered under the sender manager's session ID and writes its report; a
        /// sender that is not an IAutoCaliWizardManager makes the cast throw.
        /// </summary>
        void lAutoCaliWizardManager_SendEmailAlert(object sender, EventArgs e)
        {
            AutoCaliWizardForm wizardForm = null;
            IAutoCaliWizardManager manager = (IAutoCaliWizardManager)sender;
            Guid wizardSession = Guid.Empty;
            if (manager != null)
            {
                wizardSession = manager.SessionID;
            }
            lock (_autoCaliWizards)
            {
                _autoCaliWizards.TryGetValue(wizardSession, out wizardForm);
            }

            if(wizardForm != null)
            {
                CallCaliReport(wizardForm);
            }
        }

        #endregion IAutoCalibration interface implementation
    }
}
