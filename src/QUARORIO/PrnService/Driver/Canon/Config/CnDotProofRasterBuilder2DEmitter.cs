/*
 * Dot proof builder variant that asks for a merged random dot proof raster type. It swaps in
 * two-dimensional gradations and improved distortions, both loaded as dot proof. Thresholds still
 * come from the inherited CnThresholds factory.
 */
namespace QUARORIO.PrnService.Driver.Canon.Config
{
    public class CnDotProofRasterBuilder2DEmitter : CnDotProofRasterBuilder
    {
        /// <summary>
        /// This hides the base CreateRaster with new rather than overriding it. The version that
        /// passes the raster type therefore runs only through a CnDotProofRasterBuilder2DEmitter
        /// reference, as in CnRasterFactory.
        /// </summary>
        public new void CreateRaster(PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            CreateRaster(CPInterop.RasterLib.RasterType.RasterTypeMergedRandomDotproof, caliSettings, CreateGradationsExternal(caliSettings), CreateDistortionsExternal(caliSettings.Printmode as PrnShared.Api.Capabilities.ICapExternalDistortions), CreateThresholds(caliSettings.ChannelCount));
        }
        protected override Driver.Api.IGradations CreateGradationsExternal(PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            return new QUARORIO.PrnService.Driver.Common.Config.Gradations2D(new Common.Config.GradationLoaderExternal(caliSettings, PrnShared.Api.Capabilities.ProofType.DotProof));
        }
        protected override Driver.Api.IDistortions CreateDistortionsExternal(PrnShared.Api.Capabilities.ICapExternalDistortions distortions)
        {
            return new Common.Config.DistortionsImproved(new Common.Config.DistortionImpLoaderExternal(distortions, PrnShared.Api.Capabilities.ProofType.DotProof));
        }
    }
}
