/*
 * Counts finished jobs per printer and triggers a head check-and-clean once a printer's count
 * reaches the check-and-clean frequency in its maintenance settings. For each update item, Execute
 * resolves the job's printer through the database, finds the printer's job-count maintenance item
 * through the pool and raises the in-memory counter. At the frequency it writes an application
 * event, sets CheckCleanHeads and resets the counter. Any exception in the loop is logged and
 * returned as an error result instead of being thrown.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Scheduler;

using ResourceStrings = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.SchedulerTasks
{
    class PrinterCheckAndCleanJobCountTask : ITask
    {
        #region Fields

        private const string ANY_STRING = "AnyString";
        private ICPSystem _cpSystem;
        /// <summary>
        /// Jobs counted per printer since the last triggered check-and-clean; held only in memory
        /// for this instance.
        /// </summary>
        private Dictionary<Guid, int> _JobCountsPerPrinter;

        #endregion Fields

        #region Constructors

        public PrinterCheckAndCleanJobCountTask(ICPSystem iCpSystem)
        {
            _cpSystem = iCpSystem;
            _JobCountsPerPrinter = new Dictionary<Guid, int>();
        }

        #endregion Constructors

        #region Methods

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            if (ea != null)
            {
                // If an item throws, counters already raised for earlier items keep their values,
                // and the remaining items in the event are not processed.
                try 
                {
                    UpdateItem[] updateItems = ea.UpdateItems;
                    if (updateItems != null)
                    {
                        foreach (UpdateItem updateItem in updateItems)
                        {
                            Guid jobID = updateItem.ID;
                            Guid printerID;

                            bool getPrinterOperationSucceeded = _cpSystem.SystemDB.DBGUI.GetPrinterForJob(jobID, out printerID);
                            // Items whose printer lookup fails or gives Guid.Empty are passed
                            // over.
                            if (getPrinterOperationSucceeded && (Guid.Empty != printerID))
                            {
                                ICheckAndCleanJobCountable printerPrintHeadAlignmentInfo =
                                    this.GetCheckAndCleanJobCountSettings(printerID);
                                // A frequency of 0 turns counting off for that printer.
                                if ((printerPrintHeadAlignmentInfo != null)
                                    && (printerPrintHeadAlignmentInfo.CheckAndCleanFrequency != 0))
                                {
                                    if (_JobCountsPerPrinter.ContainsKey(printerID))
                                    {
                                        _JobCountsPerPrinter[printerID] = _JobCountsPerPrinter[printerID] + 1;
                                    }
                                    else
                                    {
                                        _JobCountsPerPrinter.Add(printerID, 1);
                                    }

                                    // Example with frequency 2: the first job sets the count to 1,
                                    // and the second raises it to 2, which triggers the clean and
                                    // resets the count to 0. With frequency 1, every job triggers.
                                    if (_JobCountsPerPrinter[printerID] >= printerPrintHeadAlignmentInfo.CheckAndCleanFrequency)
                                    {
                                        _cpSystem.SystemDB.DBCommon.WriteApplicationEvent(
                                            ResourceStrings.ApplicationEventSource_Task,
                                            ResourceStrings.ApplicationEvent_PrinterAutocleaningHeadsStarted);
                                        
                                        // The property is set only after the event has been
                                        // written. If writing the event throws, the count stays at
                                        // or above the frequency and the next job triggers again.
                                        printerPrintHeadAlignmentInfo.CheckCleanHeads = ANY_STRING;
                                        _JobCountsPerPrinter[printerID] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    global::BasicTools.Logging.Logging.LogException(ex);
                    return QuarorioResultFactory.GetErrorFromException(ex);
                }
            }

            // A null event or null item list also returns success.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The last matching maintenance item wins; null for a null printer, a printer without
        /// maintenance support, or no match.
        /// </summary>
        public static ICheckAndCleanJobCountable GetCheckAndCleanJobCountSettings(QUARORIO.CP.Printer.PrinterBase printer)
        {
            ICheckAndCleanJobCountable result = null;

            if ((printer != null) && printer.IsMaintenanceSupported())
            {
                QUARORIO.CP.Printer.PrinterMaintenanceBase[] maintenances = printer.MaintenanceList.ToArray();
                foreach (QUARORIO.CP.Printer.PrinterMaintenanceBase maintenance in maintenances)
                {
                    if (maintenance is ICheckAndCleanJobCountable)
                    {
                        result = (ICheckAndCleanJobCountable)maintenance;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// An ID the printer pool doesn't know gives null, so the job is not counted.
        /// </summary>
        private ICheckAndCleanJobCountable GetCheckAndCleanJobCountSettings(System.Guid printerId)
        {
            ICheckAndCleanJobCountable result = null;

            QUARORIO.CP.Printer.PrinterBase startPrinter = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerId);

            if (startPrinter != null)
            {
                result = GetCheckAndCleanJobCountSettings(startPrinter);
            }

            return result;
        }

        #endregion Methods
    }
}
