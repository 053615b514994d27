/*
 * Ink-set polling that sets an ink channel mapping on the status server before the base read runs.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnService.Driver.Roland.Status;
using QUARORIO.PrnService.Driver.Roland;


namespace QUARORIO.PrnService.Driver.Roland.VersaUV.VG3
{
	class RlHwInkSetStatusRequest : QUARORIO.PrnService.Driver.Roland.RlHwInkSetStatusRequest
  {
    protected override bool DoUpdateStatus()
    {
			IRlStatusServer statusServer = ((RlHwDeviceBase)ExecutingOn).GetStatusServer(ExecutionContext);

			// The mapping is set on every poll, before the base checks for connection and
			// cancellation.
			int[] inkMap = new int[] { 6, 1, 5, 2, 3, 4, 0, 7 };
			statusServer.SetInkMappings(inkMap);

			return base.DoUpdateStatus();
    }
  }
}
