/*
 * Spooler-path CO device whose only change is handing out a new CO RlHwPrintJob on each call.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.CO
{
	class RlSpoolerDevice : RlSpoolerDeviceBase
	{
		protected override IHwPrintJob DoCreateHwPrintJob()
		{
			return new RlHwPrintJob();
		}
	}
}
