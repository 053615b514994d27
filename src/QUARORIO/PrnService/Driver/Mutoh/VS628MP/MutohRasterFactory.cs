/*
 * Builds the Mutoh VS628MP raster pipeline by overriding RasterFactoryBase hooks to return
 * builders and front ends from the Roland namespace. The contone and dot-proof hooks are separate,
 * and the dot-proof ones are handed the base class's Pattern.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.Roland;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Mutoh.VS628MP
{
    internal class MutohRasterFactory : RasterFactoryBase
    {
        public MutohRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
            : base(caliSettings, proofType)
        {
        }

        protected override IRasterObjContainer CreateContoneRasterBuilder(
            IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            return new RlContoneRasterBuilder2D(caliSettings);
        }

        protected override IRasterObjContainer CreateDotProofRasterBuilder(
            IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // UseSharperDots picks the emitter builder variant. The cast gives both branches of
            // the conditional a common type.
            return caliSettings.Printmode.UseSharperDots
                ? (IRasterObjContainer)new RlDotProofRasterBuilderEmitterExternal(caliSettings, Pattern)
                : new RlDotProofRasterBuilderExternal(caliSettings, Pattern);
        }

        protected override IRasterFrontEnd CreateContoneRasterFrontEnd()
        {
            return new RlContoneRasterFrontEnd(Raster);
        }

        protected override IRasterFrontEnd CreateDotProofRasterFrontEnd()
        {
            // Both front ends take the Raster the base holds at call time.
            return new RlDotProofRasterFrontEnd(Raster, Pattern);
        }

        protected IPattern CreatePattern(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // Returns null outside dot-proof mode. Patterns receives null if Printmode is not a
            // PrintMode.
            return DotProofMode ? new Patterns(caliSettings.Printmode as PrintMode) : null;
        }
    }
}
