/*
 * Builds a contone rasterizer for imposition output from calibration settings. It loads gradations
 * for the contone proof type, and distortions from the print mode when the print mode supplies
 * external distortion data. The constructor calls the virtual loader methods, so a derived
 * override runs before the derived constructor's own body.
 */
namespace QUARORIO.PrnService.Driver.Imposition
{
    using QUARORIO.PrnService.Driver.Api;
    using QUARORIO.PrnService.Driver.Common.Config;
    using QUARORIO.PrnShared.Api;
    using QUARORIO.PrnShared.Api.Capabilities;
    using QUARORIO.PrnShared.Api.CpAction;

    public class ImpositionContoneRasterBuilder : ContoneRasterBuilder
    {
        public ImpositionContoneRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            this.CreateRaster(caliSettings, this.CreateGradationsExternal(caliSettings, ProofType.ContoneProof), this.CreateDistortionsExternal(caliSettings.Printmode as ICapExternalDistortions));
        }

        protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new Gradations(new GradationLoaderExternal(caliSettings, proofType));
        }

        protected virtual IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
        {
            return new Distortions(new DistortionLoaderExternal(distortions, ProofType.ContoneProof));
        }
    }
}
