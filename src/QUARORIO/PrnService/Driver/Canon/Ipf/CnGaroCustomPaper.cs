/*
 * Page writer variant that always treats the paper as user defined, so the header sends
 * SAVE_PAPER=OFF whatever the page settings say.
 */
using QUARORIO.PrnShared.Canon.Api;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnGaroCustomPaper : CnGaro
    {
        
        public CnGaroCustomPaper(ICnPrintMode printMode, ICnPaper paper, QUARORIO.PrnShared.Api.CpAction.IcpPage page, ICnData table)
            : base(printMode, paper, page, table)
        {
            _userDefined = true;
        }
    }
}
