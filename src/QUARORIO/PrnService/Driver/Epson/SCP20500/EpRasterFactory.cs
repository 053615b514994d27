/*
 * Builds raster objects for this printer model from calibration print-mode settings. It takes
 * dot-proof mode from the print mode's flag, and in that mode it replaces the prescale factors set
 * by the base class.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;

namespace QUARORIO.PrnService.Driver.Epson.SCP20500
{
    internal class EpRasterFactory : Epson.EpRasterFactory
    {
        public EpRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
            : base(caliSettings, proofType)
        {
        }

        protected override bool DotProofMode { get { return _caliSettings.Printmode.QuarorioPrintMode; } }

        protected override void SetScaleFactor(RasterFactoryBase.RasterObj rasterObj)
        {
            // The base values stay in place when the print mode is not an EpPrintMode or dot-proof
            // mode is off.
            base.SetScaleFactor(rasterObj);
            var printMode = _caliSettings.Printmode as EpPrintMode;
            if (printMode != null && DotProofMode)
            {
                //apply the estimated prescaling factor for better detection of screening
                rasterObj.PreScaleX = printMode.HtResolutionH / (int)(printMode.ProcessingResolutionDpi(_proofType) + 0.5);
                // The processing resolution is rounded to the nearest whole dpi before the
                // division, e.g. 1440 / (int)(720.3 + 0.5) = 1440 / 720 = 2.
                rasterObj.PreScaleY = printMode.HtResolutionV / (int)(printMode.ProcessingResolutionDpi(_proofType) + 0.5);
            }
        }
    }
}
