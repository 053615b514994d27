/*
 * Gives the LG print job its own parts: the job language from RlPrinterJobLanguage and a raster
 * factory built from the page's calibration-set settings and proof type.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Roland;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LG
{
    internal class RlHwPrintJob : RlHwPrintJobBase
    {
		protected override RlPrinterJobLanguageBase CreateJobLanguage()
		{
			return new RlPrinterJobLanguage();
		}

		protected override IRasterFactory CreateRasterFactory(IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
		{
			return new RlRasterFactory(caliSettings, proofType);
		}
	}
}
