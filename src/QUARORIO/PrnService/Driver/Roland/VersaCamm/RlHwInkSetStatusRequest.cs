using QUARORIO.PrnService.Driver.Roland.Status;

namespace QUARORIO.PrnService.Driver.Roland.VersaCamm
{
    /// <summary>
    /// Installs the VersaCamm mapping, whose last two entries are in the reverse order from the
    /// VersaUV tables.
    /// </summary>
    class RlHwInkSetStatusRequest : QUARORIO.PrnService.Driver.Roland.RlHwInkSetStatusRequest
	{
		protected override bool DoUpdateStatus()
		{
			IRlStatusServer statusServer = (ExecutingOn as RlHwDeviceBase).GetStatusServer(ExecutionContext);
			// 9.9.1.2 SP-540V: GAMUT - TEXT INK - INCORRECT INK CHANLLEL NUMBER
            // SE(CV)40-3 - GAMUT - CATALYST INK CHANNEL NUMBER - INCORRECT MAPPING ( Blue instead of Orange, and Orange instead of Blue)
            int[] inkMapping = new int[8] {6, 1, 5, 2, 3, 4, 7, 0};

			// The mapping must be set before the base update runs.
			statusServer.SetInkMappings(inkMapping);

			return base.DoUpdateStatus();
		}

	}
}
