/*
 * Adjusts raster pre-scaling for Epson output: in dot-proof mode with an Epson print mode, the
 * base scale factors are replaced by halftone resolution over processing resolution.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;

using QUARORIO.PrnService.Driver.Printer;
using static QUARORIO.PrnService.Driver.Printer.RasterFactoryBase;

using QUARORIO.PrnShared.Epson.HTM2.Capabilities;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    internal class EpRasterFactory : Epson.EpRasterFactory
    {
        public EpRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType) : base(caliSettings, proofType)
        {
        }

        /// <summary>
        /// Dot-proof mode follows the print mode's flag.
        /// </summary>
        protected override bool DotProofMode { get { return _caliSettings.Printmode.QuarorioPrintMode; } }

        protected override void SetScaleFactor(RasterObj rasterObj)
        {
            // Base values stay in place whenever the override below does not apply.
            base.SetScaleFactor(rasterObj);

            var printMode = _caliSettings.Printmode as EpPrintMode;
            // Non-Epson print modes keep the base scale.
            if(null != printMode && DotProofMode)
            { 
                // The processing DPI is rounded to the nearest integer first, e.g. 1440 over 719.6
                // rounded to 720 gives 2.
                rasterObj.PreScaleX = (printMode.HtResolutionH / (int)(((PrintMode)printMode).ProcessingResolutionDpi(_proofType) + 0.5));
                rasterObj.PreScaleY = (printMode.HtResolutionV / (int)(((PrintMode)printMode).ProcessingResolutionDpi(_proofType) + 0.5));
            }
        }
    }
}
