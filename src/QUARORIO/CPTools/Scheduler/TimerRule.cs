using System;
using System.Runtime.InteropServices;

using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.CPTools.Scheduler
{
    /// <summary>
    /// a rule that matches in a given timepan.
    /// default it is a forever event rule.
    /// </summary>
    [ComVisible(false)]
    public class TimerRule : SchedulerRule
    {
      
        /// <summary>
        /// Seconds, where 0 matches every timer event. A TimeSpan interval is rounded to the
        /// nearest whole second with ties to even (2.5 s gives 2). Values below -0.5 s throw
        /// OverflowException.
        /// </summary>
        private uint _timespan;
        /// <summary>
        /// Set at construction, so the first match comes one full interval later unless
        /// startFirstTime is true.
        /// </summary>
        private DateTime _lasttime;
        private Boolean _startFirtsTime ;

        /// <summary>
        /// the disered timespan in seconds
        /// </summary>
        public uint TimeSpan
        {
            get { return _timespan; }
            // A new value takes effect at the next timer event and is measured from the last
            // match.
            set { _timespan = value; }
        }

        /// <summary>
        /// create a new TimerRule that trig every x seconds
        /// </summary>
        /// <param name="seconds"></param>
        public TimerRule(uint seconds)
        {
            _timespan = seconds;
            _lasttime = DateTime.Now; 
        }
        /// <summary>
        /// create a new TimerRule that trig every x seconds
        /// </summary>
        /// <param name="seconds"></param>
        /// <param name="startFirstTime">true if you want that the TimerRule execute the tasks at once otherwise sets to false</param>
        public TimerRule(uint seconds, Boolean startFirstTime)
        {
            _timespan = seconds;
            _lasttime = DateTime.Now;
            _startFirtsTime = startFirstTime;
        }

        /// <summary>
        /// create a new TimerRule that trig at the given interval
        /// </summary>
        /// <param name="interval"></param>
        public TimerRule(TimeSpan interval) : this(Convert.ToUInt32(interval.TotalSeconds)) {}
        /// <summary>
        /// create a new TimerRule that trig at the given interval
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="startFirstTime">true if you want that the TimerRule execute the tasks at once otherwise sets to false</param>
        public TimerRule(TimeSpan interval, Boolean startFirstTime) : this(Convert.ToUInt32(interval.TotalSeconds), startFirstTime) { }

        /// <summary>
        /// gets true if the time elapsed is pass then the capable seconds
        /// </summary>
        /// <param name="ea">the Scheduler event args</param>
        /// <returns>true if we can execute each task if previusly defined</returns>
        public override bool Matches(ISchedulerEventArgs ea)
        {
            // Only timer events count. Job events never advance or reset this clock.
            if (ea is TimerSchedulerEvent)
            {
                DateTime time = ((TimerSchedulerEvent)ea).Time;
                // The next interval counts from the event time of the last match. With 20 s, a
                // match on an event 25 s after the previous one starts the next wait from that
                // event, so delays add up.
                if (((time - _lasttime).TotalSeconds >= _timespan) || _startFirtsTime)
                {
                    _startFirtsTime = false;
                    this._lasttime = time;
                    AutoActionScheduler.ScheduleLog(" TimerRule.matches = true");
                    return true;
                }
            }
       
            return false;
        }

        /// <summary>
        /// add the client to all the tasks who support it
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="ui"></param>
        public override void AddClient(object entity, object ui)
        {
            // Clients are passed only to tasks implementing ITaskDynamicClientSupport. Other tasks
            // are skipped.
            foreach (ITask task in _tasks)
            {
                var scheduleTask = task as ITaskDynamicClientSupport;
                if (scheduleTask != null)
                    scheduleTask.AddClient(entity, ui);
            }
        }

        /// <summary>
        /// use this when a client disconnects from the Scheduler
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="ui"></param>
        public override void RemoveClient(object entity, object ui)
        {
            foreach (ITask task in _tasks)
            {
                var scheduleTask = task as ITaskDynamicClientSupport;
                if (scheduleTask != null)
                    scheduleTask.RemoveClient(entity, ui);
            }
        }
    }
}
