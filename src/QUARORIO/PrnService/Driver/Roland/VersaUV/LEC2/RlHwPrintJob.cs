/*
 * Two overrides give RlHwPrintJobBase a new job language and a new raster factory on each call,
 * and the factory gets the calibration settings and proof type unchanged.
 */
using QUARORIO.PrnService.Driver.Roland.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LEC2
{
    /// <summary>
    /// LEC2 print job with its own job language and raster factory.
    /// </summary>
    class RlHwPrintJob : RlHwPrintJobBase
    {
        protected override RlPrinterJobLanguageBase CreateJobLanguage()
        {
            return new RlPrinterJobLanguage();
        }

        protected override IRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
        {
            // The LEC2 qualifier picks the factory that builds contone pages with the 2D builder.
            return new LEC2.RlRasterFactory(caliSettings, proofType);
        }
    }
}
