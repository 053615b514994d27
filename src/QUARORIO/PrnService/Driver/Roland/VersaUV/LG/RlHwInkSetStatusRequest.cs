/*
 * Before the shared ink-set status update runs, passes the device's status server a fixed ink-code
 * order: the first four entries are 4 to 7 and the last four are 0 to 3.
 */
using QUARORIO.PrnService.Driver.Roland.Status;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LG
{
    internal class RlHwInkSetStatusRequest : Driver.Roland.RlHwInkSetStatusRequest
    {
        protected override bool DoUpdateStatus()
        {

            IRlStatusServer statusServer = (ExecutingOn as RlHwDeviceBase).GetStatusServer(ExecutionContext);

            // to correct colors for used Rasterizer
            int[] inkCodes = { 4, 5, 6, 7, 0, 1, 2, 3};
            
            statusServer.SetInkMappings(inkCodes);

            return base.DoUpdateStatus();
        }
    }
}
