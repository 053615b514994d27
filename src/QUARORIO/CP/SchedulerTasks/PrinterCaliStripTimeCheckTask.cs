/*
 * Runs scheduled calibration verification for every pooled printer whose measurement device is
 * ExactSpectroScan12. For each Ex900Maintenance or ESCPx500Maintenance entry that is not disabled,
 * Execute asks CalculateScheduler whether the entry's verification schedule is due now. When it is
 * due, the entry's setting picks either every container for the printer or one configured
 * container. Containers from other creators are dropped. Each printer calibration of the kept
 * containers that belongs to this printer gets a logged application event, a verification request
 * and a new last execution time on the entry. A printer is saved back to the pool only when at
 * least one verification started for it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTools.EventsCalculateScheduler;
using QUARORIO.CP.Printer;
using QUARORIO.CP.CaliContainers;
using static QUARORIO.CP.AppForm;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers;
using QUARORIO.CP.Standard;

namespace QUARORIO.CP.SchedulerTasks
{
    /// <summary>
    /// Time-based calibration checks for printers whose measurement device is ExactSpectroScan12.
    /// Ex900 and ESCPx500 maintenance are handled in the same way.
    /// </summary>
    [ComVisible(false)]
    [Log("CaliCheck")]
    class PrinterCaliStripTimeCheckTask : TraceBase<PrinterCaliStripTimeCheckTask>, ITask
    {
        /// <summary>
        /// Used only when the pool returns no printer array at all.
        /// </summary>
        private const string STR_ERROR_NOPRINTER = "Used printer not found";

        /// <summary>
        /// Set once by the constructor, which does nothing else, so every pool, database and
        /// controller lookup happens at Execute time.
        /// </summary>
        private ICPSystem _cpSystem = null;

        public PrinterCaliStripTimeCheckTask(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        #region ITask Members

        /// <summary>
        /// The event argument is never read, so a null or any other event runs the full check over
        /// all printers.
        /// </summary>
        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            // A null array is an error, but an empty array skips the loop and returns success.
            PrinterBase[] prArr = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();

            if (prArr == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(STR_ERROR_NOPRINTER));
            }

            foreach (PrinterBase printer in prArr)
            {
                // Printers with any other measurement device are skipped completely.
                if (printer.PrinterInstanceMeasDev == MeasurementDeviceType.ExactSpectroScan12)
                {
                    // Reset for each printer, so it only decides whether this printer is saved.
                    bool isCaliFound = false;

                    // Walks the printer's live maintenance list directly, not a copy.
                    foreach (PrinterMaintenanceBase pmi in printer.MaintenanceList)
                    {
                        // Starts false for each maintenance entry and stays false for entries of
                        // any other type.
                        bool isTimeForExecuteTask = false;

                        // An entry that casts to Ex900Maintenance is handled only by this branch
                        // and never reaches the ESCPx500 test.
                        Ex900Maintenance ex900Maintenance = pmi as Ex900Maintenance;
                        if (ex900Maintenance != null)
                        {
                            // A disabled setting skips the schedule evaluation.
                            if (ex900Maintenance.CaliVerificationID != PrinterMaintenanceBase.DISABLED_CALIBRATIONS_FOR_MEDIA_ID)
                            {
                                // DateTime.Now is read again for each entry, so entries are tested
                                // against slightly different instants within one run.
                                isTimeForExecuteTask = CalculateScheduler.IsTimeForExecuteTask(DateTime.Now, ex900Maintenance.CaliVerificationSchedulerStartTime, ex900Maintenance.CaliVerificationLastExecutionTime, ex900Maintenance.SelectedDaysForCaliVerification, ex900Maintenance.CaliVerificationRepeatIntervalWeeks, ex900Maintenance.CaliVerificationStartDateTime);

                                if (isTimeForExecuteTask)
                                {
                                    Trace(TraceLevels.Verbose, "Find cali set for " + printer.PrinterName);

                                    // Calibration all media
                                    // Disabled
                                    // Chosen cali

                                    List<CaliContainer> iCalis = new List<CaliContainer>();
                                    // "All for media" takes every container for the printer.
                                    // Otherwise only the one configured container is used.
                                    if (ex900Maintenance.CaliVerificationID.Equals(PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID))
                                    {
                                        // The empty list created above is replaced by the pool's
                                        // list of containers for this printer.
                                        iCalis = _cpSystem.SystemPools.CaliContainers.Get(printer);
                                    }
                                    else
                                    {
                                        // A single configured verification ID gives a one-item
                                        // list.
                                        CaliContainer iCali = _cpSystem.SystemPools.CaliContainers.Get(ex900Maintenance.CaliVerificationID);
                                        iCalis.Add(iCali);
                                    }

                                    foreach (CaliContainer iCali in iCalis)
                                    {
                                        // Only containers made by this creator are checked.
                                        if (iCali.Creator == Standard.Standard.QUARORIOCreatorID)
                                        {
                                            Trace(TraceLevels.Verbose, "Find printer cali for " + iCali.Name);

                                            // Returns the printer calibrations stored for this
                                            // container, for every printer that uses it.
                                            PrinterCaliColection pcc = _cpSystem.SystemPools.PrinterCalibrationPool.Get(iCali);

                                            // A container's printer calibrations can belong to
                                            // several printers, so they are filtered to this one.
                                            List<PrinterCali> found = pcc.FindAll(p => p.Printer == printer.PrinterID);

                                            foreach (PrinterCali pc in found)
                                            {
                                                Trace(TraceLevels.Verbose, "Execute cali check for " + pc.Calibration);

                                                // One application event is written per printer
                                                // calibration, before its verification is requested.
                                                _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEvent_CaliCheck, Resources.ApplicationEvent_CaliCheckStarted);

                                                // Passes the printer calibration ID, so each matched
                                                // calibration gets its own verification request.
                                                QUARORIO.CP.AppForm.Controller.GetCaliVerificationContoller().VerifyCalibration(pc.ID);

                                                // Updated after each check, so the last execution
                                                // time is the time of the final check started in
                                                // this run.
                                                ex900Maintenance.CaliVerificationLastExecutionTime = DateTime.Now;

                                                // Set only when a verification was actually
                                                // requested. A due schedule that matches no printer
                                                // calibration leaves the last execution time
                                                // unchanged and the printer unsaved.
                                                isCaliFound = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Reached only for entries that are not Ex900Maintenance. Entries of
                            // any other maintenance type fall through with nothing done.
                            ESCPx500Maintenance escpx500Maintenance = pmi as ESCPx500Maintenance;
                            if (escpx500Maintenance != null)
                            {
                                // The same disabled test as the Ex900 branch, using this entry's
                                // own verification fields.
                                if (escpx500Maintenance.CaliVerificationID != PrinterMaintenanceBase.DISABLED_CALIBRATIONS_FOR_MEDIA_ID)
                                {
                                    // Uses the ESCPx500 entry's own start time, selected days,
                                    // week interval and start date, so the two entry types keep
                                    // independent schedules.
                                    isTimeForExecuteTask = CalculateScheduler.IsTimeForExecuteTask(DateTime.Now, escpx500Maintenance.CaliVerificationSchedulerStartTime, escpx500Maintenance.CaliVerificationLastExecutionTime, escpx500Maintenance.SelectedDaysForCaliVerification, escpx500Maintenance.CaliVerificationRepeatIntervalWeeks, escpx500Maintenance.CaliVerificationStartDateTime);

                                    if (isTimeForExecuteTask)
                                    {
                                        Trace(TraceLevels.Verbose, "Find cali set for " + printer.PrinterName);

                                        // Calibration all media
                                        // Disabled
                                        // Chosen cali

                                        List<CaliContainer> iCalis = new List<CaliContainer>();
                                        // Same selection as the Ex900 branch above.
                                        if (escpx500Maintenance.CaliVerificationID.Equals(PrinterMaintenanceBase.CALIBRATE_ALL_CALIBRATIONS_FOR_MEDIA_ID))
                                        {
                                            // Every container for the printer, as in the Ex900
                                            // branch.
                                            iCalis = _cpSystem.SystemPools.CaliContainers.Get(printer);
                                        }
                                        else
                                        {
                                            // One configured container, looked up by the entry's
                                            // verification ID.
                                            CaliContainer iCali = _cpSystem.SystemPools.CaliContainers.Get(escpx500Maintenance.CaliVerificationID);
                                            iCalis.Add(iCali);
                                        }

                                        foreach (CaliContainer iCali in iCalis)
                                        {
                                            // Containers from other creators are skipped here too.
                                            if (iCali.Creator == Standard.Standard.QUARORIOCreatorID)
                                            {
                                                Trace(TraceLevels.Verbose, "Find printer cali for " + iCali.Name);

                                                PrinterCaliColection pcc = _cpSystem.SystemPools.PrinterCalibrationPool.Get(iCali);

                                                // Keeps only printer calibrations whose Printer
                                                // field equals this printer's ID.
                                                List<PrinterCali> found = pcc.FindAll(p => p.Printer == printer.PrinterID);

                                                foreach (PrinterCali pc in found)
                                                {
                                                    Trace(TraceLevels.Verbose, "Execute cali check for " + pc.Calibration);

                                                    _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEvent_CaliCheck, Resources.ApplicationEvent_CaliCheckStarted);

                                                    // Each match gets its own verification request, as
                                                    // in the Ex900 branch.
                                                    QUARORIO.CP.AppForm.Controller.GetCaliVerificationContoller().VerifyCalibration(pc.ID);

                                                    // Stamped with the full current time, seconds
                                                    // included, after each request. After several
                                                    // matches it holds the time of the last one.
                                                    escpx500Maintenance.CaliVerificationLastExecutionTime = DateTime.Now;

                                                    // Marks the printer for saving once any ESCPx500
                                                    // verification has started.
                                                    isCaliFound = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Saved only when at least one check started, so that the new last execution
                    // times persist.
                    if (isCaliFound)
                    {
                        // Runs after all maintenance entries of this printer are processed, so one
                        // save covers the last execution times of every entry changed in this run.
                        _cpSystem.SystemPools.PrinterPool.UpdatePrinterPool(printer);
                    }
                }
            }

            // Always succeeds once the printer list exists.
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion
    }
}
