/*
 * Event data with one readonly flag, fixed in the constructor, about device searching.
 */
using System;


namespace QUARORIO.Shared.Measurement.Events
{
    public class DeviceSearchingEventArgs : EventArgs
    {
        public readonly bool search;

        public DeviceSearchingEventArgs(bool search)
        {
            this.search = search;
        }
    }
}
