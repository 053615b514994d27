/*
 * Builds an AM raster with the input channel count from the calibration settings and the print
 * mode's output bit depth, then applies calibration linearization.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Common.Config
{
	/// <summary>
	/// Summary description for RgbRasterBuilder.
	/// </summary>
	public class RgbRasterBuilder : RasterBuilder
	{
		public void CreateRaster(IcpPrintJobPageCalisetHwSettings caliSettings)
		{
            SetRasterLib(new RasterLib(RasterType.AM, caliSettings.ChannelCount.InputChannels,
                                       caliSettings.Printmode.OutputBitDepth));
            SetupRasterForCali(caliSettings);
		}
	}
}
