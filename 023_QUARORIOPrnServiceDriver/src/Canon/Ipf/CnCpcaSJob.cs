using QUARORIO.PrnService.Driver.CanoniPF;

using QUARORIO.PrnService.DriverMixed;

using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.PrnDataModel;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnCpcaSJob : CnCpca
    {
        public CnCpcaSJob(IcpPrintJob job, IcpPage page)
            : base(job, page)
        {
        }

        /// <summary>
        /// Measurement job wrapper; the base InitWrapper is kept, so no group id is set here.
        /// </summary>
        protected override ICanonCpca DoCreateWrapper()
        {
            return new CanonCpcaMeasureJobManaged();
        }
    }
}
