/*
 * Decides with plain date arithmetic whether a weekly-recurring task is due, and when it next
 * runs. A day qualifies when three things hold: its weekday is selected, its whole-week distance
 * from the scheduler start is a multiple of the repeat interval, and, for today only, the daily
 * hour and minute have been reached and no run has happened yet that calendar day.
 * IsTimeForExecuteTask counts the calendar days since the last run or the start, scans those past
 * days for a missed due day, and otherwise tests today. GetNextExecutionTime steps forward one day
 * at a time with the same week and weekday tests.
 */
using System;
using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.CPTools.EventsCalculateScheduler
{
    public class CalculateScheduler
    {
        private const int NumberOfDaysInWeek = 7;

        /// <summary>
        /// Returns true when a due day was missed between the last run (or the start) and today,
        /// whatever hour it would have run at, or when today itself qualifies. Example: a scheduler
        /// starts Monday 10:00 with a 09:00 daily time and has not run since, and this is called
        /// Wednesday 08:00. blankDays is 2. The start day is dropped because 10:00 is past 09:00,
        /// so only Tuesday is scanned. If Tuesday is selected, the result is true even though
        /// Wednesday's 09:00 has not come.
        /// </summary>
        public static Boolean IsTimeForExecuteTask(DateTime currentDateTime, DateTime taskSchedulerStartTime, DateTime lastTaskExecuteTime, SelectedDaysInWeek selectedDaysInAWeek, Int32 weekRepeatInterval, DateTime startTimeHoursAndMinutes)
        {
            Int32 blankDays = GetNumberOfBlankDays(currentDateTime, taskSchedulerStartTime, lastTaskExecuteTime);

            // Zero means the reference day is today. A negative count, when the current date is
            // earlier, is treated the same way, so only today is tested.
            if (blankDays <= 0)
            {
                return CheckWeekDayHourAndMinutes(currentDateTime, lastTaskExecuteTime, selectedDaysInAWeek, taskSchedulerStartTime, weekRepeatInterval, startTimeHoursAndMinutes);
            }
            else
            {
                // The start date is not a missed day when the scheduler started after the daily time.
                Int32 missedCheckDays = blankDays;
                // Passing the start time as both dates makes the same-day test always true, so
                // only its time of day decides. The start day is the furthest day the backward
                // scan reaches, so decrementing drops exactly that day.
                if (lastTaskExecuteTime <= taskSchedulerStartTime && StartShouldBeSkippedToday(taskSchedulerStartTime, taskSchedulerStartTime, startTimeHoursAndMinutes))
                {
                    missedCheckDays--;
                }

                if (HasEventMissed(currentDateTime, lastTaskExecuteTime, missedCheckDays, selectedDaysInAWeek, taskSchedulerStartTime, weekRepeatInterval))
                {
                    return true;
                }

                return CheckWeekDayHourAndMinutes(currentDateTime, lastTaskExecuteTime, selectedDaysInAWeek, taskSchedulerStartTime, weekRepeatInterval, startTimeHoursAndMinutes);
            }
        }

        /// <summary>
        /// Returns today's daily time if it has not passed yet, otherwise the first later day that
        /// lies in a target week and is selected, with seconds set to zero. Example: interval 1,
        /// Tuesday and Friday selected, called Tuesday 10:00 with a 09:00 daily time. The candidate
        /// moves to Wednesday 09:00, fails the weekday test, then Thursday fails too, so Friday
        /// 09:00 is returned. When no weekday is selected it returns DateTime.MinValue, which also
        /// keeps the loop from running forever.
        /// </summary>
        public static DateTime GetNextExecutionTime(DateTime currentDateTime, DateTime taskSchedulerStartTime, SelectedDaysInWeek selectedDaysInAWeek, Int32 weekRepeatInterval, DateTime startTimeHoursAndMinutes)
        {
            Boolean searchNextExecutionDay = true;
            DateTime dayExecutionTime = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, startTimeHoursAndMinutes.Hour, startTimeHoursAndMinutes.Minute, 0);

            if (currentDateTime.TimeOfDay > startTimeHoursAndMinutes.TimeOfDay)
            {
                dayExecutionTime = dayExecutionTime.AddDays(1);
            }

            if (selectedDaysInAWeek.IsAnyDaySelected)
            {
                while (searchNextExecutionDay)
                {
                    if (IsTargetWeek(dayExecutionTime, taskSchedulerStartTime, weekRepeatInterval) && IsTargetDay(dayExecutionTime, selectedDaysInAWeek))
                    {
                        searchNextExecutionDay = false;
                    }

                    if (searchNextExecutionDay)
                    {
                        dayExecutionTime = dayExecutionTime.AddDays(1);
                    }
                }
            }
            else
            {
                dayExecutionTime = DateTime.MinValue;
            }

            return dayExecutionTime;
        }

        /// <summary>
        /// Counts whole weeks since the scheduler start by rounding the day difference to an
        /// integer and dividing by 7, then tests whether that count is divisible by the interval.
        /// Example: interval 2, start Monday 10:00. Two Mondays later at 09:00 is 13.96 days, which
        /// rounds to 14, giving 2 weeks and a match. One Monday later gives 1 week and no match. An
        /// interval of zero makes the modulo throw DivideByZeroException.
        /// </summary>
        private static Boolean IsTargetWeek(DateTime currentDateTime, DateTime taskSchedulerStartTime, Int32 weekRepeatInterval)
        {
            Boolean isItRepeatInterval = false;

            Int32 numOfWeeks = Convert.ToInt32(Math.Round((currentDateTime - taskSchedulerStartTime).TotalDays)) / NumberOfDaysInWeek;

            if ((numOfWeeks % weekRepeatInterval) == 0)
            {
                isItRepeatInterval = true;
            }

            return isItRepeatInterval;
        }

        private static Boolean IsTargetTime(DateTime currentDateTime, DateTime startTimeHoursAndMinutes)
        {
            Boolean result = false;

            TimeSpan localStartTimeHoursAndMinutesTimeSpan = startTimeHoursAndMinutes.TimeOfDay;
            TimeSpan actualHourMinuteAndSecond = new TimeSpan(currentDateTime.Hour, currentDateTime.Minute, currentDateTime.Second);

            if (actualHourMinuteAndSecond.TotalMilliseconds >= localStartTimeHoursAndMinutesTimeSpan.TotalMilliseconds)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// True only when the date falls on the scheduler's start day and the start's time of day,
        /// to the second, is later than the daily time. This keeps a scheduler started after that
        /// day's run time from firing on the same day.
        /// </summary>
        private static Boolean StartShouldBeSkippedToday(DateTime currentDateTime, DateTime taskSchedulerStartTime, DateTime startTimeHoursAndMinutes)
        {
            Boolean startShouldBeSkipped = false;

            if (currentDateTime.Year == taskSchedulerStartTime.Year && currentDateTime.DayOfYear == taskSchedulerStartTime.DayOfYear)
            {
                TimeSpan localStartTimeHoursAndMinutesTimeSpan = startTimeHoursAndMinutes.TimeOfDay;
                TimeSpan taskSchedulerStartTimeHoursAndMinutes = new TimeSpan(taskSchedulerStartTime.Hour, taskSchedulerStartTime.Minute, taskSchedulerStartTime.Second);

                if (taskSchedulerStartTimeHoursAndMinutes > localStartTimeHoursAndMinutesTimeSpan)
                {
                    startShouldBeSkipped = true;
                }
            }
           

            return startShouldBeSkipped;
        }

        /// <summary>
        /// Counts calendar days, not elapsed time. The reference is the last run when it is later
        /// than the start, otherwise the start day. Both sides are cut to midnight first, so a last
        /// run on Monday 23:50 and a current time of Tuesday 00:10 give 1.
        /// </summary>
        private static Int32 GetNumberOfBlankDays(DateTime currentDateTime, DateTime taskSchedulerStartTime, DateTime lastTaskExecuteTime)
        {
            TimeSpan blankDays;

            if (lastTaskExecuteTime > taskSchedulerStartTime)
            {
                DateTime lastTaskStartDayYearMonthDay = new DateTime(lastTaskExecuteTime.Year, lastTaskExecuteTime.Month, lastTaskExecuteTime.Day, 0, 0, 0);
                DateTime currentDayYearMonthDay = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, 0, 0, 0);

                blankDays = currentDayYearMonthDay - lastTaskStartDayYearMonthDay;
            }
            else
            {
                DateTime taskStartDayYearMonthDay = new DateTime(taskSchedulerStartTime.Year, taskSchedulerStartTime.Month, taskSchedulerStartTime.Day, 0, 0, 0);
                DateTime currentDayYearMonthDay = new DateTime(currentDateTime.Year, currentDateTime.Month, currentDateTime.Day, 0, 0, 0);

                blankDays = currentDayYearMonthDay - taskStartDayYearMonthDay;
            }

            return blankDays.Days;
        }

        private static Boolean CheckWeekDayHourAndMinutes(DateTime currentDateTime, DateTime lastTaskExecuteTime, SelectedDaysInWeek selectedDaysInAWeek, DateTime taskSchedulerStartTime, Int32 weekRepeatInterval, DateTime startTimeHoursAndMinutes)
        {
            Boolean result = false;

            // The task runs at most once per calendar day: a last run on the current date makes
            // the result false whatever the other tests say.
            if ((currentDateTime.Year != lastTaskExecuteTime.Year) || ((currentDateTime.Year == lastTaskExecuteTime.Year) && (currentDateTime.DayOfYear != lastTaskExecuteTime.DayOfYear)))
            {
                result = IsTargetDay(currentDateTime, selectedDaysInAWeek) && IsTargetWeek(currentDateTime, taskSchedulerStartTime, weekRepeatInterval) && IsTargetTime(currentDateTime, startTimeHoursAndMinutes) && !StartShouldBeSkippedToday(currentDateTime, taskSchedulerStartTime, startTimeHoursAndMinutes);
            }

            return result;
        }

        /// <summary>
        /// Walks back from yesterday over blankDays days and reports the first past day, other than
        /// the last run's date, that is a selected weekday in a target week. Time of day is not
        /// checked for these past days. A count of zero or less skips the loop and returns false.
        /// </summary>
        private static Boolean HasEventMissed(DateTime currentDateTime, DateTime lastTaskExecuteTime, Int32 blankDays, SelectedDaysInWeek selectedDaysInAWeek, DateTime taskSchedulerStartTime, Int32 weekRepeatInterval)
        {
            Boolean result = false;

            for (Int32 daysBack = 1; daysBack <= blankDays; daysBack++)
            {
                DateTime tempDateTime = currentDateTime.AddDays(-daysBack);
                if ((tempDateTime.Year != lastTaskExecuteTime.Year) || ((tempDateTime.Year == lastTaskExecuteTime.Year) && (tempDateTime.DayOfYear != lastTaskExecuteTime.DayOfYear)))
                {
                    if (IsTargetWeek(tempDateTime, taskSchedulerStartTime, weekRepeatInterval) && IsTargetDay(tempDateTime, selectedDaysInAWeek))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        private static Boolean IsTargetDay(DateTime date, SelectedDaysInWeek selectedDaysInAWeek)
        {
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    if (selectedDaysInAWeek.Monday) return true;
                    break;
                case DayOfWeek.Tuesday:
                    if (selectedDaysInAWeek.Tuesday) return true;
                    break;
                case DayOfWeek.Wednesday:
                    if (selectedDaysInAWeek.Wednesday) return true;
                    break;
                case DayOfWeek.Thursday:
                    if (selectedDaysInAWeek.Thursday) return true;
                    break;
                case DayOfWeek.Friday:
                    if (selectedDaysInAWeek.Friday) return true;
                    break;
                case DayOfWeek.Saturday:
                    if (selectedDaysInAWeek.Saturday) return true;
                    break;
                case DayOfWeek.Sunday:
                    if (selectedDaysInAWeek.Sunday) return true;
                    break;
            }

            return false;
        }
    }
}
