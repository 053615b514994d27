/*
 * Device for LEC2 printers over TCP. It supplies an RlHwPrintJob, serves ink-set requests from one
 * lazily created LEC2 RlHwInkSetStatusRequest, and passes other requests to the base.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LEC2
{
	class RlHwDevice : RlHwDeviceBase
	{
		protected override IHwPrintJob DoCreateHwPrintJob()
		{
			return new RlHwPrintJob();
		}
		protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
		{
			if (job is PrinterRequestInkSet)
			{
				if (_hwInkSetStatusRequest == null)
				{
					_hwInkSetStatusRequest = new RlHwInkSetStatusRequest();
				}

				return _hwInkSetStatusRequest;
			}

			return base.DoCreateHwStatusRequest(job);
		}
	}
}
