using System;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.HP
{
    /// <summary>
    /// Raster-to-printer-language frontend of the HP L25500: it takes the rasterizer settings,
    /// the image and the print mode of a page and hands the job and page descriptions to the
    /// native HP converter. That converter is not present here, so a job cannot be started.
    /// </summary>
    public partial class HpR2PlRasterManaged : Raster2PrnLanguageFrontend
    {
        protected HpRasterConfig _rasterConfig;

        protected IImageInfo _imageParams;

        protected ICapPrintmode _printMode;

        protected ICapChannelCount _channels;

        public HpR2PlRasterManaged(ExecutionContextDual ctx, IDualStream stream, HpRasterConfig rasterConfig, IImageInfo imageParams, ICapPrintmode printMode, ICapChannelCount channels)
            : base(ctx, stream)
        {
            _rasterConfig = rasterConfig;
            _imageParams = imageParams;
            _printMode = printMode;
            _channels = channels;
        }

        public void StartJob(string jobXml)
        {
            throw new InvalidOperationException("The HP raster converter is not available; the job cannot be started.");
        }

        public void StartPage(string pageInfoXml, string planXml, int width, int height)
        {
            throw new InvalidOperationException("The HP raster converter is not available; the page cannot be started.");
        }

        /// <summary>
        /// Nothing was started, so there is nothing to end.
        /// </summary>
        public void EndPage()
        {
        }

        public void EndJob()
        {
        }

        protected override unsafe Raster2PrnLanguageBase* CreateUnmanagedR2PL()
        {
            return null;
        }
    }
}
