/*
 * Event data with no fields; raising the event is the whole signal.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    public class LoadStartedEventArgs : EventArgs
    {
        public LoadStartedEventArgs()
        {
        }
    }
}
