/*
 * LEJ print job that inherits the whole VersaUV job and swaps in only the LEJ job language. Header
 * output changes; everything else stays shared.
 */
using QUARORIO.PrnService.Driver.Roland.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Roland;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LEJ
{
    class RlHwPrintJob : QUARORIO.PrnService.Driver.Roland.VersaUV.RlHwPrintJob
    {
        protected override RlPrinterJobLanguageBase CreateJobLanguage()
        {
            return new RlPrinterJobLanguage();
        }
    }
}
