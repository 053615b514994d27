/*
 * Turns the raster object and a page's calibration settings into the managed raster used by the HP
 * driver, through the factory method the base front end declares.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnService.Driver.HP.LFP;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.HP.L25500.Capabilities;


namespace QUARORIO.PrnService.Driver.HP
{
    /// <summary>
    /// Contone front end that creates the managed raster with the page's print mode and channel
    /// count.
    /// </summary>
    class HpContoneRasterFrontEnd : HpRasterFrontEnd
    {
        /// <summary>
        /// Only forwards the raster object to the base; this class keeps no state of its own.
        /// </summary>
        public HpContoneRasterFrontEnd(IRasterObj rasterObj)
            : base(rasterObj)
        {
        }

        public override
            HpzR2PlRasterManaged
            CreateRasterManaged(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // Only the print mode and channel count are read from the calibration settings; a null
            // caliSettings throws NullReferenceException here.
            return new HpzR2PlRasterManaged(ctx, stream, _rasterObj, imageInfo, caliSettings.Printmode, caliSettings.ChannelCount);
        }
    }
}
