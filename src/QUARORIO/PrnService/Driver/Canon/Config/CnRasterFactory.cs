/*
 * Chooses and builds the Canon raster container for a page, and records how far the print
 * resolution exceeds the processing resolution. The constructor computes integer pre-scale factors
 * and then picks the RGB, contone or dot proof builder. Each Create method runs its builder's
 * CreateRaster and returns that builder's Rasterizer. The resulting container backs Raster, and
 * SetPixelPerLine scales the image width by the horizontal pre-scale before passing it to the
 * container.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Canon.Config
{
    public class CnRasterFactory : IRasterObj
    {
        /// <summary>
        /// Assigned in the constructor on both branches of the print-mode check; Raster and
        /// SetPixelPerLine read it.
        /// </summary>
        CPInterop.RasterLib.Container4IRaster _raster;
        int _preScaleX;
        int _preScaleY;

        public CnRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, PrnShared.Api.Capabilities.ProofType proofType)
        {
            PrnShared.Api.Capabilities.ICapPrintmode printMode = caliSettings.Printmode;

            // The processing dpi is rounded by adding 0.5 and truncating, and the division is an
            // integer division. For example, 1200 dpi over 600.4 gives 2, and 1440 over 600 also
            // gives 2. A processing dpi below 0.5 rounds to 0, and the division then throws
            // DivideByZeroException.
            _preScaleX = printMode.HorizontalResolution / (int)(printMode.ProcessingResolutionDpi(proofType) + 0.5);
            _preScaleY = printMode.VerticalResolution / (int)(printMode.ProcessingResolutionDpi(proofType) + 0.5);

            // Dot proof is chosen either by the requested proof type or by the registry setting,
            // so the registry can force dot proof for a contone request. The pre-scale above still
            // uses the requested proof type.
            var isDotProofActive = proofType == PrnShared.Api.Capabilities.ProofType.DotProof || PrnShared.Utils.RegistryConfig.IsDotProofCaliModeActive;
            // Print modes that are not Quarorio modes always get the RGB raster, whatever the
            // proof type.
            if (printMode.QuarorioPrintMode)
                _raster = isDotProofActive ? CreateDotProofRasterContainer(caliSettings) : CreateContoneRasterContainer(caliSettings);
            else
                _raster = CreateRgbRasterContainer(caliSettings);
        }

        /// <summary>
        /// Virtual, so a subclass can supply another contone container; only the builder's
        /// Rasterizer is kept.
        /// </summary>
        public virtual CPInterop.RasterLib.Container4IRaster CreateContoneRasterContainer(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            CnContoneRasterBuilder builder = new CnContoneRasterBuilder();
            builder.CreateRaster(caliSettings);            

            return builder.Rasterizer;
        }

        /// <summary>
        /// The AssemblyConfig flag NewCanonDotProofx300 selects the 2D emitter builder; otherwise
        /// the plain dot proof builder is used. Each builder is called through its own type, so its
        /// own CreateRaster runs.
        /// </summary>
        public virtual CPInterop.RasterLib.Container4IRaster CreateDotProofRasterContainer(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            var dotProofProperty = AssemblyConfig.Instance;
            if (dotProofProperty.NewCanonDotProofx300)
            {
                CnDotProofRasterBuilder2DEmitter dotProofBuilder2d = new CnDotProofRasterBuilder2DEmitter();
                dotProofBuilder2d.CreateRaster(caliSettings);
                return dotProofBuilder2d.Rasterizer;
            }
            else
            {
                CnDotProofRasterBuilder dotProofBuilder = new CnDotProofRasterBuilder();
                dotProofBuilder.CreateRaster(caliSettings);
                return dotProofBuilder.Rasterizer;
            }
        }

        public virtual CPInterop.RasterLib.Container4IRaster CreateRgbRasterContainer(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            Common.Config.RgbRasterBuilder builder = new Common.Config.RgbRasterBuilder();
            builder.CreateRaster(caliSettings);

            return builder.Rasterizer;
        }

        /// <summary>
        /// Returns the container's COM object, not the container itself.
        /// </summary>
        public object Raster { get { return _raster.ComObject; } }
        public int PreScaleX { get { return _preScaleX; } }
        public int PreScaleY { get { return _preScaleY; } }

        /// <summary>
        /// Width times the horizontal pre-scale gives the pixels per line. For example, a width of
        /// 5000 with a pre-scale of 2 sets 10000. The multiplication is done in int and then cast
        /// to uint.
        /// </summary>
        public void SetPixelPerLine(IImageInfo imageInfo)
        {
            _raster.SetPixelPerLine((uint)(imageInfo.Width * _preScaleX));
        }
    }
}
