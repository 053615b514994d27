/*
 * Runs scheduled automatic calibration for one printer. The constructor binds the task to a
 * printer ID and calls UpdateTask, which finds the printer's auto-calibration timer settings among
 * its maintenance entries, attaches a change handler while FirstCheck is set, and stores the next
 * execution time. The scheduler checks IsItTimeForExecute and then calls Execute with a timer
 * event; Execute stamps the last execution time, runs StartAutoCalibration and recomputes the next
 * time. StartAutoCalibration re-reads the printer from the pool and hands the calibrations that
 * match the timer's container and paper selection to the auto-calibration wizard support.
 */
using System;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.Db;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CPTools.EventsCalculateScheduler;
using QUARORIO.CPTools.Scheduler;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes;
using QUARORIO.CP.Printer;
using QUARORIO.Printers;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.Calibration;
using QUARORIO.CP.Standard;
using static QUARORIO.CP.AppForm;

namespace QUARORIO.CP.SchedulerTasks
{
    public class PrinterAutoCaliTask : ITimerTask, ITask
    {
        private const string _errorPrnMissing = "Printer not found";
        private const string _errorCaliTimeMissing = "Calibration time for printer missing";
        private const string _errorNoPrinterCali = "No printer calibration for calibration";
        private const string _errorXmlPrinterCali = "Can't set config for printr calibration (xml)";
        private const string _errorNoExectask = "No executable time task";

        private const string _msgExecute = "EXECUTE: Act time: {0} Next execution: {1} Last execution: {2}";
        private const string _msgStartAutoCali = "STARTAUTOCALI:  {0}";

        private readonly ICPSystem _system;
        private readonly Guid _printerId;

        private IAutoCaliTimerable _act;

        private DateTime NextExecutionTime
        {
            get
            {
                // Computed from the current time and the timer's start time, selected days, repeat
                // interval in weeks and start date; _act must already be set, which UpdateTask
                // ensures before the first read.
                return
                    CalculateScheduler.GetNextExecutionTime(DateTime.Now, _act.AutoCaliSchedulerStartTime, _act.SelectedDays, _act.AutoCaliRepeatIntervalWeeks, _act.AutoCaliStartDateTime);
            }
        }

        #region ITimerTask Members

        public bool IsItTimeForExecute
        {
            get
            {
                // False when no timer settings were found or AutoCali is Guid.Empty; otherwise the
                // scheduler decides from the schedule fields together with the last execution
                // time.
                return _act != null && _act.AutoCali != Guid.Empty &&
                       CalculateScheduler.IsTimeForExecuteTask(DateTime.Now, _act.AutoCaliSchedulerStartTime, _act.AutoCaliLastExecutionTime, _act.SelectedDays, _act.AutoCaliRepeatIntervalWeeks, _act.AutoCaliStartDateTime);
            }
        }

        public Guid PrinterId
        {
            get { return _printerId; }
        }

        #endregion

        public PrinterAutoCaliTask(PrinterBase prn, ICPSystem system)
        {
            _printerId = prn.PrinterID;
            _system = system;

            // A printer without auto-calibration timer settings cannot be scheduled, so
            // construction fails with an exception instead of producing a task without settings.
            if (UpdateTask(prn) == false)
            {
                _printerId = Guid.Empty;
                throw new Exception("Printer can will not be calibrated automatically!");
            }
        }

        public bool UpdateTask(PrinterBase prn)
        {
            if (prn.PrinterID != _printerId)
            {
                return false;
            }

            _act = getAutoCaliTimerFromPrinter(prn, _system.SystemPools);

            if (_act == null)
            {
                return false;
            }

            // The handler is attached only while FirstCheck is true, and the flag is cleared
            // first, so calling UpdateTask again with the same settings object doesn't add a
            // second subscription.
            if (_act.FirstCheck == true)
            {
                _act.FirstCheck = false;
                _act.PropertyChanged += _act_PropertyChanged;
            }

            // next execution time has to be calculated whenever the act object is changed
            _act.NextExecutionTime = this.NextExecutionTime;

            return true;
        }

        private void _act_PropertyChanged(object sender, EventArgs e)
        {
            // Any property change on the timer settings refreshes the stored next execution time,
            // keeping it in step with edits to the schedule fields.
            _act.NextExecutionTime = this.NextExecutionTime;
        }

        #region ITask Members

        public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            // A null argument returns success without calibrating; any event other than a timer
            // event, or a task whose printer ID was cleared, returns an error result.
            if (ea != null)
            {
                if (!(ea is TimerSchedulerEvent) || _printerId == Guid.Empty)
                {
                    return
                        QuarorioResultFactory.GetErrorFromException(
                            new InvalidOperationException(_errorNoExectask));
                }

                TimerSchedulerEvent timerEA = (TimerSchedulerEvent)ea;

                _act.AutoCaliLastExecutionTime = DateTime.Now;

                IQuarorioResult res = StartAutoCalibration();

                _act.NextExecutionTime = this.NextExecutionTime;

                return res;
            }
            else
            {
                return QuarorioResultFactory.GetSuccess();
            }
        }

        private IQuarorioResult StartAutoCalibration()
        {
            Logging.LogMessage(string.Format(_msgStartAutoCali, "Internal Message: AutoScheduler Start"));
            // The printer is fetched again from the pool rather than reusing the one given to
            // UpdateTask; a missing printer yields an error result.
            PrinterBase prn = _system.SystemPools.PrinterPool.GetPrinter(_printerId);
            if (prn == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(_errorPrnMissing));
            }

