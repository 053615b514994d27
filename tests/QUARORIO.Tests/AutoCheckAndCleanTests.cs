using System;
using QUARORIO.CPTools.EventsCalculateScheduler;
using QUARORIO.CPTypes.Scheduler;
using Xunit;

namespace QUARORIO.Tests
{
    // A printer's automatic check and clean (PrinterAutoCheckAndCleanTask) runs when CalculateScheduler says so; the
    // printer's maintenance settings start the timetable now and with no run yet (DateTime.MinValue).
    public class AutoCheckAndCleanTests
    {
        [Fact]
        public void ATimetableStartedAfterTheDailyTimeFirstRunsAtTheNextDailyTime()
        {
            var everyDay = new SelectedDaysInWeek("True;True;True;True;True;True;True");
            var started = new DateTime(2026, 1, 5, 10, 0, 0);
            var dailyTime = new DateTime(2026, 1, 5, 8, 0, 0);

            Assert.False(CalculateScheduler.IsTimeForExecuteTask(new DateTime(2026, 1, 6, 7, 0, 0), started, DateTime.MinValue, everyDay, 1, dailyTime));
            Assert.True(CalculateScheduler.IsTimeForExecuteTask(new DateTime(2026, 1, 6, 8, 0, 0), started, DateTime.MinValue, everyDay, 1, dailyTime));
        }
    }
}
