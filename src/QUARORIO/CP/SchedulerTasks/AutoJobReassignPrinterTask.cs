/*
 * Scheduled task that looks up each pooled printer's database status and asks the reassign manager
 * to move its jobs. It does this only when automatic reassignment is switched on and the printer
 * is idle, closed because of ink, or undefined. A reassignment that succeeds or fails is written
 * as an application event, and any other result writes nothing. A printer with no database status
 * only logs a message. An exception stops the loop and is logged, yet the task still reports
 * success.
 */
using System;
using BasicTools;
using BasicTools.Logging;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.SchedulerTasks
{    
    public class AutoJobReassignPrinterTask : TraceBase<AutoJobReassignPrinterTask>, ITask
    {
        private QUARORIO.CPTypes.System.ICPSystem _system;
        
        public AutoJobReassignPrinterTask(QUARORIO.CPTypes.System.ICPSystem system)
        {
            this._system = system;
        }

        public IQuarorioResult Execute(ISchedulerEventArgs ea)
        {
            try
            {
                PrinterBase[] allPrinters = _system.SystemPools.PrinterPool.GetAllPrinters();
                // Statuses are read once per run and matched to printers by id, so one query
                // serves every printer.
                PrinterProperties[] dbPrinterStatuses = _system.SystemDB.DBGUI.GetPrinterStatus();

                foreach (PrinterBase printer in allPrinters)
                {                    
                    // Array.Find returns null when no status has this printer's id, which leads to
                    // the log message below.
                    PrinterProperties printerStatus = Array.Find(dbPrinterStatuses, p => p.id == printer.PrinterID);
                    if (printerStatus != null)
                    {
                        // The setting is checked on each printer, so a run with it switched off
                        // still reads every status but reassigns nothing.
                        if ((printerStatus.status == QUARORIO.BasicTypes.States.QueueStatus.PS_Idle ||
                             printerStatus.status == QUARORIO.BasicTypes.States.QueueStatus.PS_ClosedDueToInk ||
                             printerStatus.status == QUARORIO.BasicTypes.States.QueueStatus.Undefined)
                            && _system.SystemDefaults.IsAutoReassignPrinterOn)
                        {
                            ReassignResult reassignResult = _system.AutoJobReassignPrinterManager.DoAutomaticJobsReassignIfPossible(printer.PrinterID);

                            if (reassignResult == ReassignResult.AutomaticReassignSucceeded)
                            {
                                _system.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Task,
                                                                    String.Format(Resources.ApplicationEvent_JobIsReassigned, printer.PrinterName));
                            }
                            else if (reassignResult == ReassignResult.AutomaticReassignFailed)
                            {
                                _system.SystemDB.DBCommon.WriteApplicationEvent(Resources.ApplicationEventSource_Task, Resources.ApplicationEvent_JobIsNotReassigned);
                            }
                        }
                    }
                    else
                    {
                        Logging.LogMessage("GetPrinterCurrentStatusFromDB method failed");
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);                
            }            
            
            // Reached after normal completion and after a caught exception, so this task never
            // returns an error result.
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