            // The warning is modal, so calibration waits until the user closes it.
            if (prn.NetworkQualityState != NetworkQuality.Good && _system.SystemDefaults.ShowWarningsAboutNetworkQualityToUser)
            {
                MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.StartCalibrationeWhenPrinterNetworkIslowQuality, _system.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // Read from the freshly fetched printer; its AutoCali value drives the filter below,
            // while _act is the object stamped in Execute.
            IAutoCaliTimerable tim = getAutoCaliTimerFromPrinter(prn, _system.SystemPools);

            if (tim == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(_errorCaliTimeMissing));
            }

            PrinterCaliColection pCaliColl;

            IQuarorioResult getPrinterCaliForPrinterRes = _system.SystemPools.PrinterCalibrationPool.GetPrinterCaliForPrinter(_printerId, out pCaliColl);
            if (!getPrinterCaliForPrinterRes.Succeeded || pCaliColl.Count == 0)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(_errorNoPrinterCali));
            }

            foreach (PrinterCali iPc in pCaliColl)
            {
                QUARORIO.CP.CaliContainers.CaliContainer con = _system.SystemPools.CaliContainers.GetCaliContainerDetail(iPc.CaliContainerDetail);

                // An entry qualifies when its container exists, the timer selects all calibrations
                // or this container's ID, and the paper fits: an entry with empty PaperType needs
                // the container to list the printer type with the loaded paper type, otherwise
                // PaperType must equal the loaded paper type. Example: AutoCali is container C,
                // the entry has empty PaperType, and C lists the printer type and loaded paper, so
                // it runs.
                if (con != null &&
                   (tim.AutoCali == PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID || con.ID == tim.AutoCali) &&
                   (iPc.PaperType == Guid.Empty && con.ContainsPrinterPaperType(prn.PrinterTypeID, prn.Media.PaperType) ||
                    iPc.PaperType != Guid.Empty && iPc.PaperType.Equals(prn.Media.PaperType)))
                {
                    if (con.ContainsDetailForInternalMeasurementDevice)
                    {
                        IQuarorioResult res = QuarorioResultFactory.GetSuccess();

                        Logging.LogMessage(string.Format(_msgStartAutoCali, "Internal Message: Init End"));
                        _system.SystemDB.DBCommon.WriteApplicationEvent(QUARORIO.Localized.Resources.Properties.Resources.ApplicationEventSource_AutoCalibration, QUARORIO.Localized.Resources.Properties.Resources.ApplicationEvent_CalibrationStarted);
                        res = _system.AutoCaliWizardSupport.AutoCalibratePrinter(prn, con, iPc.ID, CallSource.Scheduler);
                        Logging.LogMessage(string.Format(_msgStartAutoCali, "Internal Message: Started"));

                        if (!res.Succeeded)
                        {
                            _system.SystemDB.DBCommon.WriteApplicationEvent(QUARORIO.Localized.Resources.Properties.Resources.ApplicationEventSource_AutoCalibration, QUARORIO.Localized.Resources.Properties.Resources.ApplicationEvent_CalibrationFailed);
                            MessageBox.Show(Form.ActiveForm, res.UserMessage, QUARORIO.Localized.Resources.Properties.Resources.StartAutoCaliWizardErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            Logging.LogMessage(string.Format(_msgStartAutoCali, "Internal Message: Started successfully"));
                            // The stored time is the current time cut to the whole minute, for
                            // example 14:37:52 becomes 14:37:00.
                            tim.AutoCaliLastExecutionTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
                            _system.SystemDB.DBCommon.WriteApplicationEvent(QUARORIO.Localized.Resources.Properties.Resources.ApplicationEventSource_AutoCalibration, QUARORIO.Localized.Resources.Properties.Resources.ApplicationEvent_CalibrationFinished);
                        }

                        _system.SystemPools.PrinterPool.UpdatePrinterPool(prn);
                        Logging.LogMessage(string.Format(_msgStartAutoCali, "Internal Message: Execution Time"));

                        // With a single container selected the loop stops after the first
                        // calibrated entry; with the all-calibrations selection every matching
                        // entry is calibrated in turn.
                        if (tim.AutoCali != PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID)
                        {
                            break;
                        }
                    }
                }
            }

            Logging.LogMessage(string.Format(_msgStartAutoCali, "Internal Message: AutoScheduler End"));

            // Individual wizard failures are reported only through the event log and a message
            // box; the method returns success once the loop ends.
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        /// <summary>
        /// Returns the first maintenance entry implementing IAutoCaliTimerable after setting its
        /// Printer to prn, or null for a null printer, no maintenance support or no such entry; the
        /// loop walks an array copy of the list.
        /// </summary>
        public static IAutoCaliTimerable getAutoCaliTimerFromPrinter(PrinterBase prn, ICPSystemPools pools)
        {
            if (prn != null && prn.IsMaintenanceSupported())
            {
                PrinterMaintenanceBase[] prArr = prn.MaintenanceList.ToArray();
                foreach (PrinterMaintenanceBase pMe in prArr)
                {
                    if (pMe is IAutoCaliTimerable)
                    {
                        IAutoCaliTimerable ret = (IAutoCaliTimerable)pMe; ;

                        ret.Printer = prn;

                        return ret;
                    }
                }
            }
            return null;
        }
    }
}
