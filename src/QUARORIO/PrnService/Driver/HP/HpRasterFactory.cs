/*
 * Supplies HP-specific raster builders and front ends to the shared raster factory base, one pair
 * for contone output and one for dot proof. Which pair applies depends on DotProofMode, which is
 * overridden here to add a print-mode requirement.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.HP
{
    internal class HpRasterFactory : RasterFactoryBase
    {
        public HpRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
            : base(caliSettings, proofType) { }

        protected override IRasterObjContainer CreateContoneRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            return new HpContoneRasterBuilderExternal(caliSettings);
        }

        /// <summary>
        /// The dot-proof raster is built for the factory's proof type, as HpRasterConfig does.
        /// </summary>
        protected override IRasterObjContainer CreateDotProofRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // Unlike the contone builder, which gets the settings through its constructor, this
            // builder is created empty and then filled by CreateRaster with the factory's proof
            // type.
            HpDotProofRasterBuilderExternal builder = new HpDotProofRasterBuilderExternal();
            builder.CreateRaster(caliSettings, _proofType);
            return builder;
        }

        protected override IRasterFrontEnd CreateContoneRasterFrontEnd()
        {
            return new HpContoneRasterFrontEnd(Raster);
        }

        protected override IRasterFrontEnd CreateDotProofRasterFrontEnd()
        {
            // The dot-proof front end takes the pattern as well as the raster, while the contone
            // one takes only the raster.
            return new HpDotProofRasterFrontEnd(Raster, Pattern);
        }

        protected IPattern CreatePattern(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // Outside dot-proof mode no pattern is built and null is returned.
            if (!DotProofMode)
            {
                return null;
            }

            // The as cast yields null when Printmode is not a PrintMode, and that null is what the
            // Patterns constructor receives.
            return new Patterns(caliSettings.Printmode as PrintMode);
        }

        /// <summary>
        /// Dot proof needs both the base condition and a print mode flagged QuarorioPrintMode.
        /// Either one alone falls back to contone.
        /// </summary>
        protected override bool DotProofMode => base.DotProofMode && _caliSettings.Printmode.QuarorioPrintMode;
    }
}
