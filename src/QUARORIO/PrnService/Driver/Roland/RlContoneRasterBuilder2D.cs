/*
 * Builds a contone raster in its constructor: two overridable factories turn the calibration
 * settings into gradations and distortions, both loaded with the contone proof type, and
 * CreateRaster receives their results.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland
{
    /// <summary>
    /// Contone raster using the DoubleB raster type with 2D gradations and improved distortions, in
    /// place of the plain ones in RlContoneRasterBuilderExternal.
    /// </summary>
    class RlContoneRasterBuilder2D : ContoneRasterBuilder
    {
        public RlContoneRasterBuilder2D(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // The print mode is cast with "as", so a mode without external distortions passes null
            // to the distortion loader; overrides of both factories run before any subclass
            // constructor body.
            CreateRaster(RasterType.DoubleB, caliSettings, CreateGradationsExternal(caliSettings, ProofType.ContoneProof), CreateDistortionsExternal((caliSettings.Printmode as ICapExternalDistortions)));
        }

        protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new Gradations2D(new GradationLoaderExternal(caliSettings, proofType));
        }

        protected virtual IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
        {
            return new DistortionsImproved(new DistortionImpLoaderExternal(distortions, ProofType.ContoneProof));
        }
    }
}
