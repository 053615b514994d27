/*
 * Adapts the shared Roland raster factory by overriding only the contone builder step, which here
 * yields a 2D builder.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.MO
{
    class RlRasterFactory : Roland.RlRasterFactory
    {
        /// <summary>
        /// Passes both arguments straight to the base factory and keeps no state of its own.
        /// </summary>
        public RlRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, QUARORIO.PrnShared.Api.Capabilities.ProofType proofType)
            : base(caliSettings, proofType)
        {
        }
        protected override QUARORIO.PrnService.Driver.Api.IRasterObjContainer CreateContoneRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            return new RlContoneRasterBuilder2D(caliSettings);
        }
    }
}
