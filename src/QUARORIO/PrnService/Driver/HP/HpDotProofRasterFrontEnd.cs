/*
 * Builds the HP raster converter for dot-proof jobs after checking that the pattern holder's input
 * and output color counts match the image's channel count and the calibration's output channel
 * count. A mismatch throws ProcessingException, so no converter is created.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.HP.LFP;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.HP
{
    internal class HpDotProofRasterFrontEnd : HpRasterFrontEnd
    {
        public HpDotProofRasterFrontEnd(IRasterObj rasterObj, IPattern pattern) : base(rasterObj, pattern)
        {
        }

        public override HpzR2PlRasterManaged CreateRasterManaged(ExecutionContextDual ctx, IDualStream stream, IImageInfo imageInfo, IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            DotProofPatternHolder patternHolder = _pattern.PatternHolder;
            // Both counts must match. For example, a 4-channel image against a pattern expecting 6
            // input colors fails even if the output counts agree.
            if (imageInfo.Channels != patternHolder.GetInColorCount() || caliSettings.ChannelCount.OutputChannels != patternHolder.GetOutColorCount())
            {
                // The message gives the image and calibration counts first, then the pattern's own
                // counts, so the mismatched pair can be read side by side.
                throw new ProcessingException(string.Format(string.Format("Wrong patterns! Source Channels: In={0} Out={1}    External Patterns Channels: In={2} Out={3}", imageInfo.Channels, caliSettings.ChannelCount.OutputChannels, patternHolder.GetInColorCount(), patternHolder.GetOutColorCount())));
            }
            return new HpzR2PlRasterManaged(ctx, stream, imageInfo, caliSettings, _pattern);
        }
    }
}
