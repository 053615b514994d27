using System;
using System.Globalization;
using QUARORIO.CPTools.EventsCalculateScheduler;
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.StaticFct;

namespace QUARORIO.CP.SchedulerTasks
{
    /// <summary>
    /// Base of the scheduler tasks that run on a weekly schedule (start date, start time of day,
    /// selected week days, every n weeks).
    /// </summary>
    public abstract class ShedulerTaskBase
    {
        /// <summary>
        /// True when the scheduled run is due now. startAt is the time of day as shown in the
        /// settings (current culture, else invariant hour/minute formats); a time that cannot be
        /// read never makes the run due.
        /// </summary>
        protected bool IsBackupTimeSchedule(string startAt, DateTime startDate, int repeatWeekInterval,
            DateTime lastExecutedDate, SelectedDaysInWeek selectedDays)
        {
            DateTime startTime;
            if (!DateTime.TryParseExact(startAt, TimeFormatsFactory.GetHourMinutesTimeFormats(), CultureInfo.CurrentCulture,
                    DateTimeStyles.AllowWhiteSpaces, out startTime) &&
                !DateTime.TryParseExact(startAt, TimeFormatsFactory.GetInvariantHourMinutesTimeFormats(), CultureInfo.InvariantCulture,
                    DateTimeStyles.AllowWhiteSpaces, out startTime))
            {
                global::BasicTools.Logging.Logging.LogMessage("Scheduler - start time cannot be parsed: " + startAt);
                return false;
            }

            return CalculateScheduler.IsTimeForExecuteTask(DateTime.Now, startDate, lastExecutedDate, selectedDays,
                repeatWeekInterval, startTime);
        }
    }
}
