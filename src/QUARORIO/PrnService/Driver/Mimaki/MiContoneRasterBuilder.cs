/*
 * Builds a device contone raster from the page's calibration settings, with gradations and
 * distortions loaded through external loaders. The constructor calls the two overridable factory
 * methods while building the arguments to CreateRaster. A subclass override therefore runs before
 * that subclass's constructor body, so overrides must not rely on state set there.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common.Config;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    public class MiContoneRasterBuilder : ContoneRasterBuilder
    {
        public MiContoneRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            CreateRaster(RasterType.Device, caliSettings,
                         CreateGradationsExternal(caliSettings, ProofType.ContoneProof),
                         CreateDistortionsExternal(caliSettings.Printmode as ICapExternalDistortions));
        }

        protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new Gradations(new GradationLoaderExternal(caliSettings, proofType));
        }

        protected virtual IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
        {
            // Distortions always load as a contone proof, while gradations take the proof type
            // passed in.
            return new Distortions(new DistortionLoaderExternal(distortions, ProofType.ContoneProof));
        }
    }
}
