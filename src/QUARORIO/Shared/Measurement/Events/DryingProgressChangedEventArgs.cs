/*
 * Event data for drying progress: an integer progress value and the remaining time as a TimeSpan.
 * The constructor sets both, and they are exposed read-only. Neither value is range-checked.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// EventArgs for the DryingBar changeevents e.g. the ProgressChanged Event.
    /// </summary>
    public class DryingProgressChangedEventArgs : EventArgs
    {
        private int _currentProgress;
        private TimeSpan _timeLeft;

        public int CurrentProgress
        {
            get { return _currentProgress; }
        }

        public TimeSpan TimeLeft
        {
            get { return _timeLeft; }
        }

        public DryingProgressChangedEventArgs(int currentProgress, TimeSpan timeLeft)
        {
            _currentProgress = currentProgress;
            _timeLeft = timeLeft;
        }
    }
}
