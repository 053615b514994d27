/*
 * Sets up a Roland dot-proof raster from external calibration data, using the CreateRaster
 * overload without a raster type. It loads one-dimensional gradations and standard distortions,
 * both for ProofType.DotProof, and uses the pattern's steps as thresholds. The factory methods are
 * virtual and are called from the constructor, so overrides run before a subclass constructor
 * body.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland
{
    class RlDotProofRasterBuilderExternal : DotProofMultiinkRasterBuilder
    {
        public RlDotProofRasterBuilderExternal(IcpPrintJobPageCalisetHwSettings caliSettings, IPattern pattern)
        {
            CreateRaster(caliSettings, CreateGradationsExternal(caliSettings, ProofType.DotProof), 
                CreateDistortionsExternal((caliSettings.Printmode as ICapExternalDistortions)), CreateThresholds(pattern));
        }

        protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            return new Gradations(new GradationLoaderExternal(caliSettings, proofType));
        }

        protected virtual IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
        {
            return new Distortions(new DistortionLoaderExternal(distortions, ProofType.DotProof));
        }

        protected virtual IThreshold CreateThresholds(IPattern pattern)
        {
            // The pattern's steps object serves directly as the threshold set, with no conversion.
            return pattern.Steps;
        }

        protected override IXml InitDotProofFactor()
        {
            return new RlDotProofFactor();
        }
    }
}
