/*
 * Runs as a scheduled task in two passes over the system pools. First it walks the stored printer
 * calibrations, looks up each one's container detail and rules, and marks those past their age
 * limit, saving only the newly marked ones and logging an event with their count. Then it flags
 * every printer that has no calibration as needing one, saves it through the printer pool and logs
 * a second event with that count. Missing data is traced and skipped rather than failing, and
 * every return gives success, even when saving fails.
 */
using System;
using System.Runtime.InteropServices;

using QUARORIO.CP;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.Db;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using BasicTools.Logging;
using QUARORIO.Printers;
using QUARORIO.CPTypes.Printer;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;

namespace QUARORIO.CP
{
    /// <summary>
    /// Marks calibrations as outdated once they pass MaxAge and flags printers without any
    /// calibration.
    /// </summary>
    [LogAttribute("Calibration")]
    [ComVisible(false)]
    public class PrinterCaliCheckTask : global::BasicTools.TraceBase<PrinterCaliCheckTask>, ITask
    {
        #region Members

        /// <summary>
        /// Set only by the constructor; every pool and database access in Execute goes through it.
        /// </summary>
        private ICPSystem _cpSystem;

        #endregion Members

        #region Constructors

        public PrinterCaliCheckTask(QUARORIO.CPTypes.System.ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }
        #endregion Constructors

        /// <summary>
        /// The scheduler arguments are not read; each run does the same work.
        /// </summary>
        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            Trace(TraceLevels.Verbose, "Execute PrinterCaliCheckTask");

            // A null collection skips only the outdated pass; the printer pass below still runs.
            PrinterCaliColection calisList = _cpSystem.SystemPools.PrinterCalibrationPool.Get();
            if (calisList != null)
            {
                PrinterCaliColection outdatedCalis = new PrinterCaliColection();

                foreach (PrinterCali cali in calisList)
                {
                    // Entries whose detail or rules cannot be found are skipped, so their outdated
                    // flag stays as it was.
                    CaliContainer caliDetail = _cpSystem.SystemPools.CaliContainers.GetCaliContainerDetail(cali.CaliContainerDetail);

                    if (caliDetail == null)
                    {
                        Trace(TraceLevels.Verbose, "Internal Error: PrinterCaliCheck - no cali for detail ID: " + cali.CaliContainerDetail.ToString());
                        continue;
                    }
                    QUARORIO.DeviceCalibration.ICalibrationRules calibrationRules = caliDetail.GetCalibrationRules();

                    if (calibrationRules == null)
                    {
                        Trace(TraceLevels.Verbose, "Internal Error: PrinterCaliCheck - no cali rules for cali container: " + caliDetail);
                        continue;
                    }

                    // Calibrations whose rules do not use MaxAge are never marked outdated here.
                    if (calibrationRules.UseMaxAge)
                    {
                        DateTime expiringDate = cali.LastCalibrationDate;
                        // MaxAge is in days; calibrated on 1 March with MaxAge 30 expires on 31
                        // March, compared against local time.
                        expiringDate = expiringDate.AddDays(calibrationRules.MaxAge);

                        // The comparison is strict, so at the exact expiry moment the calibration
                        // still counts as valid.
                        bool calibrationOutdated = expiringDate < DateTime.Now;

                        // Only newly outdated calibrations are collected, so the count and event
                        // cover changes from this run only.
                        if (calibrationOutdated && !cali.CalibrationOutdated)
                        {
                            // The flag is set on the listed object before saving, so it stays set
                            // on that object even if SetPrinterCalis fails.
                            cali.CalibrationOutdated = true;
                            outdatedCalis.Add(cali);
                        }
                    }
                }

                // Called even with an empty collection; the event is written only when something
                // changed and saving succeeded.
                IQuarorioResult calibrationResult = _cpSystem.SystemPools.PrinterCalibrationPool.SetPrinterCalis(outdatedCalis);

                if (calibrationResult.Succeeded && outdatedCalis.Count > 0)
                {
                    _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(QUARORIO.Localized.Resources.Properties.Resources.ApplicationEventSource_Task, string.Format(QUARORIO.Localized.Resources.Properties.Resources.ApplicationEvent_CalisOutdated, outdatedCalis.Count));
                }
            }
            // Runs whatever the outcome of the calibration pass, including a failed save.
            PrinterBase[] ppPrinters = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();
            if (ppPrinters == null)
            {
                return QuarorioResultFactory.GetSuccess();
            }
            int addedCnt = 0;
            foreach (PrinterBase prPrinter in ppPrinters)
            {
                // Already flagged printers are skipped, so each printer is saved and counted once.
                if (!_cpSystem.SystemPools.PrinterPool.HasCalibration(prPrinter) && !prPrinter.CurrentPrintmodeConfigurationForCaliset.NeedsCalibration)
                {
                    // Only the print mode configuration used for the calibration set is flagged.
                    prPrinter.CurrentPrintmodeConfigurationForCaliset.NeedsCalibration = true;
                    IQuarorioResult saveResult = _cpSystem.SystemPools.PrinterPool.UpdatePrinterPool(prPrinter);
                    
                    TraceIf(!saveResult.Succeeded, saveResult);
                    // Counted even when saving failed; the failure is only traced.
                    addedCnt++;
                }
            }
            if (addedCnt > 0)
            {
                // The count can include printers whose save failed, since addedCnt is raised
                // regardless.
                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(QUARORIO.Localized.Resources.Properties.Resources.ApplicationEventSource_Task, string.Format(QUARORIO.Localized.Resources.Properties.Resources.ApplicationEvent_PrinterNeedCalibration, addedCnt));
            }
            return QuarorioResultFactory.GetSuccess();
        }

    }
}
