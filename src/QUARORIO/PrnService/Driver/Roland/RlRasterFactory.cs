/*
 * Supplies Roland-specific raster builders and raster front ends to RasterFactoryBase by
 * overriding its factory methods, passing the calibration settings and proof type straight to the
 * base constructor. Contone and dot-proof variants are created separately: dot-proof objects also
 * receive the inherited Pattern, and front ends wrap the inherited Raster.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Roland
{
    /// <summary>
    /// The <see cref="RlRasterFactory"/> class creates raster objects, and facilitates
    /// the formatting of raster data using the correct formatter
    /// for the target printer.
    /// </summary>
    class RlRasterFactory : RasterFactoryBase
    {
        public RlRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
            : base(caliSettings, proofType)
        { }

        protected override IRasterObjContainer CreateContoneRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            return new RlContoneRasterBuilderExternal(caliSettings);
        }

        protected override IRasterObjContainer CreateDotProofRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // Print modes flagged for sharper dots get the emitter-based builder; either builder
            // receives the same inherited Pattern.
            if (caliSettings.Printmode.UseSharperDots)
                return new RlDotProofRasterBuilderEmitterExternal(caliSettings, Pattern);
            else
                return new RlDotProofRasterBuilderExternal(caliSettings, Pattern);
        }

        protected override IRasterFrontEnd CreateContoneRasterFrontEnd()
        {
            return new RlContoneRasterFrontEnd(Raster);
        }

        protected override IRasterFrontEnd CreateDotProofRasterFrontEnd()
        {
            // Unlike the contone front end, the dot-proof front end needs Pattern as well as
            // Raster.
            return new RlDotProofRasterFrontEnd(Raster, Pattern);
        }

        protected IPattern CreatePattern(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // Yields null outside dot-proof mode; otherwise builds Patterns from the print mode
            // settings.
            return !DotProofMode ? null : new Patterns(caliSettings.Printmode as PrintMode);
        }
    }
}
