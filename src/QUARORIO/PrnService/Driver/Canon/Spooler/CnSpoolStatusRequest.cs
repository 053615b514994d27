using System;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Canon.Spooler
{
    public class CnSpoolStatusRequest : HwStatusRequestBase, IStatus
    {
        public event EventHandler<EventArgs> StatusChanged;

        public CnSpoolStatusRequest()
        {
            // Adding and removing a handler leaves the event with no subscribers; it is never
            // raised.
            StatusChanged += dummy;
            StatusChanged -= dummy;
        }

        //Subscribing and unsubscribing this handler avoids compiler warning 414 for the otherwise unused event

        private void dummy(object sender, EventArgs e) { }       
    }
}
