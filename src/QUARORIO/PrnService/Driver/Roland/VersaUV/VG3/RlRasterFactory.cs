/*
 * Reuses the shared Roland factory for this model, overriding only contone builder creation so
 * that it produces a 2D builder.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.VG3
{
    class RlRasterFactory : Roland.RlRasterFactory
    {
        public RlRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, QUARORIO.PrnShared.Api.Capabilities.ProofType proofType)
            : base(caliSettings, proofType)
        {
        }
        protected override QUARORIO.PrnService.Driver.Api.IRasterObjContainer CreateContoneRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // The builder gets the settings passed to this call, not anything kept by the
            // constructor.
            return new RlContoneRasterBuilder2D(caliSettings);
        }
    }
}
