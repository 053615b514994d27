/*
 * Builds an AM raster with the input channel count from the calibration settings and a fixed bit
 * depth of 8, then applies calibration linearization.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Common.Config
{
	/// <summary>
	/// Summary description for HpRgbRasterBuilder.
	/// </summary>
	public class HpRgbRasterBuilder : RasterBuilder
	{
		public void CreateRaster(IcpPrintJobPageCalisetHwSettings caliSettings)
		{
            SetRasterLib(new RasterLib(RasterType.AM, caliSettings.ChannelCount.InputChannels, 8));
            SetupRasterForCali(caliSettings);
		}
	}
}
