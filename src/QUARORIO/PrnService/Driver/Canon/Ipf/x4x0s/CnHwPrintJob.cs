using QUARORIO.PrnService.Driver.Canon.Config;
using QUARORIO.PrnService.Driver.Canon.Ipf.x300s;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x4x0s
{
    /// <summary>
    /// An x4x0s print job that rasterizes with the x300s 2D factory. When the job carries a
    /// measurement job, it switches to the measurement variants of Cpca and Garo.
    /// </summary>
    class CnHwPrintJob : Ipf.CnHwPrintJob
    {
        protected override CnRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, IcpPage page)
        {
            return new CnRaster2DFactory(caliSettings, page.ProofStyle);
        }

        protected override CnCpca DoCreateCpca(IcpPrintJob job, IcpPage page)
        {
            // The choice reads the stored _job, not the job argument, so _job must already be set.
            if (_job.HasMeasureJob)
                return new CnCpcax4x0sPJob(job, page);
            return new CnCpcax4x0s(job, page);
        }
		protected override CnGaro DoCreateGaro(ICnPrintMode printMode, ICnPaper paper, IcpPage page, ICnData table)
        {
            if (_job.HasMeasureJob)
                return new CnGaroCustomPaper(printMode, paper, page, table);
            // Jobs without a measurement job keep the base Garo.
            return base.DoCreateGaro(printMode, paper, page, table);
        }
    }
}
