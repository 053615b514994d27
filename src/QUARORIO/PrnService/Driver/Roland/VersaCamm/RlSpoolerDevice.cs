/*
 * Spooler device whose only specialisation is creating a new RlHwPrintJob for each hardware print
 * job.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Roland.VersaCamm
{
    class RlSpoolerDevice : RlSpoolerDeviceBase
    {
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new RlHwPrintJob();
        }
    }
}
