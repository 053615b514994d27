using System;

namespace QUARORIO.Shared.Measurement.Events
{
    /// <summary>
    /// EventArgs for the event raised when a measurement of the chart is cancelled by the user.
    /// </summary>
    public class MeasurementCanceledEventArgs : EventArgs
    {
        public MeasurementCanceledEventArgs()
        {
        }
    }
}
