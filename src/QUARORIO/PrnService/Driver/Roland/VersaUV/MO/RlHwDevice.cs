/*
 * Creates the MO model's network hardware device. It returns MO print jobs and reuses one MO
 * ink-set status request, created on first use, for every PrinterRequestInkSet. Other requests
 * fall through to the base device.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.MO
{
    internal class RlHwDevice : RlHwDeviceBase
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
