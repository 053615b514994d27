using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// EventArgs for the event raised when a measurement of the chart is started.
    /// </summary>
    public class MeasurementStartedEventArgs : EventArgs
    {
        public MeasurementStartedEventArgs()
        {
        }
    }
}
