using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.Mimaki.UJF706
{
    /// <summary>
    /// Creates raster builders and raster front-ends for the Mimaki UJF706.
    /// </summary>
    internal class MiRasterFactory : Mimaki.MiRasterFactory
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
            // The UJF706 replaces only the contone builder with the 2D variant; the dot-proof
            // builder and both front-ends come unchanged from the family factory.
            return new MiContoneRasterBuilder2D(caliSettings);
        }
        #endregion
    }
}
