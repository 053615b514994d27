/*
 * Keeps the base wrapper choice and, after base initialization, sets its job group id to 144, the
 * same value CnCpcax4x0sPJob uses.
 */
using QUARORIO.PrnShared.Api.CpAction;


using QUARORIO.PrnService.Driver.CanoniPF;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnCpcax300S : CnCpca
    {
        public CnCpcax300S(IcpPrintJob job, IcpPage page)
            : base(job, page)
        {
        }

        public override void InitWrapper(bool suppressCut)
        {
            base.InitWrapper(suppressCut);

            (_cpca as CanonCpcaManaged).JobGroupId = 144;
        }
    }
}
