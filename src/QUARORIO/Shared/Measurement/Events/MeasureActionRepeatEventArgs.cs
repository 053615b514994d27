using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// with this class I could realise repeating measure actions
    /// </summary>
    [CLSCompliant(false)]
    public class MeasureActionRepeatEventArgs : EventArgs
    {

        private IMeasureAction _action;
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="action">measure action</param>
        public MeasureActionRepeatEventArgs (IMeasureAction action)
        {
            _action = action;
        }

        /// <summary>
        /// we need the action to read scanning values
        /// </summary>
        public IMeasureAction Action
        {
            get
            {
                return _action;
            }
            // Settable so that a handler can supply a different action to repeat.
            set
            {
                _action = value;
            }
        }
        
        
    }
}
