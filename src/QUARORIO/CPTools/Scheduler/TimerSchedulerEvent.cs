using System;
using System.Runtime.InteropServices;


namespace QUARORIO.CPTools.Scheduler
{
    /// <summary>
    /// A class that contains a DateTime object that reporesent the actual time in the system
    /// the class is created by the AutoActionScheduler in ever run of the three.
    /// </summary>
    [ComVisible(false)]
    public class TimerSchedulerEvent : SchedulerEventArgs
    {
        #region Fields (1) 

        /// <summary>
        /// The parameterless constructor leaves this at DateTime.MinValue. A TimerRule then sees a
        /// large negative elapsed time and can match only through startFirstTime.
        /// </summary>
        private DateTime _time;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// inits a new instance of TimerSchedulerEvent
        /// </summary>
        public TimerSchedulerEvent()
        { }

        /// <summary>
        /// init a new instance of the TimerSchedulerEvent in a given time
        /// </summary>
        /// <param name="time">time that the Scheduler is runnig</param>
        public TimerSchedulerEvent(DateTime time)
        {
            _time = time;
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Time that the scheduler is running
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
            set { _time = value; }
        }

        #endregion Properties 
    }
}
