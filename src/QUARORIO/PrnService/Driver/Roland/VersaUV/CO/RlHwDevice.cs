/*
 * Device for CO printers over TCP. It creates the CO print job, answers ink-set requests with one
 * cached CO.RlHwInkSetStatusRequest, and hands any other request to the base device.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.CO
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
					_hwInkSetStatusRequest = new CO.RlHwInkSetStatusRequest();
				}

				return _hwInkSetStatusRequest;
			}

			return base.DoCreateHwStatusRequest(job);
		}
	}
}
