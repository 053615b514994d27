/*
 * Hands handlers the last measure action. It is set once in the constructor and read-only
 * afterwards; a null action is accepted without a check.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// Summary description for RecalibrateEventArgs.
    /// </summary>
    public class RecalibrateEventArgs : EventArgs
    {
        private IMeasureAction _lastMeasureAction;

        public RecalibrateEventArgs(IMeasureAction lastMeasureAction)
        {
            _lastMeasureAction = lastMeasureAction;
        }

        public IMeasureAction LastMeasureAction
        {
            get { return _lastMeasureAction; }
        }
    }
}
