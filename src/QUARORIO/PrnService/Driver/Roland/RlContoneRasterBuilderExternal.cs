/*
 * Builds the contone raster setup for Roland jobs from external calibration data. The constructor
 * loads gradations from the caliset settings and distortions from the print mode, then passes both
 * with the settings to the base CreateRaster. Both factory methods are virtual and are called from
 * the constructor, so an override runs before any subclass constructor body.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;


namespace QUARORIO.PrnService.Driver.Roland
{
    public class RlContoneRasterBuilderExternal : ContoneRasterBuilder
    {
        public RlContoneRasterBuilderExternal(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // Printmode goes through an as-cast, so a print mode without ICapExternalDistortions
            // reaches the distortion loader as null.
            CreateRaster(caliSettings, CreateGradationsExternal(caliSettings, ProofType.ContoneProof), CreateDistortionsExternal((caliSettings.Printmode as ICapExternalDistortions)));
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
