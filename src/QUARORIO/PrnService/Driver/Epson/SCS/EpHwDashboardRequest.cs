/*
 * A callback-driven status request tied to the device's dashboard event: LinkCallback adds
 * OnCallbackEvent to the device's DashCb. It links nothing when the executing device is of another
 * type.
 */
using System;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.EMX;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    public class EpHwDashboardRequest : HwStatusRequestByCallback
    {
        protected override void LinkCallback()
        {
            var device = ExecutingOn as EpHwDevice;
            if (device != null)
                device.DashCb += new EventHandler(this.OnCallbackEvent);
        }
    }
}
