/*
 * Builds the Canon dot proof raster. CreateRaster gathers gradations and distortions loaded as dot
 * proof from the external calibration settings, plus per-channel thresholds, and hands all three
 * to the base multi-ink builder. The three factory methods are virtual, so a subclass can supply
 * other gradation, distortion or threshold types through the same call sequence. The base dot
 * proof factor is replaced with a constant XML element.
 */
namespace QUARORIO.PrnService.Driver.Canon.Config
{
    public class CnDotProofRasterBuilder : Common.Config.DotProofMultiinkRasterBuilder
    {
        /// <summary>
        /// This method does not override anything, so a subclass that hides it with new only runs
        /// its own version when it is called through the subclass type.
        /// </summary>
        public void CreateRaster(PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            CreateRaster(caliSettings, CreateGradationsExternal(caliSettings), CreateDistortionsExternal(caliSettings.Printmode as PrnShared.Api.Capabilities.ICapExternalDistortions), CreateThresholds(caliSettings.ChannelCount));
        }

        protected virtual Driver.Api.IGradations CreateGradationsExternal(PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            return new Common.Config.Gradations(new Common.Config.GradationLoaderExternal(caliSettings, PrnShared.Api.Capabilities.ProofType.DotProof));
        }
        protected virtual Driver.Api.IDistortions CreateDistortionsExternal(PrnShared.Api.Capabilities.ICapExternalDistortions distortions)
        {
            return new Common.Config.Distortions(new Common.Config.DistortionLoaderExternal(distortions, PrnShared.Api.Capabilities.ProofType.DotProof));
        }
        /// <summary>
        /// The thresholds are derived from the output channel count; CnThresholds builds one entry
        /// per output channel.
        /// </summary>
        protected virtual Common.IThreshold CreateThresholds(PrnShared.Api.Capabilities.ICapChannelCount channelCount)
        {
            return new CnThresholds(channelCount);
        }
        protected override Driver.Api.IXml InitDotProofFactor()
        {
            return new CanonDotProofFactor();
        }
        /// <summary>
        /// Supplies the XML that InitDotProofFactor returns; the element and its value are
        /// constant.
        /// </summary>
        private class CanonDotProofFactor : Driver.Api.IXml
        {
            public string ToXml()
            {
                return "<DotProofRandomErrDiffDirectionFactor>68</DotProofRandomErrDiffDirectionFactor>";
            }
        }
    }
}
