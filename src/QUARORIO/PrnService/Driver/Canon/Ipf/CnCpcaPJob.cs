/*
 * Builds on CnCpcax400, but uses a print-chart wrapper and sets its job group id to 122 after base
 * initialization.
 */
using QUARORIO.PrnService.Driver.CanoniPF;


using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnCpcaPJob : CnCpcax400
    {
        public CnCpcaPJob(IcpPrintJob job, IcpPage page)
            : base(job, page)
        {
        }

        public override void InitWrapper(bool suppressCut)
        {
            base.InitWrapper(suppressCut);

            (_cpca as CanonCpcaManaged).JobGroupId = 122;
        }

        protected override ICanonCpca DoCreateWrapper()
        {
            return new CanonCpcaPrintChartJobManaged();
        }
    }
}
