using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Common.Config;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.Mimaki.UJF706
{
    /// <summary>
    /// Two-dimensional contone raster builder that uses proofing gradations and the improved
    /// distortions.
    /// </summary>
    public class MiContoneRasterBuilder2D : ContoneRasterBuilder
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MiContoneRasterBuilder2D" /> class.
        /// </summary>
        /// <param name="caliSettings">The CaliSettings.</param>
        public MiContoneRasterBuilder2D(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // Unlike the dot-proof builder, this one uses ProofType.Proofing. The printmode is
            // cast with "as", so it may be null.
            CreateRaster(RasterType.contone2D, caliSettings, CreateGradationsExternal(caliSettings, ProofType.ContoneProof), CreateDistortionsExternal(caliSettings.Printmode as ICapExternalDistortions));
        }
        #endregion Constructors

        #region Contone2DRasterBuilder member

        /// <summary>
        /// Creates the gradations external.
        /// </summary>
        /// <param name="caliSettings">The cali settings.</param>
        /// <param name="proofType">Type of the proof.</param>
        protected virtual IGradations CreateGradationsExternal(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            // Gradations2D works over the same external gradation loader.
            return new Gradations2D(new GradationLoaderExternal(caliSettings, proofType));
        }

        /// <summary>
        /// Creates the distortions external.
        /// </summary>
        /// <param name="distortions">The distortions.</param>
        protected virtual IDistortions CreateDistortionsExternal(ICapExternalDistortions distortions)
        {
            // The proof type is fixed to Proofing and does not take a caller's value.
            return new DistortionsImproved(new DistortionImpLoaderExternal(distortions, ProofType.ContoneProof));
        }
        #endregion Contone2DRasterBuilder member
    }
}
