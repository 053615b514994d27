/*
 * Contone raster builder variant that asks for a merged random contone raster. It feeds that
 * raster two-dimensional gradations and improved distortions, both loaded from the external
 * calibration settings.
 */
namespace QUARORIO.PrnService.Driver.Canon.Config
{
    public class CnContoneRasterBuilder2D : CnContoneRasterBuilder
    {
        public override void CreateRaster(PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // The print mode is cast to ICapExternalDistortions with as, so a mode that lacks that
            // interface passes null on to CreateDistortionsExternal.
            CreateRaster(CPInterop.RasterLib.RasterType.RasterTypeMergedRandomContone, caliSettings, CreateGradationsExternal(caliSettings, PrnShared.Api.Capabilities.ProofType.ContoneProof), CreateDistortionsExternal(caliSettings.Printmode as PrnShared.Api.Capabilities.ICapExternalDistortions));
        }

        protected override Driver.Api.IGradations CreateGradationsExternal(PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings, PrnShared.Api.Capabilities.ProofType proofType)
        {
            return new Common.Config.Gradations2D(new Common.Config.GradationLoaderExternal(caliSettings, proofType));
        }
        /// <summary>
        /// The proof type is fixed to ContoneProof here, whereas the gradations take the proof type
        /// as a parameter.
        /// </summary>
        protected override Driver.Api.IDistortions CreateDistortionsExternal(PrnShared.Api.Capabilities.ICapExternalDistortions distortions)
        {
            return new Common.Config.DistortionsImproved(new Common.Config.DistortionImpLoaderExternal(distortions, PrnShared.Api.Capabilities.ProofType.ContoneProof));
        }
    }
}
