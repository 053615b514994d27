/*
 * Adapts the shared Canon print job to the x300s by overriding its two factory hooks. Rasters come
 * from a 2D raster factory built from the page's calibration settings and proof style. The command
 * stream is produced by the x300s-specific Cpca, built from the job and page.
 */
using QUARORIO.PrnService.Driver.Canon.Config;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;

using CCnSettings = QUARORIO.PrnShared.Api.Capabilities.ICapExternalDistortions;
using ContoneRaster = QUARORIO.PrnService.Driver.Common.Config.ContoneRasterBuilder;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x300s
{
  internal class CnHwPrintJob : Ipf.CnHwPrintJob
  {
    protected override CnRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, IcpPage page)
    {
      return new CnRaster2DFactory(caliSettings, page.ProofStyle);
    }

    protected override CnCpca DoCreateCpca(IcpPrintJob job, IcpPage page)
    {
      return new CnCpcax300S(job, page);
    }
  }
}
