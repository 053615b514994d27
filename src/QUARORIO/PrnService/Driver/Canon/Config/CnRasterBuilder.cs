/*
 * Two Canon raster builders based on external calibration. The contone builder creates its raster
 * directly in its constructor, from gradations and distortions loaded as contone proof. The dot
 * proof builder only runs the base constructor.
 */
namespace QUARORIO.PrnService.Driver.Canon.Config
{
    public class CnContoneRasterBuilderExternal : Common.Config.ContoneRasterBuilder
    {
        /// <summary>
        /// The constructor calls the virtual factory methods, so any subclass override of them runs
        /// before the subclass constructor body. A print mode without ICapExternalDistortions gives
        /// null distortions here.
        /// </summary>
        public CnContoneRasterBuilderExternal(PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            CreateRaster(caliSettings, CreateGradationsExternal(caliSettings, PrnShared.Api.Capabilities.ProofType.ContoneProof), CreateDistortionsExternal(caliSettings.Printmode as PrnShared.Api.Capabilities.ICapExternalDistortions));
        }
        protected virtual Driver.Api.IGradations CreateGradationsExternal(PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings, PrnShared.Api.Capabilities.ProofType proofType)
        {
            return new Driver.Common.Config.Gradations(new Common.Config.GradationLoaderExternal(caliSettings, proofType));
        }
        protected virtual Driver.Api.IDistortions CreateDistortionsExternal(PrnShared.Api.Capabilities.ICapExternalDistortions distortions)
        {
            return new Driver.Common.Config.Distortions(new Common.Config.DistortionLoaderExternal(distortions, PrnShared.Api.Capabilities.ProofType.ContoneProof));
        }
    }

    public class CnDotProofRasterBuilderExternal : Common.Config.DotProofMultiinkRasterBuilder
    {
        public CnDotProofRasterBuilderExternal()
            : base()
        {
        }
    }
}
