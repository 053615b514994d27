/*
 * Event data with no fields; it names no device, so the event only signals that a change happened.
 */
using System;

namespace QUARORIO.Shared.Measurement.Events
{
    public class SelectedDeviceChangedEventArgs : EventArgs
    {
        public SelectedDeviceChangedEventArgs()
        {

        }
    }
}
