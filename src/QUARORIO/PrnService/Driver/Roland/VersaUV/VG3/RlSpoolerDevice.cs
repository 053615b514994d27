/*
 * Spooler-connected VG3 device that returns a new RlHwPrintJob on every print-job request.
 */
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.VG3
{
    internal class RlSpoolerDevice : RlSpoolerDeviceBase
    {
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new RlHwPrintJob();
        }
    }
}
