/*
 * Epson raster factory that picks the raster builders and front ends for contone and dot-proof
 * output from the calibration print settings. Dot-proof applies only to Quarorio print modes. The
 * dot-proof builder and its front end share the same Pattern, while the contone ones do not use
 * it.
 */
namespace QUARORIO.PrnService.Driver.Epson
{
    using QUARORIO.PrnService.Driver.Printer;
    using QUARORIO.PrnService.Driver.Api;
    using QUARORIO.PrnService.Driver.Common;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnShared.Api.Capabilities;

    class EpRasterFactory : RasterFactoryBase
    {
        public EpRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
            : base(caliSettings, proofType)
        {
        }

        protected override IRasterObjContainer CreateContoneRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // A non-Quarorio print mode gets the plain contone dither builder. A Quarorio print
            // mode gets the external split-dither builder.
            if (!caliSettings.Printmode.QuarorioPrintMode)
            {
                return new EpContoneDitherRasterBuilder(caliSettings);
            }
            else
            {
                return new EpContoneSplitDitherRasterRasterBuilderExternal(caliSettings);
            }
        }

        protected override IRasterObjContainer CreateDotProofRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            return new EpDotProofRasterBuilderEmitterExternal(caliSettings, Pattern);
        }

        /// <summary>
        /// The contone front end gets only the raster, with no pattern.
        /// </summary>
        protected override IRasterFrontEnd CreateContoneRasterFrontEnd()
        {
            return new EpContoneRasterFrontEnd(Raster);
        }

        protected override IRasterFrontEnd CreateDotProofRasterFrontEnd()
        {
            return new EpDotProofRasterFrontEnd(Raster, Pattern);
        }

        /// <summary>
        /// Outside dot-proof mode no pattern is built and null is returned. In dot-proof mode the
        /// patterns come from the print mode, cast to the shared PrintMode type.
        /// </summary>
        protected IPattern CreatePattern(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            if (DotProofMode)
            {
                return new Common.Config.Patterns(caliSettings.Printmode as QUARORIO.PrnShared.Printer.PrintMode);
            }

            return null;
        }

        protected override bool DotProofMode
        {
            get
            {
                // Dot-proof needs both the base condition and a Quarorio print mode. A
                // non-Quarorio mode never reports dot-proof here.
                return base.DotProofMode && _caliSettings.Printmode.QuarorioPrintMode;
            }
        }

    }
}
