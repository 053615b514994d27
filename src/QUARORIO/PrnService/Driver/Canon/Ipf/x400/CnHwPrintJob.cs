/*
 * Adapts the shared Canon print job to the x400. Rasters come from a 2D raster factory built from
 * the calibration settings and proof style. When the job carries a measure job, the Cpca is
 * CnCpcaPJob and the Garo is CnGaroCustomPaper. Otherwise the x400 Cpca and the base Garo are
 * used. Both factories read _job, so the base class must set it before calling them.
 */
using QUARORIO.PrnService.Driver.Canon.Config;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;

using CCnSettings = QUARORIO.PrnShared.Api.Capabilities.ICapExternalDistortions;
using ContoneRaster = QUARORIO.PrnService.Driver.Common.Config.ContoneRasterBuilder;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x400
{
  internal class CnHwPrintJob : Ipf.CnHwPrintJob
  {
    protected override CnRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, IcpPage page)
    {
      return new CnRaster2DFactory(caliSettings, page.ProofStyle);
    }

    protected override CnCpca DoCreateCpca(IcpPrintJob job, IcpPage page)
    {
      if (_job.HasMeasureJob)
        return new CnCpcaPJob(job, page);

      return new CnCpcax400(job, page);
    }

    protected override CnGaro DoCreateGaro(ICnPrintMode printMode, ICnPaper paper, IcpPage page, ICnData table)
    {
      if (_job.HasMeasureJob)
        return new CnGaroCustomPaper(printMode, paper, page, table);

      return base.DoCreateGaro(printMode, paper, page, table);
    }
  }
}
