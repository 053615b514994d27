/*
 * Spooler-path LEC2 device that differs from the base only by creating a new RlHwPrintJob on each
 * call.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LEC2
{
	class RlSpoolerDevice : RlSpoolerDeviceBase
	{
		protected override IHwPrintJob DoCreateHwPrintJob()
		{
			return new RlHwPrintJob();
		}
	}
}
