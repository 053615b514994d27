using QUARORIO.PrnService.Driver.Roland.Status;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.CO
{
	/// <summary>
	/// Installs the eight-entry CO ink channel mapping before the base update.
	/// </summary>
	class RlHwInkSetStatusRequest : QUARORIO.PrnService.Driver.Roland.RlHwInkSetStatusRequest
	{
		protected override bool DoUpdateStatus()
		{
			IRlStatusServer statusServer = (ExecutingOn as RlHwDeviceBase).GetStatusServer(ExecutionContext);
			// SE(CO)3-4: GAMUT - CATALYST INK CHANNEL NUMBER - CORRECT MAPPING
            // SE(CO)4-4: GAMUT - CATALYST INK CHANNEL NUMBER - CORRECT MAPPING & SE(CO)3-4: GAMUT - CATALYST INK CHANNEL NUMBER - NO MAPPING
            // SE(CO)3-4 Current mapping
            int[] inkMapping = new int[8] {6, 1, 5, 2, 3, 4, 0, 7};




            // The mapping must be in place before base.DoUpdateStatus reads the status.
            statusServer.SetInkMappings(inkMapping);

			return base.DoUpdateStatus();
		}

	}
}
