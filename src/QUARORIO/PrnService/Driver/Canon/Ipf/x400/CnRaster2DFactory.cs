/*
 * Chooses the builder that produces each raster container for x400 jobs. Contone always uses the
 * 2D contone builder. Dot proof picks between two builders, based on a global assembly setting and
 * the job's print mode. Every path builds with the given calibration settings and returns that
 * builder's rasterizer.
 */
using QUARORIO.CPInterop.RasterLib;
using QUARORIO.PrnService.Driver.Canon.Config;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x400
{
    /// <inheritdoc />
    class CnRaster2DFactory : CnRasterFactory
    {
        public CnRaster2DFactory(IcpPrintJobPageCalisetHwSettings caliSettings,
            ProofType proofType) : base(caliSettings, proofType)
        {
        }

        public override Container4IRaster CreateContoneRasterContainer(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            var rasterBuilder = new CnContoneRasterBuilder2D();
            rasterBuilder.CreateRaster(caliSettings);
            return rasterBuilder.Rasterizer;
        }

        public override Container4IRaster CreateDotProofRasterContainer(IcpPrintJobPageCalisetHwSettings caliSettings)
        {
            // The assembly-wide flag takes precedence: when it is set, the plain dot-proof builder
            // is used and UseSharperDots is never consulted.
            if (AssemblyConfig.Instance.OldCanonDotProofx400)
            {
                var rasterBuilder = new CnDotProofRasterBuilder();
                rasterBuilder.CreateRaster(caliSettings);
                return rasterBuilder.Rasterizer;
            }
            // This is reached only with the flag off. Sharper dots select the 2D emitter builder;
            // otherwise the plain builder from the flag path is used.
            if (caliSettings.Printmode.UseSharperDots)
            {
                var rasterBuilder = new CnDotProofRasterBuilder2DEmitter();
                rasterBuilder.CreateRaster(caliSettings);
                return rasterBuilder.Rasterizer;
            }
            else
            {
                var rasterBuilder = new CnDotProofRasterBuilder();
                rasterBuilder.CreateRaster(caliSettings);
                return rasterBuilder.Rasterizer;
            }
        }
    }
}
