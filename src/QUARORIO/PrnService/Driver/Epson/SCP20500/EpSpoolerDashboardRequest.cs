/*
 * Dashboard request for spooler devices; LinkCallback subscribes nothing, so no change events
 * arrive.
 */
using QUARORIO.PrnService.Driver.Printer;

namespace QUARORIO.PrnService.Driver.Epson.SCP20500
{
    public class EpSpoolerDashboardRequest : HwStatusRequestByCallback
    {
        protected override void LinkCallback()
        {
        }
    }
}
