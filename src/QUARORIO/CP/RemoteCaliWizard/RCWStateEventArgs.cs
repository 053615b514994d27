/*
 * Event arguments carrying one RCWState value, set by the constructor and replaceable afterwards
 * through the read-write State property.
 */
using System;

namespace QUARORIO.CP.RemoteCaliWizard
{
    public class RCWStateEventArgs : EventArgs
    {
        private RCWState _state;

        public RCWStateEventArgs(RCWState state)
        {
            _state = state;
        }

        public RCWState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }
    }
}
