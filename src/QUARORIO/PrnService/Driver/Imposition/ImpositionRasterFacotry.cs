/*
 * Supplies the raster object used for imposition. This is a contone rasterizer built from
 * calibration settings, plus integer pre-scale factors that relate the device resolution to the
 * processing resolution for the proof type.
 */
namespace QUARORIO.PrnService.Driver.Imposition
{
	using QUARORIO.CP.Printer;
	using QUARORIO.CPInterop.RasterLib;
	using QUARORIO.PrnService.Driver.Api;
	using QUARORIO.PrnService.Driver.Common;
	using QUARORIO.PrnService.Driver.Common.Config;
	using QUARORIO.PrnShared.Api;
	using QUARORIO.PrnShared.Api.Capabilities;
	using QUARORIO.PrnShared.Api.CpAction;
	using QUARORIO.PrnShared.Common.Capabilities;

    internal class ImpositionRasterFacotry : IRasterObj
    {
		private Container4IRaster _raster;
        public object Raster { get { return this._raster.ComObject; } }

        private int _preScaleX;
        public int PreScaleX { get { return this._preScaleX; } }

        private int _preScaleY;
        public int PreScaleY { get { return this._preScaleY; } }

		public ImpositionRasterFacotry(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            ICapPrintmode printmode = caliSettings.Printmode;
            // Uses integer division by the processing resolution rounded to whole dpi. For
            // example, 1440 dpi over 359.6 dpi gives 1440 / 360 = 4. A processing resolution below
            // 0.5 dpi rounds to 0 and throws DivideByZeroException.
            this._preScaleX = printmode.HorizontalResolution / (int)(printmode.ProcessingResolutionDpi(proofType) + 0.5);
            this._preScaleY = printmode.VerticalResolution / (int)(printmode.ProcessingResolutionDpi(proofType) + 0.5);
            // The rasterizer here is always the contone builder; proofType affects only the
            // pre-scale factors.
            this._raster = CreateContoneRasterBuilder(caliSettings);
        }

		protected Container4IRaster CreateContoneRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
		{
            return new ImpositionContoneRasterBuilder(caliSettings).Rasterizer;
		}

        private Container4IRaster CreateRgbRasterContainer(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            RgbRasterBuilder rasterBuilder = new RgbRasterBuilder();
            rasterBuilder.CreateRaster(caliSettings);

            return rasterBuilder.Rasterizer;
        }
    }
}
