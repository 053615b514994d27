/*
 * Spooler-path LG device whose only override returns a new RlHwPrintJob on every call, so each
 * spooled job gets its own print job object.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LG
{
    class RlSpoolerDevice : RlSpoolerDeviceBase
    {
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new RlHwPrintJob();
        }
    }
}
