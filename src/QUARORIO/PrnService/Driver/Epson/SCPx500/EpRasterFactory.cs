/*
 * Specializes the shared Epson raster factory for this printer series. The base factory calls
 * these overrides: the dot-proof builder is picked per configuration flag and print mode, and in
 * dot-proof mode the pre-scale factors are recomputed after the base scaling.
 */
using System;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using static QUARORIO.PrnService.Driver.Printer.RasterFactoryBase;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Epson.SCPx500.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Epson.SCPx500
{
    internal class EpRasterFactory : Epson.EpRasterFactory
    {
        public EpRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
            : base(caliSettings, proofType)
        {
        }

        protected override IRasterObjContainer CreateDotProofRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // The four-emitter builder is used when the configuration flag is set or the print
            // mode is one of the two listed modes; any other mode gets the three-emitter builder.
            return AssemblyConfig.Instance.NewEpsonDotProofScpx500 || NeedsImprovedDotProofedRaster(caliSettings.Printmode.Id) ? new EpDotProofRasterBuilderHybrid4EmitterDpUtExternal(caliSettings) : new EpDotProofRasterBuilderHybrid3EmitterDpUtExternal(caliSettings);
        }

        private bool NeedsImprovedDotProofedRaster(Guid id)
        {
            return id == new Guid("9dbdc349-24c7-4965-bcc4-add119d823f5") || id == new Guid("b7864d04-2adb-4e52-9ccc-3dd6e79bec64");
        }

        protected override void SetScaleFactor(RasterObj rasterObj)
        {
            // The base values remain unless an Epson print mode is in use in dot-proof mode.
            base.SetScaleFactor(rasterObj);

            var printMode = _caliSettings.Printmode as EpPrintMode;

            if (printMode != null && DotProofMode)
            {
                // The processing resolution is rounded to the nearest whole dpi first, so a
                // halftone resolution of 1440 over 720.4 dpi gives 1440 / 720 = 2.
                rasterObj.PreScaleX = printMode.HtResolutionH / (int)(((PrintMode)printMode).ProcessingResolutionDpi(_proofType) + 0.5);
                rasterObj.PreScaleY = printMode.HtResolutionV / (int)(((PrintMode)printMode).ProcessingResolutionDpi(_proofType) + 0.5);
            }
        }
        
        protected override IPattern CreatePattern()
        {
            return null;
        }
    }
}
