/*
 * Supplies the x300s contone raster container through a single override; the constructor only
 * passes the calibration settings and proof type on to the base factory.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Canon.Config;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x300s
{
    /// <inheritdoc />
    class CnRaster2DFactory : CnRasterFactory
    {
        public CnRaster2DFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
            : base(caliSettings, proofType)
        {
        }

        public override Container4IRaster CreateContoneRasterContainer(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            var rasterBuilder = new CnContoneRasterBuilder2D();
            // CreateRaster must run with these settings before Rasterizer is read, because that
            // property is what the method returns.
            rasterBuilder.CreateRaster(caliSettings);
            return rasterBuilder.Rasterizer;
        }
    }
}
