/*
 * LEJ TCP device that keeps all VersaUV device behavior except the print job, which is the LEJ
 * RlHwPrintJob.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LEJ
{
	class RlHwDevice : QUARORIO.PrnService.Driver.Roland.VersaUV.RlHwDevice
	{
		protected override IHwPrintJob DoCreateHwPrintJob()
		{
			return new RlHwPrintJob();
		}
	}
}
