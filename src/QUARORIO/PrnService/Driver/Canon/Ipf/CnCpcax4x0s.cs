/*
 * Adds nothing to the base and serves as the parent of CnCpcax4x0sPJob.
 */
using QUARORIO.PrnService.Driver.CanoniPF;


using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnCpcax4x0s : CnCpca
    {
        public CnCpcax4x0s(IcpPrintJob job, IcpPage page)
            : base(job, page)
        {
        }
    }
}
