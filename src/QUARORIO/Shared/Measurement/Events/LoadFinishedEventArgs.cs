/*
 * Two event data types without fields; in each case raising the event is the whole message.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    public class LoadFinishedEventArgs : EventArgs
    {
        public LoadFinishedEventArgs()
        {

        }
    }

    public class FinishMeasurementEventArgs : EventArgs
    {
        public FinishMeasurementEventArgs()
        {

        }
    }
}
