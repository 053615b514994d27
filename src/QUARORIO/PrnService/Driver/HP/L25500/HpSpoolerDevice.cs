/*
 * Spooler-based HP device that supplies the HP executor factory and HP print jobs. It has no
 * hardware status request and returns null for every status request it is asked to create.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Spooler;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.HP;
using QUARORIO.PrnShared.HP.L25500.Capabilities;
using QUARORIO.PrnShared.Uitls;


namespace QUARORIO.PrnService.Driver.HP.L25500
{
    class HpSpoolerDevice : SpoolerDevice
    {
        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new HpExecutorFactory();
        }
        
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new HpHwPrintJob();
        }

        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            return null;
        }
    }
}
