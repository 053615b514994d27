/*
 * Schedule state for a recurring AutoCali run on a printer: start time, week interval, selected
 * weekdays, last and next execution times, plus a PropertyChanged event for observers.
 */
using System;

using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.CPTypes
{
  public interface IAutoCaliTimerable
  {
    event EventHandler PropertyChanged;

    Guid AutoCali { get; set; }

    int AutoCaliRepeatIntervalWeeks { get; set; }

    SelectedDaysInWeek SelectedDays { get; set; }

    DateTime AutoCaliStartDateTime { get; set; }

    DateTime AutoCaliLastExecutionTime { get; set; }

    DateTime NextExecutionTime { get; set; }

    QUARORIO.CP.Printer.PrinterBase Printer { get; set; }

    bool FirstCheck { get; set; }

    DateTime AutoCaliSchedulerStartTime { get; set; }
  }
}
