/*
 * Adds nothing to the base and serves as the parent of CnCpcaPJob, which customizes it.
 */
using QUARORIO.PrnService.Driver.CanoniPF;


using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnCpcax400 : CnCpca
    {
        public CnCpcax400(IcpPrintJob job, IcpPage page)
            : base(job, page)
        {
        }
    }
}
