using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Printer
{
    /// <summary>
    /// Provide a rasterizer class instance;
    /// </summary>
    abstract class RasterFrontEnd : IRasterFrontEnd
    {
        /// <summary>
        /// Pattern provider object;
        /// </summary>
        protected IPattern _pattern;

        /// <summary>
        /// Rasterizer object provider;
        /// </summary>
        protected IRasterObj _rasterObj;

        /// <summary>
        /// Return a rasterizer front end writing to the given stream;
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="stream"></param>
        /// <param name="imageInfo"></param>
        /// <param name="caliSettings"></param>
        /// <returns></returns>
        public abstract Raster2PrnLanguageFrontend Create(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings);

        /// <summary>
        /// Leaves the raster object and pattern null, so subclasses using this must set them before
        /// Create.
        /// </summary>
        public RasterFrontEnd()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RasterFrontEnd without Plapatterns class.
        /// </summary>
        /// <param name="rasterObj"></param>
        public RasterFrontEnd(IRasterObj rasterObj)
        {
            _rasterObj = rasterObj;
            // Continuous tone front ends work without a pattern.
            _pattern = null;
        }

        /// <summary>
        /// Initializes a new instance of the RasterFrontEnd class.
        /// </summary>
        /// <param name="rasterObj"></param>
        /// <param name="pattern"></param>
        public RasterFrontEnd(IRasterObj rasterObj, IPattern pattern)
        {
            _rasterObj = rasterObj;
            _pattern = pattern;
        }
    }
}
