/*
 * Epson raster front ends that turn a raster object into the managed raster-to-printer-language
 * converter for a page. The abstract base routes Create to CreateRasterManaged. The dot-proof
 * subclass builds a dot-proof converter and first checks that any external pattern matches the
 * image's input channels and the configured output channel count.
 */
namespace QUARORIO.PrnService.Driver.Epson
{
    using QUARORIO.PrnShared.Api;
    using QUARORIO.PrnShared.Api.CpAction;
    using QUARORIO.PrnService.Driver.Api;
    using QUARORIO.PrnService.Driver.Common;
    using QUARORIO.PrnService.Driver.Common.Config;
    using QUARORIO.PrnService.Driver.Printer;

        internal abstract class EpRasterFrontEnd : RasterFrontEnd
        {
            public abstract EpR2PlRasterManaged CreateRasterManaged(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings);

            public EpRasterFrontEnd(IRasterObj rasterObj) :
                base(rasterObj)
            {
            }

            public EpRasterFrontEnd(IRasterObj rasterObj, IPattern pattern) : base(rasterObj, pattern)
            {

            }

            public override Raster2PrnLanguageFrontend Create(
                ExecutionContextDual ctx,
                IDualStream stream,
                IImageInfo imageInfo,
                IcpPrintJobPageCalisetHwSettings caliSettings)
            {
                return CreateRasterManaged(ctx, stream, imageInfo, caliSettings);
            }
        }

        internal class EpDotProofRasterFrontEnd : EpRasterFrontEnd
        {
            public EpDotProofRasterFrontEnd(IRasterObj rasterObj, IPattern pattern) : base(rasterObj, pattern)
            {
            }

            public override EpR2PlRasterManaged CreateRasterManaged(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings)
            {
                // Without a pattern, the converter is built with a null pattern and no channel
                // check is made.
                if (_pattern == null)
                {
                    return new EpR2PlRasterManagedDotProof(ctx, stream, _rasterObj, imageInfo, caliSettings.Printmode, caliSettings.ChannelCount, null);
                }

                // Example: a 4-channel image with 8 output channels, set against a pattern holder
                // of 4 in and 6 out, fails on the output count and throws.
                if (imageInfo.Channels != _pattern.PatternHolder.GetInColorCount() || caliSettings.ChannelCount.OutputChannels != _pattern.PatternHolder.GetOutColorCount())
                {
                    // The first pair in the message reports the image channels and the configured
                    // output channels, and the second pair reports the pattern holder's counts.
                    throw new ProcessingException(string.Format(string.Format("Wrong patterns! Source Channels: In={0} Out={1}    External Patterns Channels: In={2} Out={3}", imageInfo.Channels, caliSettings.ChannelCount.OutputChannels, _pattern.PatternHolder.GetInColorCount(), _pattern.PatternHolder.GetOutColorCount())));
                }

                return new EpR2PlRasterManagedDotProof(ctx, stream, _rasterObj, imageInfo, caliSettings.Printmode, caliSettings.ChannelCount, _pattern);
            }
        }

}
