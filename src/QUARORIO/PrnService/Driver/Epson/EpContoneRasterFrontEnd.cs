/*
 * Contone variant of EpRasterFrontEnd: CreateRasterManaged wraps the held raster object, the image
 * info, and the print mode and channel count from the calibration settings in an
 * EpR2PlRasterManaged.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Epson
{
	internal class EpContoneRasterFrontEnd : EpRasterFrontEnd
	{
		public EpContoneRasterFrontEnd(IRasterObj rasterObj)
			: base(rasterObj)
		{
		}

		public override EpR2PlRasterManaged CreateRasterManaged(ExecutionContextDual ctx, IDualStream stream,
			IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings)
		{
			return new EpR2PlRasterManaged(ctx, stream, this._rasterObj, imageInfo, caliSettings.Printmode,
				caliSettings.ChannelCount);
		}
	}
}
