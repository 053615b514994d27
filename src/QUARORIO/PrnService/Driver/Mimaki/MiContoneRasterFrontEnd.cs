using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    /// <summary>
    /// Contone front end that passes the printmode and channel count from the calibration settings
    /// to the managed raster.
    /// </summary>
    class MiContoneRasterFrontEnd : MiRasterFrontEnd
    {
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MiContoneRasterFrontEnd" /> class.
		/// </summary>
		/// <param name="rasterObj">The raster obj.</param>
		public MiContoneRasterFrontEnd(IRasterObj rasterObj) : base(rasterObj)
		{
		}

		#endregion Constructors

        #region MiRasterFrontEnd member

        /// <summary>
        /// Creates the raster managed.
        /// </summary>
        /// <param name="ctx">The CTX.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="imageInfo">The image info.</param>
        /// <param name="caliSettings">The cali settings.</param>
        public override MiR2PlRasterManaged CreateRasterManaged(ExecutionContextDual ctx
                                                              , IDualStream         stream
                                                              , IImageInfo          imageInfo
                                                              , IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // The channel count decides how many planes the managed raster writes, so it has to
            // match the calibration set in use.
            return new MiR2PlRasterManaged(ctx, stream, _rasterObj, imageInfo, caliSettings.Printmode, caliSettings.ChannelCount);
        }
        #endregion MiRasterFrontEnd member
    }
}
