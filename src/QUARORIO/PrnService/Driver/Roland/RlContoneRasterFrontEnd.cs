/*
 * Chooses the managed converter from raster to printer language for a contone page. The caller's
 * flag selects RlR2PlRasterManaged2 or RlR2PlRasterManaged. Both receive the same context, stream,
 * inherited raster object, image info, print mode and channel count from the calibration settings.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Roland
{
	class RlContoneRasterFrontEnd : RlRasterFrontEnd
	{
        public RlContoneRasterFrontEnd(IRasterObj rasterObj)
            : base(rasterObj)
        {
        }

        public override Raster2PrnLanguageFrontend CreateRasterManaged(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings, bool useORRaster)
        {
            if (useORRaster)
            {
                return new RlR2PlRasterManaged2(ctx, stream, _rasterObj, imageInfo, caliSettings.Printmode, caliSettings.ChannelCount);
            }

            return new RlR2PlRasterManaged(ctx, stream, _rasterObj, imageInfo, caliSettings.Printmode, caliSettings.ChannelCount);
        }
	}
}
