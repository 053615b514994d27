/*
 * A callback-driven status request whose LinkCallback is empty, so no device event is ever
 * subscribed.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.EMX;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    public class EpSpoolerDashboardRequest : HwStatusRequestByCallback
    {
        protected override void LinkCallback()
        {
        }
    }
}
