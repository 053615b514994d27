/*
 * Adds the request's callback handler to the device's DashCb delegate, so dashboard changes reach
 * the request; on devices of any other type nothing is linked.
 */
using QUARORIO.PrnService.Driver.Printer;

namespace QUARORIO.PrnService.Driver.Epson.SCP5300
{
    public class EpHwDashboardRequest : HwStatusRequestByCallback
    {
        protected override void LinkCallback()
        {
            var epHwDev = ExecutingOn as EpHwDevice;
            if (epHwDev != null)
            {
                epHwDev.DashCb += OnCallbackEvent;
            }
        }
    }

}
