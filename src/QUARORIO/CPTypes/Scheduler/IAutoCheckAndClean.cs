/*
 * Describes automatic check-and-clean for a printer: a repeat interval in weeks, selected
 * weekdays, and start, last execution and scheduler start times. It also raises a PropertyChanged
 * event, and AutoCheckAndCleanInUse can only be read.
 */
using QUARORIO.CP.Printer;
using System;

namespace QUARORIO.CPTypes.Scheduler
{
    public interface IAutoCheckAndClean
    {
        bool AutoCheckAndCleanInUse { get; }

        int AutoCheckAndCleanRepeatIntervalInWeeks { get; set; }

        SelectedDaysInWeek SelectedDaysForCheckAndClean { get; set; }

        DateTime AutoCheckAndCleanStartDateTime { get; set; }

        DateTime AutoCheckAndCleanLastExecutionTime { get; set; }

        PrinterBase Printer { get; set; }

        DateTime AutoCheckAndCleanSchedulerStartTime { get; set; }

        event EventHandler PropertyChanged;
    }
}
