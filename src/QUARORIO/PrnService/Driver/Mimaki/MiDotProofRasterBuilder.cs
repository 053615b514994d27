using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    /// <summary>
    /// Dot-proof raster builder: builds a halftone dot-proof raster from the calibration settings,
    /// external gradations, external distortions and the pattern's threshold steps.
    /// </summary>
    class MiDotProofRasterBuilder : DotProofMultiinkRasterBuilder
    {
        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="MiDotProofRasterBuilder" /> class.
        /// </summary>
        /// <param name="caliSettings">The cali settings.</param>
        /// <param name="pattern">The pattern.</param>
        public MiDotProofRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings, IPattern pattern)
        {
            // Gradations and distortions both load as colorimetric proofs here. The printmode is
            // passed with "as", so a printmode without external distortions arrives as null.
            CreateRaster(RasterType.halftoneDotProof, caliSettings, CreateGradationsExternal(caliSettings, ProofType.DotProof), CreateDistortionsExternal(caliSettings.Printmode as ICapExternalDistortions), CreateThresholds(pattern));
        }

        /// <summary>
        /// Creates the gradations external.
        /// </summary>
        /// <param name="caliSettings">The cali settings.</param>
        /// <param name="proofType">Type of the proof.</param>
        /// <returns></returns>
        protected virtual Api.IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            // The gradation loader reads from the calibration settings for the given proof type.
            return new Gradations(new GradationLoaderExternal(caliSettings, proofType));
        }

        /// <summary>
        /// Creates the distortions external.
        /// </summary>
        /// <param name="distortions">The distortions.</param>
        /// <returns></returns>
        protected virtual Api.IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
        {
            // The proof type is fixed to colorimetric and does not follow any caller's choice.
            return new Distortions(new DistortionLoaderExternal(distortions, ProofType.DotProof));
        }

        /// <summary>
        /// Creates the thresholds.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <returns></returns>
        protected virtual QUARORIO.PrnService.Driver.Common.IThreshold CreateThresholds(IPattern pattern)
        {
            // Thresholds come straight from the pattern's steps, so pattern must not be null.
            return pattern.Steps;
        }

        /// <summary>
        /// Initializes the dot proof factor.
        /// </summary>
        /// <returns></returns>
        protected override Api.IXml InitDotProofFactor()
        {
            // Supplies the factor XML that the base builder uses for the dot-proof raster.
            return new MiDotProofFactor();
        }

        #endregion Methods
    }
}
