/*
 * Updates LEC2 ink-set status by handing the device's status server a fixed eight-entry ink
 * channel mapping. The mapping is set before the base update runs, so the base works with it in
 * place.
 */
using QUARORIO.PrnService.Driver.Roland.Status;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LEC2
{
    class RlHwInkSetStatusRequest : QUARORIO.PrnService.Driver.Roland.RlHwInkSetStatusRequest
    {
        protected override bool DoUpdateStatus()
        {
            IRlStatusServer statusServer = (ExecutingOn as RlHwDeviceBase).GetStatusServer(ExecutionContext);
            // LEC2-4: GAMUT - CATALYST INK CHANNEL NUMBER - CORRECT MAPPING
            int[] inkMapping = new int[8] { 6, 1, 5, 2, 3, 4, 0, 7 };




            statusServer.SetInkMappings(inkMapping);

            return base.DoUpdateStatus();
        }

    }
}
