/*
 * Carries a load percentage as a double. The value is not range-checked, and handlers can
 * overwrite it through the setter.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    public class LoadProgressEventArgs : EventArgs
    {
        private double _percent;
        public LoadProgressEventArgs(double percent)
        {
            _percent = percent;
        }

        public double Percent
        {
            get
            {
                return _percent;
            }
            set
            {
                _percent = value;
            }
        }
    }
}
