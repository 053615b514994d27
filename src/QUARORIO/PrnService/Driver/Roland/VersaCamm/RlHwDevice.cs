/*
 * Gives the VersaCamm TCP device its print job type and replaces ink-set status requests with the
 * namespace-local request class, which sets an ink mapping first. Every other status request goes
 * to the base device.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Roland.VersaCamm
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
                // The request is created once and kept in the base field, so later ink-set
                // requests reuse the same object.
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
