/*
 * Sets up a Roland dot-proof raster of type DoubleT from external calibration data. It builds
 * two-dimensional gradations from the caliset settings, improved distortions from the print mode,
 * and uses the pattern's steps as thresholds, all passed to the base CreateRaster in one call. It
 * differs from the plain external dot-proof builder in the raster type, the gradation class and
 * the distortion loader. Both builders report the same Roland factor element.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Roland.Capabilities;
using QUARORIO.PrnShared.Roland.CpAction;

namespace QUARORIO.PrnService.Driver.Roland
{
    class RlDotProofRasterBuilderEmitterExternal : DotProofMultiinkRasterBuilder
    {
        public RlDotProofRasterBuilderEmitterExternal(IcpPrintJobPageCalisetHwSettings caliSettings, IPattern pattern)
        {
            CreateRaster(RasterType.DoubleT, caliSettings, CreateGradationsExternal(caliSettings), 
                CreateDistortionsExternal((caliSettings.Printmode as ICapExternalDistortions)), CreateThresholds(pattern));
        }

        protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            return new Gradations2D(new GradationLoaderExternal(caliSettings, ProofType.DotProof));
        }

        protected virtual IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
        {
            return new DistortionsImproved(new DistortionImpLoaderExternal(distortions, ProofType.DotProof));
        }

        protected virtual IThreshold CreateThresholds(IPattern pattern)
        {
            return pattern.Steps;
        }

        /// <summary>
        /// Gives the base builder the same Roland factor element that
        /// RlDotProofRasterBuilderExternal returns.
        /// </summary>
        protected override IXml InitDotProofFactor()
        {
            return new RlDotProofFactor();
        }
    }
}
