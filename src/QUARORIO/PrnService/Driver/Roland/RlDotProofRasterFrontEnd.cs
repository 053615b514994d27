/*
 * Builds dot-proof raster converters for Roland output after checking that the external pattern's
 * channel counts match the job. The base class's Create calls CreateRasterManaged here and then
 * adds the extra plane.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Roland;


namespace QUARORIO.PrnService.Driver.Roland
{
	class RlDotProofRasterFrontEnd : RlRasterFrontEnd
	{
		public RlDotProofRasterFrontEnd(IRasterObj rasterObj, IPattern pattern)
			: base(rasterObj, pattern)
		{
		}

		#region implemented abstract members of RasterFrontEnd

		public override Raster2PrnLanguageFrontend CreateRasterManaged(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings, bool useORRaster)
		{
			// The image's channel count must equal the pattern's input count, and the
			// calibration's output count must equal the pattern's output count; for example, a
			// 4-in/6-out pattern rejects a 3-channel image.
			if(imageInfo.Channels != _pattern.PatternHolder.GetInColorCount() ||
				(caliSettings.ChannelCount.OutputChannels != _pattern.PatternHolder.GetOutColorCount()))
			{
				throw new ProcessingException(String.Format(String.Format("Wrong patterns! Source Channels: In={0} Out={1}    External Patterns Channels: In={2} Out={3}",
					imageInfo.Channels, caliSettings.ChannelCount.OutputChannels, _pattern.PatternHolder.GetInColorCount(), _pattern.PatternHolder.GetOutColorCount())));
			}

			// The base Create sets useORRaster for Rl2PrintMode and casts the result by the same
			// flag before calling AddExtraPlane.
			if (useORRaster)
				return new RlR2PlRasterManagedDotProof2(ctx, stream, _rasterObj, imageInfo, caliSettings.Printmode, caliSettings.ChannelCount, _pattern);

			return new RlR2PlRasterManagedDotProof(ctx, stream, _rasterObj, imageInfo, caliSettings.Printmode, caliSettings.ChannelCount, _pattern);
		}
		#endregion
	}
}
