/*
 * Counts finished jobs per printer and requests a nozzle test print once a printer's count reaches
 * the nozzle test frequency in its maintenance settings. Execute maps each update item's job to
 * its printer through the database and finds the printer's nozzle-test maintenance item through
 * the pool. It then raises the in-memory counter and, at the threshold, sets NozzleTest, resets
 * the counter and writes an application event. Nothing is caught here, so an exception from a
 * lookup or from the event write leaves Execute and reaches the caller.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Scheduler;

using ResourceStrings = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.SchedulerTasks
{
    class PrinterNozzleTestJobCountTask : ITask
    {
        #region Fields

        private const string ANY_STRING = "AnyString";
        private QUARORIO.CPTypes.System.ICPSystem _CpSystem;
        /// <summary>
        /// Jobs counted per printer since the last requested nozzle test; held only in memory for
        /// this instance.
        /// </summary>
        private Dictionary<Guid, int> _JobCountsPerPrinter;

        #endregion Fields

        #region Constructors

        public PrinterNozzleTestJobCountTask(QUARORIO.CPTypes.System.ICPSystem iCpSystem)
        {
            _CpSystem = iCpSystem;
            _JobCountsPerPrinter = new Dictionary<Guid, int>();
        }

        #endregion Constructors

        #region Methods

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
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
                        // Jobs whose printer lookup fails or gives Guid.Empty are not counted.
                        if (getPrinterOperationSucceeded && (Guid.Empty != printerID))
                        {
                            QUARORIO.CPTypes.Scheduler.INozzleTestJobCountable printerPrintHeadAlignmentInfo =
                                this.GetNozzleTestJobCountSettings(printerID);
                            // A frequency of 0 turns the nozzle test count off for that printer.
                            if ((printerPrintHeadAlignmentInfo != null)
                                && (printerPrintHeadAlignmentInfo.NozzleTestFrequency != 0))
                            {
                                if (_JobCountsPerPrinter.ContainsKey(printerID))
                                {
                                    _JobCountsPerPrinter[printerID] = _JobCountsPerPrinter[printerID] + 1;
                                }
                                else
                                {
                                    _JobCountsPerPrinter.Add(printerID, 1);
                                }

                                // Example with frequency 5: the fifth counted job lifts the count
                                // to 5, triggers the test and resets the count to 0. A job whose
                                // printer has no nozzle-test item is never counted.
                                if (_JobCountsPerPrinter[printerID] >= printerPrintHeadAlignmentInfo.NozzleTestFrequency)
                                {
                                    // The property is set and the counter reset before the event
                                    // is written, so a failed event write does not make the next
                                    // job trigger again.
                                    printerPrintHeadAlignmentInfo.NozzleTest = ANY_STRING;
                                    _JobCountsPerPrinter[printerID] = 0;

                                    _CpSystem.SystemDB.DBCommon.WriteApplicationEvent(
                                            ResourceStrings.ApplicationEventSource_Task,
                                            ResourceStrings.ApplicationEvent_PrintNozzlePatternStarted);
                                }
                            }
                        }
                    }
                }
            }

            // A null event or null item list also returns success.
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// The last matching maintenance item wins; null for a null printer, a printer without
        /// maintenance support, or no match.
        /// </summary>
        public static QUARORIO.CPTypes.Scheduler.INozzleTestJobCountable GetNozzleTestJobCountSettings(QUARORIO.CP.Printer.PrinterBase iPrinter)
        {
            QUARORIO.CPTypes.Scheduler.INozzleTestJobCountable result = null;

            if ((iPrinter != null) && iPrinter.IsMaintenanceSupported())
            {
                QUARORIO.CP.Printer.PrinterMaintenanceBase[] maintenances = iPrinter.MaintenanceList.ToArray();
                foreach (QUARORIO.CP.Printer.PrinterMaintenanceBase maintenance in maintenances)
                {
                    if (maintenance is QUARORIO.CPTypes.Scheduler.INozzleTestJobCountable)
                    {
                        result = (QUARORIO.CPTypes.Scheduler.INozzleTestJobCountable)maintenance;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// An ID the printer pool doesn't know gives null, which Execute treats as nothing to
        /// count.
        /// </summary>
        private QUARORIO.CPTypes.Scheduler.INozzleTestJobCountable GetNozzleTestJobCountSettings(System.Guid iPrinterId)
        {
            QUARORIO.CPTypes.Scheduler.INozzleTestJobCountable result = null;

            QUARORIO.CP.Printer.PrinterBase startPrinter = _CpSystem.SystemPools.PrinterPool.GetPrinter(iPrinterId);

            if (startPrinter != null)
            {
                result = GetNozzleTestJobCountSettings(startPrinter);
            }

            return result;
        }

        #endregion Methods
    }
}
