/*
 * Runs a calibration wizard form on its own UI thread and keeps its resource locks for as long as
 * the form is open. The caller first calls LockCaliResources with a new session ID, then Start,
 * which hands the controller, device list, session ID and a form-factory delegate to a new STA
 * thread. That thread builds the form, registers it in a static list, runs its message loop, then
 * unlocks the session's resources, unregisters the form, writes the statistics report and signals
 * the static sync event that Wait methods block on. The static list and event are shared by every
 * invoker, while the cancel flag is per instance.
 */
using BasicTools.Logging;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.BasicTools.Diagnostics;
using QUARORIO.CP.Revulytics;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.PropertyEditor;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Tools.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace QUARORIO.CP.CaliWizardTools
{
    /// <summary>
    /// Invokes the cali wizard in a new thread
    /// </summary>
    internal class CaliWizardInvoker
    {
        // ICPSystem contains several components needed for the CW
        private QUARORIO.CPTypes.System.ICPSystem _cpSystem;

        /// <summary>
        /// Set by the form's cancel event or by an exception in the wizard thread. CallCaliReport
        /// reads it to skip reporting and resets it to false on every run, so the next wizard on
        /// this invoker starts uncanceled.
        /// </summary>
        private bool _canceled = false;
        /// <summary>
        /// Starts unsignaled, so WaitOne blocks until a wizard thread finishes. Because it
        /// auto-resets, each Set releases at most one waiting thread.
        /// </summary>
        public static System.Threading.AutoResetEvent CaliWizardSync = new System.Threading.AutoResetEvent(false);
        /// <summary>
        /// Forms whose threads are running. Every access locks on the list itself, so that adding
        /// and removing on wizard threads can't clash with CloseWizards enumerating it.
        /// </summary>
        private static readonly IList<BaseCaliWizardForm> _caliWizards = new List<BaseCaliWizardForm>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cpSystem"></param>
        public CaliWizardInvoker(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        /// <summary>
        /// Starts the CW UI in new thread.
        /// </summary>
        /// <param name="wizard">CC wizard interface</param> 
        /// <param name="measDevices">Measurement device list</param>
        /// <returns>Non blocking result</returns>
        public void Start(ICaliWizardBaseController wizard, QUARORIOPropertyItemCollection measDevices, Guid sessionID, ICPSystem _cpSystem, Func<CaliWizardThreadStartParams, BaseCaliWizardForm> createCaliwizardFunc)
        {
            // The parameter bundle is the new thread's only argument; the logo is read from the
            // field's system object.
            CaliWizardThreadStartParams startParams = new CaliWizardThreadStartParams(wizard, measDevices, sessionID, this._cpSystem.ProductInfo.LogoBadge, this._cpSystem, createCaliwizardFunc);
            Thread thisThread = new Thread(new ParameterizedThreadStart(StartCaliWizard));
            // The wizard thread inherits the caller's UI and formatting cultures, so localized
            // text and number formats match the calling thread.
            thisThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            thisThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            // Windows Forms needs a single-threaded apartment, and it must be set before Start.
            thisThread.SetApartmentState(ApartmentState.STA);
            thisThread.Name = ThreadAnalyze.GetCaliWizardThreadName();
            // Returns at once. The locks taken by the caller stay held until the thread's finally
            // block releases them by session ID.
            thisThread.Start(startParams);

            return;
        }

        /// <summary>
        /// Holding the list lock while closing means a wizard thread that finishes meanwhile waits
        /// at its own lock to unregister until the loop ends. Each form's exception is swallowed,
        /// so one failing form doesn't stop the others from closing.
        /// </summary>
        public static void CloseWizards()
        {
            lock (_caliWizards)
            {
                foreach (var wiz in _caliWizards)
                {
                    try
                    {
                        wiz.ProcessClosing(true);
                    }
                    catch (Exception)
                    {
                        // Closing the wizard will cause a ThreadAbortedException and assert so we catch it here.
                    }
                }
            }
        }

        /// <summary>
        /// Get all resources that have to be locked from a start parameter object
        /// </summary>
        /// <param name="wizardStartParams">The CW start parameter</param>
        /// <param name="exclusiveLocks">Collection with resources that should be locked exclusive</param>
        /// <param name="referenceLocks">Collection with resources that should be locked but not exclusive</param>
        private void GetLockResourcesFromStartParams(CaliWizardStartParams wizardStartParams, out IList<Guid> exclusiveLocks, out IList<Guid> referenceLocks)
        {
            // The printer cali and the printer are taken exclusively; the container and the paper
            // type only as shared references.
            exclusiveLocks = new List<Guid>();
            exclusiveLocks.Add(wizardStartParams.PrinterCaliID);
            exclusiveLocks.Add(wizardStartParams.PrinterId);

            referenceLocks = new List<Guid>();
            referenceLocks.Add(wizardStartParams.CaliContainerID);
            referenceLocks.Add(wizardStartParams.PaperTypeID);
        }

        /// <summary>
        /// Locks all resources needed fro the Cali wizard
        /// </summary>
        /// <param name="wizardStartParams">The CW start parameter</param>
        /// <param name="sessionID">The ID of the lock session</param>
        /// <returns>Quarorio result, Custom error if failed to lock</returns>
        public IQuarorioResult LockCaliResources(CaliWizardStartParams wizardStartParams, Guid sessionID)
        {
            // Locking has two phases: exclusive locks first, then reference locks. If the second
            // phase fails, the whole session is unlocked, so nothing stays held.
            bool locked = false;

            // First lock the resources that are used exclusively
            IList<Guid> exclusiveLocks;
            IList<Guid> referenceLocks;
            GetLockResourcesFromStartParams(wizardStartParams, out exclusiveLocks, out referenceLocks);

            // The name is used only in the lock description and the error text. It falls back to
            // the paper name when the set name is empty, as on the creation-wizard path.
            string caliContainerName = wizardStartParams.CalibrationSetName;
            if (string.IsNullOrEmpty(caliContainerName))
            {
                // Linearization profile has name of media
                caliContainerName = wizardStartParams.PaperName;
            }

            // For example, paper "Glossy" on printer "P1" gives "local Cali Wizard session for
            // Glossy on printer P1".
            string lockingInfo = string.Format("local Cali Wizard session for {0} on printer {1}", caliContainerName, wizardStartParams.PrinterName);
            IQuarorioResult result = this._cpSystem.SystemResourceManager.ExclusivelyLockResource(
                sessionID,
                exclusiveLocks,
                ResourceConsumerID.ConsumerViaCaliWizard,
                lockingInfo,
                out locked);

            if (!result.Succeeded)
            {
                return result;
            }

            // A call can succeed and still report locked as false. That case becomes a localized
            // error naming the container and the printer.
            if (!locked)
            {
                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.CaliWizardFailedToLockResourcesErrorFormat(caliContainerName, wizardStartParams.PrinterName));
            }

            // If the resource are locked we try to lock the resources used as reference
            result = this._cpSystem.SystemResourceManager.LockResources(
                sessionID,
                referenceLocks,
                ResourceConsumerID.ConsumerViaCaliWizard,
                lockingInfo,
                out locked);

            // Locking failed
            if (!result.Succeeded)
            {
                // Releases the exclusive locks from the first phase, which share this session ID.
                this._cpSystem.SystemResourceManager.UnLockResources(sessionID);
                return result;
            }

            if (!locked)
            {
                this._cpSystem.SystemResourceManager.UnLockResources(sessionID);
                return QUARORIO.CPTypes.QuarorioResult.QuarorioResultFactory.GetCustomError(QUARORIO.Localized.Resources.Properties.Resources.CaliWizardFailedToLockResourcesErrorFormat(caliContainerName, wizardStartParams.PrinterName));
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Runs on the wizard thread after the form has closed. It reports only if the wizard
        /// wasn't canceled and recorded at least one iteration. Any exception is logged and skips
        /// the rest of the reporting.
        /// </summary>
        private void CallCaliReport(ICaliWizardBaseController caliWizard)
        {
            try
            {
                if (!_canceled && caliWizard.ActionHistoryStack.Count > 0)
                {

                    // The printer is looked up by its name, not by its ID.
                    string printerTypeName = _cpSystem.SystemPools.PrinterPool.GetPrinter(caliWizard.PrinterName).PrinterTypeName;
                    string printerName = caliWizard.PrinterName;
                    string paperType = caliWizard.PaperName;
                    string calibrationName = caliWizard.CalibrationSetName;

                    string measurementDevice = string.Empty;
                    // One timestamp is used for the log, the XML event and the email, so all three
                    // match.
                    DateTime dateTime = DateTime.Now;
                    string calibrationSource = QUARORIO.Localized.Resources.Properties.Resources.CW_EmailAlert_CalibrationSource;
                    string comments = string.Empty;
                    if (caliWizard.MeasureDevice != null)
                    {
                        measurementDevice = caliWizard.MeasureDevice.DisplayName.Trim();
                    }

                    // The thresholds come from the current condition, and the measured values from
                    // the iteration the user selected, which need not be the last one. A lookup
                    // that throws lands in the outer catch and skips all reporting.
                    double averageThreshold = caliWizard.Condition.CurrentThresholds["CaliWizardAverageDeltaErrorKey"];
                    double maxThreshold = caliWizard.Condition.CurrentThresholds["CaliWizardMaxDeltaErrorKey"];
                    double averageLThreshold = caliWizard.Condition.CurrentThresholds["CaliWizardAverageLuminanceDeltaErrorKey"];
                    double maxLThreshold = caliWizard.Condition.CurrentThresholds["CaliWizardMaxLuminanceDeltaErrorKey"];

                    double meanDeltaEValue = caliWizard.ActionHistoryStack[caliWizard.SelectedCaliIterationIndex].MeasureState.ErrorValues["CaliWizardAverageDeltaErrorKey"];
                    double maxDeltaEValue = caliWizard.ActionHistoryStack[caliWizard.SelectedCaliIterationIndex].MeasureState.ErrorValues["CaliWizardMaxDeltaErrorKey"];
                    double meanLValue = caliWizard.ActionHistoryStack[caliWizard.SelectedCaliIterationIndex].MeasureState.ErrorValues["CaliWizardAverageLuminanceDeltaErrorKey"];
                    double maxLValue = caliWizard.ActionHistoryStack[caliWizard.SelectedCaliIterationIndex].MeasureState.ErrorValues["CaliWizardMaxLuminanceDeltaErrorKey"];
                    // All four values must be strictly below their thresholds. For example, mean
                    // 1.2<2.0, max 3.5<4.0, meanL 0.8<1.0 but maxL 1.5<1.0 fails, so success is
                    // false and the comment text is set.
                    bool success = meanDeltaEValue < averageThreshold && maxDeltaEValue < maxThreshold && meanLValue < averageLThreshold && maxLValue < maxLThreshold;

                    if (!success)
                    {
                        comments = QUARORIO.Localized.Resources.Properties.Resources.CW_EmailAlert_WhenFinished_AndUserAcceptIteration;
                    }

                    // The statistics log is written before the tracking event. The event has its
                    // own try, so a failure there still lets the email go out.
                    _cpSystem.CaliStatLogger.WriteCaliLog(dateTime, printerName, printerTypeName, paperType, calibrationName, calibrationSource, measurementDevice, meanDeltaEValue, maxDeltaEValue, meanLValue, maxLValue, success);
                    try
                    {
                        System.Text.StringBuilder wizardDetails = new System.Text.StringBuilder();
                        using (XmlWriter writer = XmlWriter.Create(wizardDetails))
                        {
                            writer.WriteStartElement("CaliCreationWizard");
                            writer.WriteElementString("TimeStamp", dateTime.ToString());
                            writer.WriteElementString("PrinterName", printerName);
                            writer.WriteElementString("PrinterTypeName", printerTypeName);
                            writer.WriteElementString("PaperName", paperType);
                            writer.WriteElementString("CalibrationName", calibrationName);
                            writer.WriteElementString("CalibrationSource", calibrationSource);
                            writer.WriteElementString("MeasurementDevice", measurementDevice);
                            // "F" gives fixed-point with the current culture's default number of
                            // decimals, and the culture was copied from the caller.
                            writer.WriteElementString("Avg", meanDeltaEValue.ToString("F"));
                            writer.WriteElementString("Max", maxDeltaEValue.ToString("F"));
                            writer.WriteElementString("AvgL", meanLValue.ToString("F"));
                            writer.WriteElementString("MaxL", maxLValue.ToString("F"));
                            writer.WriteElementString("Success", success.ToString());
                            writer.WriteEndElement();
                            writer.Flush();
                            // The event is sent inside the using block, before the writer is
                            // disposed. The writer is flushed first, so all content is in the
                            // builder at this point.
                            _cpSystem.Revulytics.TrackEvent(EventGroup.Warning, EventName.CCWDetails, wizardDetails.ToString());
                        }
                    }
                    catch (Exception e)
                    {
                        Logging.LogException(e);
                    }

                    // Sent only when the calibration-statistics alert is enabled. _canceled is
                    // always false here because of the check above.
                    if (_cpSystem.SystemAlertEmail.CalibrationStatistics)
                    {
                        _cpSystem.CaliStatMailer.SendCalibrationStatisticsEmail(dateTime, printerName, printerTypeName, paperType, calibrationName, calibrationSource, measurementDevice, meanDeltaEValue, maxDeltaEValue, meanLValue, maxLValue, success, _canceled, comments);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e);
            }
            // Outside the try, so the flag is reset even when reporting fails.
            _canceled = false;
        }


        /// <summary>
        /// Invokes the starting of the _targetForm in a new thread
        /// (link to the GUI). The form is only initialized here.
        /// The run operation is startet right after invoking the form
        /// because non UI has to be allowed to do interface calls
        /// </summary>
        /// <param name="caliWizParams">Thread start parameters of the cali wizard</param>
        private void StartCaliWizard(object caliWizParams)
        {
            CaliWizardThreadStartParams startParams = (CaliWizardThreadStartParams) caliWizParams;

            // The delegate picks the form type; each support class passes its own
            // CreateCaliWizard.
            BaseCaliWizardForm caliWizForm = startParams.CreateCaliwizardFunc.Invoke(startParams);
            caliWizForm.InitCaliWizard(startParams.CaliWizard);
            caliWizForm.Logo = startParams.LogoBadgeImage;
            caliWizForm.SetMeasureDevices(startParams.MeasurementDevices);
            // Lets a user cancel mark this run so that no report is made.
            caliWizForm.CaliWizardCancel += new EventHandler(caliWizForm_CaliWizardCancel);

            try
            {
                lock (_caliWizards)
                {
                    // The form is registered before the message loop starts, so CloseWizards can
                    // reach it while it runs.
                    _caliWizards.Add(caliWizForm);
                }

                QUARORIO.CPTypes.LanguageUtil.SetThreadLanguage(); // Multilinguage support

                // Blocks this thread until the form closes.
                Application.Run(caliWizForm);
            }
            catch (Exception e)
            {
                // An unhandled error counts as a cancel, so no report is made for this run. The
                // message box is shown on the wizard thread and its answer is ignored.
                _canceled = true;
                global::BasicTools.Logging.Logging.LogException(e);

                MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_UnhandledExceptionAppThread,
                    QUARORIO.Localized.Resources.Properties.Resources.General_Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Hand);
            }
            finally
            {
                // This is the release paired with the caller's LockCaliResources. It runs whether
                // the loop ended normally or threw.
                _cpSystem.SystemResourceManager.UnLockResources(startParams.SessionID);
                lock (_caliWizards)
                {
                    _caliWizards.Remove(caliWizForm);
                }
            }

            // The report runs after the resources are unlocked and the form is unregistered. The
            // sync event is set only after the report, so Wait returns once the statistics are
            // written.
            try
            {
                CallCaliReport(caliWizForm.CaliWizard);
            }
            catch (Exception e)
            {
                global::BasicTools.Logging.Logging.Log(e);
            }

            // Set this handle after the wizard ended - signal that this thread is ended
            CaliWizardSync.Set();
        }

        /// <summary>
        /// Raised by the form on the wizard thread. It only sets the flag that CallCaliReport
        /// checks.
        /// </summary>
        private void caliWizForm_CaliWizardCancel(object sender, EventArgs e)
        {
            _canceled = true;
        }
    }
}
