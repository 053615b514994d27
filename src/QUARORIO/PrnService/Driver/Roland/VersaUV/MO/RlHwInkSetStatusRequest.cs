/*
 * Gives the device's status server an ink mapping before the shared ink-set status update runs.
 */
using QUARORIO.PrnService.Driver.Roland.Status;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.MO
{
    internal class RlHwInkSetStatusRequest : Driver.Roland.RlHwInkSetStatusRequest
    {
        protected override bool DoUpdateStatus()
        {

            IRlStatusServer statusServer = (ExecutingOn as RlHwDeviceBase).GetStatusServer(ExecutionContext);

            // to correct colors for used Rasterizer. MO-2
            int[] inkCodes = { 0, 1, 2, 3, 4, 5, 6, 7 };


            // The codes run from 0 to 7 in order, one per position.
            statusServer.SetInkMappings(inkCodes);

            return base.DoUpdateStatus();
        }
    }
}
