/*
 * Shared Roland raster front end. Create picks the raster path from the print mode, has the
 * subclass build the converter, then places any extra gloss or white plane.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Roland;
using QUARORIO.PrnService.Driver.Printer;

namespace QUARORIO.PrnService.Driver.Roland
{
	abstract class RlRasterFrontEnd : RasterFrontEnd
	{
		public RlRasterFrontEnd(IRasterObj rasterObj)
			: base(rasterObj)
		{
		}

		public RlRasterFrontEnd(IRasterObj rasterObj, IPattern pattern)
			: base(rasterObj, pattern)
		{
		}

		#region implemented abstract members of RasterFrontEnd

        public override Raster2PrnLanguageFrontend Create(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings)
		{
			// The print mode is expected to be an RlPrintModeBase, because rl's gloss and white
			// flags are read below.
			RlPrintModeBase rl = caliSettings.Printmode as RlPrintModeBase;

			bool useORRaster = caliSettings.Printmode is QUARORIO.PrnShared.Roland.VersaUV.Capabilities.Rl2PrintMode;
			Raster2PrnLanguageFrontend rasterCommand = CreateRasterManaged(ctx, stream, imageInfo, caliSettings, useORRaster);

			// Gloss takes precedence: with both flags set the plane is BelowRGB, with white only
			// AboveCMYK, and with neither None.
			ExtraPlaneMode extraMode =
				rl.HasExtraGloss ? ExtraPlaneMode.BelowRGB :
				(rl.HasExtraWhite ? ExtraPlaneMode.AboveCMYK : ExtraPlaneMode.None);

			// This uses the same flag passed to CreateRasterManaged, so each cast targets the
			// converter type the subclass was asked to build.
			if (useORRaster)
				(rasterCommand as RlR2PlRasterManaged2).AddExtraPlane(extraMode);
			else
				(rasterCommand as RlR2PlRasterManaged).AddExtraPlane(extraMode);

			return rasterCommand;
		}

		public abstract Raster2PrnLanguageFrontend CreateRasterManaged(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings, bool useORRaster);


		#endregion
	}
}
