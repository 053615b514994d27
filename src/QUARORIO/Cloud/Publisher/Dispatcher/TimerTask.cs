using System;

namespace QUARORIO.Cloud.Publisher.Dispatcher
{
    /// <summary>
    /// A task that stays registered and runs again each time its interval has passed, until it is
    /// unregistered. Passes of the dispatcher before the interval is over leave it untouched.
    /// </summary>
    public class TimerTask : Task
    {
        private readonly double _interval;
        private DateTime? _lastRun;
        private bool _executeOnStart;

        /// <param name="interval">ms between two runs</param>
        public TimerTask(double interval)
        {
            _interval = interval;
        }

        /// <summary>
        /// Makes the first run happen on the dispatcher's first pass instead of after one interval.
        /// </summary>
        public TimerTask ExecuteOnStart()
        {
            _executeOnStart = true;
            return this;
        }

        public override void Process()
        {
            DateTime now = DateTime.Now;
            if (_lastRun == null && !_executeOnStart)
            {
                // the first pass only starts the interval
                _lastRun = now;
                return;
            }
            if (_lastRun != null && (now - _lastRun.Value).TotalMilliseconds < _interval)
                return;
            _lastRun = now;
            base.Process();
        }
    }
}
