/*
 * Serializable event arguments carrying one progress percentage as a double; the value can be read
 * and changed after construction.
 */
using System;

namespace CPRemoteTypes
{
    [Serializable]
    public class DoubleProgressRemoteEventArgs : EventArgs
    {
        private double _percent;

        public DoubleProgressRemoteEventArgs(double percent)
        {
            _percent = percent;
        }

        public double Percent
        {
            get { return _percent; }
            set { _percent = value; }
        }
    }
}
