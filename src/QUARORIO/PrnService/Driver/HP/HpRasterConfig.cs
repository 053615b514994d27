/*
 * Sets up the raster for an HP page. It derives integer pre-scale factors from the print mode's
 * device resolution divided by its processing resolution. It then builds a dot-proof or a contone
 * raster builder and keeps only that builder's rasterizer. SetPixelPerLine multiplies the image
 * width by the horizontal factor.
 */
using System;
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.HP.L25500.Capabilities;
using QUARORIO.PrnShared.Printer;


namespace QUARORIO.PrnService.Driver.HP
{
    public class HpRasterConfig : Common.IRasterObj
    {
        QUARORIO.CPInterop.RasterLib.Container4IRaster _raster;
        int _preScaleX;
        int _preScaleY;

        public HpRasterConfig(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            ICapPrintmode cap = caliSettings.Printmode;
            // The processing resolution is rounded to an integer, and the division is integer
            // division. 1200 over 600 gives 2, and 1200 over 500 also gives 2. A processing
            // resolution below 0.5 rounds to 0 and throws DivideByZeroException.
            _preScaleX = cap.HorizontalResolution / (int)(cap.ProcessingResolutionDpi(proofType) + 0.5);
            _preScaleY = cap.VerticalResolution / (int)(cap.ProcessingResolutionDpi(proofType) + 0.5);

            // The registry flag forces dot proof even when proofType is something else.
            bool isDotProofActive = proofType == ProofType.DotProof || QUARORIO.PrnShared.Utils.RegistryConfig.IsDotProofCaliModeActive;
            IRasterObjContainer c;
            if (isDotProofActive)
            {
                HpDotProofRasterBuilderExternal hpRasterBuilder = new HpDotProofRasterBuilderExternal();
                hpRasterBuilder.CreateRaster(caliSettings, proofType);
                c = hpRasterBuilder;
            }
            else
            {
                c = new HpContoneRasterBuilderExternal(caliSettings);
            }

            _raster = c.Rasterizer;

        }

        public void SetPixelPerLine(IImageInfo imageInfo)
        {
            _raster.SetPixelPerLine((uint)(imageInfo.Width * _preScaleX));
        }

        public System.Object Raster { get { return _raster.ComObject; } }
        public int PreScaleX { get { return _preScaleX; } }
        public int PreScaleY { get { return _preScaleY; } }
    }
}
