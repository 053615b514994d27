/*
 * Event data holding one flag, fixed at construction, that tells handlers whether the next action
 * is enabled.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    public class NextEnabledEventArgs : EventArgs
    {
        private bool _actionEnabled;

        public bool ActionEnabled
        {
            get
            {
                return _actionEnabled;
            }
        }

        public NextEnabledEventArgs(bool actionEnabled)
        {
            _actionEnabled = actionEnabled;
        }
    }
}
