using System;
using System.Threading;

using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Counts down the ink drying time of a printed test chart. Once a second, until the time is
    /// over, it reports the progress in percent and the time left. Starting it again restarts the
    /// count; a drying time of 0 reports 100 % at once.
    /// </summary>
    public class QuarorioCaliWizardTestchartDryingCounter
    {
        private readonly object _sync = new object();
        private Timer _timer;
        private DateTime _start;
        private TimeSpan _dryingTime;

        public event EventHandler<DryingProgressChangedEventArgs> OnDryingProgressChanged;

        public void StartCounter(int dryingTimeSeconds)
        {
            lock (_sync)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                }
                _dryingTime = TimeSpan.FromSeconds(Math.Max(0, dryingTimeSeconds));
                _start = DateTime.Now;
                _timer = new Timer(Tick, null, 0, 1000);
            }
        }

        private void Tick(object state)
        {
            int progress;
            TimeSpan left;
            lock (_sync)
            {
                left = _dryingTime - (DateTime.Now - _start);
                if (left <= TimeSpan.Zero || _dryingTime == TimeSpan.Zero)
                {
                    left = TimeSpan.Zero;
                    progress = 100;
                    if (_timer != null)
                    {
                        _timer.Dispose();
                        _timer = null;
                    }
                }
                else
                {
                    progress = (int)(100 * (1 - left.TotalSeconds / _dryingTime.TotalSeconds));
                }
            }
            EventHandler<DryingProgressChangedEventArgs> handler = OnDryingProgressChanged;
            if (handler != null)
            {
                handler(this, new DryingProgressChangedEventArgs(progress, left));
            }
        }
    }
}
