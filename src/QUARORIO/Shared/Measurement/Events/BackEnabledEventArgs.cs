using System;

namespace QUARORIO.Shared.Measurement.Events
{
    public class BackEnabledEventArgs : EventArgs
    {
        private bool _actionEnabled;

        /// <summary>
        /// Gets or sets the actionenabled.
        /// </summary>
        public bool ActionEnabled
        {
            get
            {
                return _actionEnabled;
            }
            set
            {
                // Settable so that a handler can change the value before the raiser reads it back.
                _actionEnabled = value;
            }
        }

        /// <summary>
        /// Erzeugt ein neues EventArgs-Objekt.
        /// </summary>
        public BackEnabledEventArgs(bool actionEnabled)
        {
            _actionEnabled = actionEnabled;
        }
    }
}
