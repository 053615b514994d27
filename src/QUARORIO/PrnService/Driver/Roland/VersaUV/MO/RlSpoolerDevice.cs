/*
 * Spooler-connected MO device that creates an MO RlHwPrintJob for its print jobs.
 */
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.MO
{
    internal class RlSpoolerDevice : RlSpoolerDeviceBase
    {
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new RlHwPrintJob();
        }
    }
}
