/*
 * Differs from the base only in the factory hook, which supplies a measurement-job wrapper instead
 * of the base default.
 */
using QUARORIO.PrnService.Driver.CanoniPF;


using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnCpcaSJob : CnCpca
    {
        public CnCpcaSJob(IcpPrintJob job, IcpPage page)
            : base(job, page)
        {
        }

        protected override ICanonCpca DoCreateWrapper()
        {
            return new CanonCpcaMeasureJobManaged();
        }
    }
}
