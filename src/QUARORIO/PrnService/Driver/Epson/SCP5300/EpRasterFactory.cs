/*
 * Configures raster objects for this printer model. When the print mode is an EpPrintMode and
 * dot-proof mode is on, prescaling comes from the ratio of halftone resolution to processing
 * resolution.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;

namespace QUARORIO.PrnService.Driver.Epson.SCP5300
{
    internal class EpRasterFactory : Epson.EpRasterFactory
    {
        public EpRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
            : base(caliSettings, proofType)
        {
        }

        /// <summary>
        /// Dot-proof mode follows the print mode's own flag, so the prescale override below depends
        /// on it.
        /// </summary>
        protected override bool DotProofMode { get { return _caliSettings.Printmode.QuarorioPrintMode; } }

        protected override void SetScaleFactor(RasterFactoryBase.RasterObj rasterObj)
        {
            base.SetScaleFactor(rasterObj);
            var printMode = _caliSettings.Printmode as EpPrintMode;
            if (printMode != null && DotProofMode)
            {
                //apply the estimated prescaling factor for better detection of screening
                rasterObj.PreScaleX = printMode.HtResolutionH / (int)(printMode.ProcessingResolutionDpi(_proofType) + 0.5);
                // The vertical factor uses HtResolutionV the same way, e.g. 720 / (int)(359.6 +
                // 0.5) = 720 / 360 = 2.
                rasterObj.PreScaleY = printMode.HtResolutionV / (int)(printMode.ProcessingResolutionDpi(_proofType) + 0.5);
            }
        }
    }
}
