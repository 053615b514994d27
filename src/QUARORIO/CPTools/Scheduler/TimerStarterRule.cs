/*
 * A one-shot timer rule: it matches the first timer event that comes at least TimeSpan seconds
 * after construction, then removes itself from the scheduler singleton, so its tasks run once.
 */
using System;
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.CPTools.Scheduler
{
    [ComVisible(false)]
    public class TimerStarterRule : TimerRule
    {
        #region Fields (1) 

        /// <summary>
        /// This is separate from the base class's private field of the same name, and only this one
        /// is read by this Matches. The base class's start-at-once flag is never consulted here.
        /// </summary>
        private DateTime _lasttime;

        #endregion Fields (1) 

        #region Constructors (2) 

        public TimerStarterRule(uint seconds) 
            : base(seconds)
        {
            _lasttime = DateTime.Now; 
        }
        public TimerStarterRule(TimeSpan interval)
            : base(interval)
        {
            _lasttime = DateTime.Now;
        }

        #endregion Constructors (2) 

        #region Methods (1) 

        // Public Methods (1) 

        public override bool Matches(ISchedulerEventArgs ea)
        {
            DateTime time;
            if (!(ea is TimerSchedulerEvent))
            {
                return false;
            }
            time = ((TimerSchedulerEvent)ea).Time;
            if ((time - _lasttime).TotalSeconds >= TimeSpan)
            {
                _lasttime = time;
                AutoActionScheduler.ScheduleLog(" TimerRule.matches = true");
                AutoActionScheduler.Instance.RemoveRule(this);
                return true;
            }
            return false;
        }

        #endregion Methods (1) 
    }
}
