/*
 * Counts finished jobs per printer and requests a print-head alignment once a printer reaches its
 * configured number of jobs. Execute maps each update item's job ID to a printer through the
 * database and finds that printer's alignment maintenance item through the printer pool. It then
 * raises an in-memory counter; at the threshold it writes an application event, sets the item's
 * AlignPrintHeads property and resets the counter. The counts live only in this instance's
 * dictionary, so they start from zero whenever the task object is created.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Scheduler;

using ResourceStrings = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.SchedulerTasks
{
    class PrinterAlignPrintHeadsJobCountTask : ITask
    {
        #region Fields

        private const string ANY_STRING = "AnyString";
        private QUARORIO.CPTypes.System.ICPSystem _CpSystem;
        /// <summary>
        /// Jobs counted since the last triggered alignment, keyed by printer ID; an entry appears
        /// with the printer's first counted job.
        /// </summary>
        private Dictionary<Guid, int> _JobCountsPerPrinter;

        #endregion Fields

        #region Constructors

        public PrinterAlignPrintHeadsJobCountTask(QUARORIO.CPTypes.System.ICPSystem iCpSystem)
        {
            _CpSystem = iCpSystem;
            _JobCountsPerPrinter = new Dictionary<Guid, int>();
        }

        #endregion Constructors

        #region Methods

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            // A null event or a null item list counts nothing, and success is still returned.
            if (ea != null)
            {
                UpdateItem[] updateItems = ea.UpdateItems;
                if (updateItems != null)
                {
                    foreach (UpdateItem updateItem in updateItems)
                    {
                        Guid jobID = updateItem.ID;
                        Guid printerID;

                        bool getPrinterOperationSucceeded = _CpSystem.SystemDB.DBGUI.GetPrinterForJob(jobID, out printerID);
                        // Jobs whose printer lookup fails or gives Guid.Empty are skipped without
                        // counting.
                        if (getPrinterOperationSucceeded && (Guid.Empty != printerID))
                        {
                            QUARORIO.CPTypes.Scheduler.IAlignPrintHeadsJobCountable printerPrintHeadAlignmentInfo =
                                this.GetAlignPrintHeadsJobCountSettings(printerID);
                            // A threshold of 0 turns counting off for that printer and leaves any
                            // earlier count as it was.
                            if ((printerPrintHeadAlignmentInfo != null)
                                && (printerPrintHeadAlignmentInfo.PrintHeadAlignmentEveryJobs != 0))
                            {
                                if (_JobCountsPerPrinter.ContainsKey(printerID))
                                {
                                    _JobCountsPerPrinter[printerID] = _JobCountsPerPrinter[printerID] + 1;
                                }
                                else
                                {
                                    _JobCountsPerPrinter.Add(printerID, 1);
                                }

                                // Example with threshold 3: jobs raise the count to 1, 2 and 3.
                                // The third meets the threshold, triggers alignment and resets the
                                // count to 0, so the next alignment needs three more jobs. Each
                                // update item counts once, even if the same job ID repeats in one
                                // event.
                                if (_JobCountsPerPrinter[printerID] >= printerPrintHeadAlignmentInfo.PrintHeadAlignmentEveryJobs)
                                {
                                    _CpSystem.SystemDB.DBCommon.WriteApplicationEvent(
                                            ResourceStrings.ApplicationEventSource_Task,
                                            ResourceStrings.ApplicationEvent_PrinterHeadsAlignmentStarted);

                                    // The constant is assigned to the maintenance item's property;
                                    // its text is not read anywhere in this class.
                                    printerPrintHeadAlignmentInfo.AlignPrintHeads = ANY_STRING;
                                    _JobCountsPerPrinter[printerID] = 0;
                                }
                            }
                        }
                    }
                }
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Scans every maintenance item without stopping, so if several implement the interface,
        /// the last one in the list is returned. Returns null for a null printer, a printer without
        /// maintenance support, or no match.
        /// </summary>
        public static QUARORIO.CPTypes.Scheduler.IAlignPrintHeadsJobCountable GetAlignPrintHeadsJobCountSettings(QUARORIO.CP.Printer.PrinterBase iPrinter)
        {
            QUARORIO.CPTypes.Scheduler.IAlignPrintHeadsJobCountable result = null;

            if ((iPrinter != null) && iPrinter.IsMaintenanceSupported())
            {
                QUARORIO.CP.Printer.PrinterMaintenanceBase[] maintenances = iPrinter.MaintenanceList.ToArray();
                foreach (QUARORIO.CP.Printer.PrinterMaintenanceBase maintenance in maintenances)
                {
                    if (maintenance is QUARORIO.CPTypes.Scheduler.IAlignPrintHeadsJobCountable)
                    {
                        result = (QUARORIO.CPTypes.Scheduler.IAlignPrintHeadsJobCountable)maintenance;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves the ID through the printer pool; an unknown printer gives null, which Execute
        /// treats as nothing to count.
        /// </summary>
        private QUARORIO.CPTypes.Scheduler.IAlignPrintHeadsJobCountable GetAlignPrintHeadsJobCountSettings(System.Guid iPrinterId)
        {
            QUARORIO.CPTypes.Scheduler.IAlignPrintHeadsJobCountable result = null;

            QUARORIO.CP.Printer.PrinterBase startPrinter = _CpSystem.SystemPools.PrinterPool.GetPrinter(iPrinterId);

            if (startPrinter != null)
            {
                result = GetAlignPrintHeadsJobCountSettings(startPrinter);
            }

            return result;
        }

        #endregion Methods
    }
}
