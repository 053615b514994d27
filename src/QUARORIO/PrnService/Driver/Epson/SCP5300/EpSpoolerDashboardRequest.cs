/*
 * Dashboard request for spooler devices. LinkCallback attaches nothing, so no dashboard change
 * events reach this request.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Printer;

namespace QUARORIO.PrnService.Driver.Epson.SCP5300
{
    public class EpSpoolerDashboardRequest : HwStatusRequestByCallback
    {
        protected override void LinkCallback()
        {
        }
    }
}
