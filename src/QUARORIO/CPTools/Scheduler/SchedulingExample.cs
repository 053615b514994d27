/*
 * Shows how the scheduler singleton is wired up. One updates collector is connected for job, timer
 * and all notifications, then four rules, each given a DummyTask, are registered.
 */
using QUARORIO.CPTypes.Scheduler;
using QUARORIO.CPTypes.System;
using System;

namespace QUARORIO.CPTools.Scheduler
{
    class SchedulingExample
    {
        public void example(IUpdatesCollector updatesCollector)
        {
            AutoActionScheduler Schedule = AutoActionScheduler.Instance;
            ((IAutoActionScheduler)Schedule).ConnectJobNotification(updatesCollector);
            ((IAutoActionScheduler)Schedule).ConnectTimerNotification(updatesCollector);
            ((IAutoActionScheduler)Schedule).ConnectAllNotification(updatesCollector);
            //Job Rule
            ISchedulerRule Rule = new JobRule();
            ((IAutoActionScheduler)Schedule).AddRule(Rule);
            Rule.AddTask(new DummyTask());
            //Timer Rule
            ISchedulerRule Rule2 = new TimerRule(20u);
            // This TimerRule matches a timer event once 20 seconds have passed since its
            // construction or since its previous match.
            Rule2.AddTask(new DummyTask());
            ((IAutoActionScheduler)Schedule).AddRule(Rule2);
            //Alarm Rule
            ISchedulerRule Rule3 = new AlarmRule(DateTime.Now + new TimeSpan(0, 1, 0));
            // The alarm time is fixed when this line runs, one minute ahead.
            Rule3.AddTask(new DummyTask());
            ((IAutoActionScheduler)Schedule).AddRule(Rule3);
            //Job Count Regel
            ISchedulerRule Rule4 = new JobCountRule(3);
            Rule4.AddTask(new DummyTask());
            ((IAutoActionScheduler)Schedule).AddRule(Rule4);
        }
    }
}
