
/*
 * Uses the same print-chart wrapper as CnCpcaPJob, but sets job group id 144 where CnCpcaPJob sets
 * 122.
 */
using QUARORIO.PrnService.Driver.CanoniPF;

using QUARORIO.PrnShared.Api.CpAction;

using QUARORIO.Shared;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnCpcax4x0sPJob : CnCpcax4x0s
    {
        public CnCpcax4x0sPJob(IcpPrintJob job, IcpPage page)
            : base(job, page)
        {
        }

        public override void InitWrapper(bool suppressCut)
        {
            // Base setup runs first; the cast then requires a CanonCpcaManaged wrapper.
            base.InitWrapper(suppressCut);

            (_cpca as CanonCpcaManaged).JobGroupId = 144;
        }

        protected override ICanonCpca DoCreateWrapper()
        {
            return new CanonCpcaPrintChartJobManaged();
        }
    }
}
