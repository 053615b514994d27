using System;

namespace QUARORIO.Cz.Publisher.Dispatcher
{
    /// <summary>
    /// A task that stays in the dispatcher and runs each time its interval (ms) has passed.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TimerTask : Task
    {
        private readonly int _interval;
        private DateTime _lastRun = DateTime.MinValue;

        public TimerTask(int interval)
        {
            _interval = interval;
        }

        public override void Process()
        {
            if ((DateTime.Now - _lastRun).TotalMilliseconds < _interval)
                return;
            _lastRun = DateTime.Now;
            base.Process();
        }

        public override bool IsFinished
        {
            get { return false; }
        }
    }
}
