/*
 * Print job that supplies RlPrinterJobLanguage as its job language. Its raster factory is a Roland
 * one built from the page's calibration settings and proof type.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.VG3
{
  class RlHwPrintJob : RlHwPrintJobBase
  {
    protected override RlPrinterJobLanguageBase CreateJobLanguage()
    {
      return new RlPrinterJobLanguage();
    }

    protected override IRasterFactory CreateRasterFactory(QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
    {
      return new RlRasterFactory(caliSettings, proofType);
    }
  }
}
