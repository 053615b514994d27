/*
 * Links a TCP device's dashboard change event to a status request. LinkCallback subscribes the
 * base class's OnCallbackEvent to the device's DashCb handler, which EpHwDevice passes to the
 * shared dashboard as its LocalDataChanged callback.
 */
using QUARORIO.PrnService.Driver.Epson;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Epson.SCS;
using QUARORIO.PrnService.Driver.Epson.SCP5300;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnService.Driver.Printer;

namespace QUARORIO.PrnService.Driver.Epson.SCP20500
{
    public class EpHwDashboardRequest : HwStatusRequestByCallback
    {
        #region Implementation of IHwStatusRequest

        protected override void LinkCallback()
        {
            // On any other device type nothing is linked and no callback arrives.
            EpHwDevice hwDevice = ExecutingOn as EpHwDevice;
            if (hwDevice != null)
            {
                hwDevice.DashCb += OnCallbackEvent;
            }
        }

        #endregion
    }
}
