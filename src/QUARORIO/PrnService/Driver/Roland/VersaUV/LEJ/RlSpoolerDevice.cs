/*
 * LEJ spooler device that keeps the VersaUV spooler behavior but creates a new LEJ RlHwPrintJob on
 * every call.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LEJ
{
    class RlSpoolerDevice : QUARORIO.PrnService.Driver.Roland.VersaUV.RlSpoolerDevice
    {
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new RlHwPrintJob();
        }
    }
}
