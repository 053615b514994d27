/*
 * Builds a contone raster with integer-to-integer mapping, using gradations and distortions loaded
 * externally from the calibration settings as a contone proof. The constructor calls two
 * overridable factories, so subclasses can replace either source.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;


namespace QUARORIO.PrnService.Driver.Roland.VersaCamm
{
    internal class RlContoneRasterBuilder2D : ContoneRasterBuilder
    {
        public RlContoneRasterBuilder2D(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // The print mode is cast with as, so when it does not implement
            // ICapExternalDistortions the distortion factory receives null.
            CreateRaster(QUARORIO.CPInterop.RasterLib.RasterType.rtIntToInt , caliSettings, CreateGradationsExternal(caliSettings, ProofType.ContoneProof),
                CreateDistortionsExternal(caliSettings.Printmode as ICapExternalDistortions));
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
