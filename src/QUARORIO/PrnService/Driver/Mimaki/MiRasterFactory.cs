using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.Api;

namespace QUARORIO.PrnService.Driver.Mimaki
{
    /// <summary>
    /// Creates raster builders and raster front-ends for Mimaki printers.
    /// </summary>
    internal class MiRasterFactory : RasterFactoryBase
    {
        #region Constructor
        public MiRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType) : base(caliSettings, proofType) { }
        #endregion

        #region Overwritten Methods
        /// <summary>
        /// Create instance of contone rasterbuilder
        /// </summary>
        protected override IRasterObjContainer CreateContoneRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            return new MiContoneRasterBuilder(caliSettings);
        }

        /// <summary>
        /// Create instance of dotproof rasterbuilder
        /// </summary>
        protected override IRasterObjContainer CreateDotProofRasterBuilder(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // Only the dot-proof builder receives Pattern; the contone builder works from the
            // settings alone.
            return new MiDotProofRasterBuilder(caliSettings, Pattern);
        }

        /// <summary>
        /// Create instance of contone rasterfrontend
        /// </summary>
        protected override IRasterFrontEnd CreateContoneRasterFrontEnd()
        {
            // The contone front-end is given only Raster, with no pattern.
            return new MiContoneRasterFrontEnd(Raster);
        }

        /// <summary>
        /// Create instance of dotproof rasterfrontend
        /// </summary>
        protected override IRasterFrontEnd CreateDotProofRasterFrontEnd()
        {
            // Pattern is required here because CreateRasterManaged compares its output colour
            // count with the page's output channels and throws on mismatch.
            return new MiDotProofRasterFrontEnd(Raster, Pattern);
        }
        #endregion
    }
}
