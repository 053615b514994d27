/*
 * Builds a dot-proof multi-ink raster from calibration settings. Gradations come from an external
 * loader for the requested proof type, and the threshold set is chosen by output channel count.
 * The factory methods are protected virtual, so a subclass can replace any of these sources.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.HP
{
    class HpDotProofRasterBuilderExternal : DotProofMultiinkRasterBuilder
    {
        #region Methods - Public

        public void CreateRaster(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            CreateRaster(caliSettings, CreateGradationsExternal(caliSettings, proofType), CreateThresholds(caliSettings.ChannelCount));
        }
        #endregion

        #region Methods - Protected

        protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new Gradations(new GradationLoaderExternal(caliSettings, proofType));
        }

        protected virtual IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
        {
            return new Distortions(new DistortionLoaderExternal(distortions, ProofType.DotProof));
        }

        protected virtual IThreshold CreateThresholds(ICapChannelCount channelCount)
        {
            // Exactly 4 output channels select the four-channel thresholds. Every other count, 0
            // or 5 included, gets the six-channel set.
            if (channelCount.OutputChannels == 4)
            {
                return new HpThresholds4c();
            }
            else
            {
                return new HpThresholds6c();
            }
        }
        #endregion
    }
}
