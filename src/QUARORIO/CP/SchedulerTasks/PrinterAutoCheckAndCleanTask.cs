/*
 * Timer task that starts an automatic check-and-clean of one printer's heads on that printer's own
 * weekly schedule. The constructor binds the task to a printer and caches the printer's auto
 * check-and-clean maintenance item, throwing if there is none; UpdateTask refreshes that cache
 * later. IsItTimeForExecute passes the cached schedule settings and the current time to the
 * scheduler calculator. On a timer event, Execute stamps the last execution time and calls
 * StartCheckAndClean. That method reloads the printer from the pool, may warn about poor network
 * quality, carries the stamp over to the fresh maintenance item, then sets CheckCleanHeads and
 * updates the pool.
 */
using System;
using System.Windows.Forms;

using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTools.EventsCalculateScheduler;
using QUARORIO.CPTools.Scheduler;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using ResourceStrings = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.SchedulerTasks
{
    [LogAttribute("PrinterAutoCheckAndCleanTask")]
    public class PrinterAutoCheckAndCleanTask : TraceBase<PrinterAutoCheckAndCleanTask>,
        ITimerTask
    {
        private const string _errorPrnMissing = "Printer not found";
        private const string _errorCheckAndCleanTimeMissing =
            "Check and clean time for printer missing";
        private const string _errorNoExectask = "No executable time task";
        private const string _msgStartAutoCheckAndClean = "STARTAUTOCLEAN:  {0}";

        //fileds
        private readonly ICPSystemPools _pools;
        private readonly IProductInfo _productInfo;
        private readonly ICPDatabase _db;
        //The printer this task belongs to
        private readonly Guid _printerId;
        //Task to start automatic check and clean
        private IAutoCheckAndClean _acct;

        //prop
        public Boolean IsItTimeForExecute
        {
            get
            {
                // False when no maintenance item is cached or the feature is switched off.
                // Otherwise the calculator decides from the current time, the start time, the last
                // execution time, the selected days, the repeat interval in weeks and the start
                // date.
                return _acct != null && _acct.AutoCheckAndCleanInUse &&
                CalculateScheduler.IsTimeForExecuteTask(
                    DateTime.Now,
                    _acct.AutoCheckAndCleanSchedulerStartTime,
                    _acct.AutoCheckAndCleanLastExecutionTime,
                    _acct.SelectedDaysForCheckAndClean,
                    _acct.AutoCheckAndCleanRepeatIntervalInWeeks,
                    _acct.AutoCheckAndCleanStartDateTime);
            }
        }

        public Guid PrinterId => _printerId;

        //constructor
        public PrinterAutoCheckAndCleanTask(PrinterBase prn, ICPSystemPools pools,
            IProductInfo productInfo, ICPDatabase db)
        {
            // The ID is assigned before UpdateTask runs, because UpdateTask accepts only a printer
            // whose ID matches it.
            _printerId = prn.PrinterID;
            _pools = pools;
            _productInfo = productInfo;
            _db = db;
            // A printer without an auto check-and-clean maintenance item makes construction fail
            // with an exception.
            if (!UpdateTask(prn))
            {
                _printerId = Guid.Empty;
                throw new Exception(
                    "Printer heads will not be checked and cleaned automatically!");
            }
        }

        //methods
        public Boolean UpdateTask(PrinterBase prn)
        {
            // A printer with a different ID is refused, and the cached item stays as it was.
            if (prn.PrinterID != _printerId)
            {
                return false;
            }
            // For a matching printer the cache is replaced. It becomes null if the printer no
            // longer has the item, which makes IsItTimeForExecute false.
            _acct = GetAutoCheckAndCleanTimerFromPrinter(prn, _pools);
            if (_acct == null)
            {
                return false;
            }
            return true;
        }

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            if (ea != null)
            {
                // Only timer events start the clean; any other event type, or a task whose printer
                // ID is empty, gets an error result.
                if (ea is TimerSchedulerEvent)
                {
                    if (_printerId != Guid.Empty)
                    {
                        // The execution time is recorded before starting, so it is kept even when
                        // StartCheckAndClean returns an error.
                        _acct.AutoCheckAndCleanLastExecutionTime = DateTime.Now;
                        return StartCheckAndClean();
                    }
                }
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException(_errorNoExectask));
            }
            else
            {
                //return true, becase this is update (in some case)
                return QuarorioResultFactory.GetSuccess();
            }
        }

        //private methods
        private IQuarorioResult StartCheckAndClean()
        {
            StaticTrace(TraceLevels.Info, _msgStartAutoCheckAndClean);
            // The printer is looked up again by ID, so the run works on the pool's current printer
            // object rather than the one given to the constructor.
            var prn = _pools.PrinterPool.GetPrinter(_printerId);
            if (prn == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(_errorPrnMissing));
            }
            // The warning appears only when network quality is not Good and the system default
            // asks for such warnings. MessageBox.Show is modal and blocks this thread until the
            // user closes it.
            if (prn.NetworkQualityState != NetworkQuality.Good &&
                QUARORIO.CP.AppForm.Controling.GeneralSettings.SystemDefaults.ShowWarningsAboutNetworkQualityToUser)
            {
                MessageBox.Show(ResourceStrings.StartCalibrationeWhenPrinterNetworkIslowQuality,
                    _productInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // Reads the maintenance item from the freshly loaded printer, which also points that
            // item's Printer at this object.
            var acct = GetAutoCheckAndCleanTimerFromPrinter(prn,
                _pools);
            if (acct == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(_errorCheckAndCleanTimeMissing));
            }
            // Copies the stamp set in Execute into the fresh item before it replaces the cached
            // one, so the schedule keeps the latest execution time.
            acct.AutoCheckAndCleanLastExecutionTime = _acct.AutoCheckAndCleanLastExecutionTime;
            _acct = acct;

            // Without a job-count maintenance item nothing is requested and no event is written,
            // but success is still returned.
            var countable = GetCheckAndCleanJobCountSettings(prn);
            if (countable != null)
            {
                _db.DBCommon.WriteApplicationEvent(
                    ResourceStrings.ApplicationEventSource_Task,
                    ResourceStrings.ApplicationEvent_PrinterAutocleaningStarted);

                countable.CheckCleanHeads = "AnyString";
                // Hands the printer back to the pool after its maintenance item has been changed.
                _pools.PrinterPool.UpdatePrinterPool(prn);
            }

            Trace(TraceLevels.Info, _msgStartAutoCheckAndClean);
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// If several maintenance items implement the interface, the last one in the list is
        /// returned; otherwise the result is null.
        /// </summary>
        private static ICheckAndCleanJobCountable GetCheckAndCleanJobCountSettings(
            PrinterBase printer)
        {
            ICheckAndCleanJobCountable result = null;

            if ((printer != null) && printer.IsMaintenanceSupported())
            {
                PrinterMaintenanceBase[] maintenances =
                    printer.MaintenanceList.ToArray();
                foreach (PrinterMaintenanceBase maintenance in maintenances)
                {
                    if (maintenance is ICheckAndCleanJobCountable)
                    {
                        result = (ICheckAndCleanJobCountable) maintenance;
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Unlike the job-count lookup, returns the first matching item and, as a side effect, sets
        /// that item's Printer to the given printer. Returns null for a null printer, a printer
        /// without maintenance support, or no match.
        /// </summary>
        public static IAutoCheckAndClean GetAutoCheckAndCleanTimerFromPrinter(
            PrinterBase prn, ICPSystemPools pools)
        {
            if ((prn != null) && prn.IsMaintenanceSupported())
            {
                PrinterMaintenanceBase[] maintenances = prn.MaintenanceList.ToArray();
                foreach (PrinterMaintenanceBase maintenance in maintenances)
                {
                    if (maintenance is IAutoCheckAndClean)
                    {
                        IAutoCheckAndClean iAcct = (IAutoCheckAndClean) maintenance;

                        iAcct.Printer = prn;

                        return iAcct;
                    }
                }
            }

            return null;
        }
    }
}
