/*
 * Two contone raster builders that configure the raster entirely in their constructors.
 * EpContoneDitherRasterBuilder passes the calibration settings straight to the base CreateRaster.
 * The split-dither builder requests RASTER_SPLITDITHERING with gradations loaded for ContoneProof
 * and passes null as the last argument.
 */
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.CPInterop.RasterLib;

namespace QUARORIO.PrnService.Driver.Epson
{
	/// <summary>
	/// Runtime version
	/// </summary>
	public class EpContoneDitherRasterBuilder : ContoneRasterNoExternalBuilder
	{
		public EpContoneDitherRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
		{
			CreateRaster(caliSettings); 
		}
	}


	public class EpContoneSplitDitherRasterRasterBuilderExternal : ContoneRasterBuilder
	{
		/// <summary>
		/// Runtime version
		/// </summary>
		/// <param name="caliSettings"></param>
		public EpContoneSplitDitherRasterRasterBuilderExternal(IcpPrintJobPageCalisetHwSettings caliSettings)
		{
			this.CreateRaster(RasterType.RASTER_SPLITDITHERING, caliSettings,
				CreateGradationsExternal(caliSettings, ProofType.ContoneProof), null);
		}

		/// <summary>
		/// This method is virtual and called from the constructor, so an override runs before the
		/// subclass's constructor body.
		/// </summary>
		protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings,
			ProofType proofType)
		{
			return new Gradations(
				new GradationLoaderExternal(caliSettings, proofType));
		}
	}
}
