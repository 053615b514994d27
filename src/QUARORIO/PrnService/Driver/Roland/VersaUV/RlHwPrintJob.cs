/*
 * Supplies the two model-specific parts the base print job asks for: a job language that adds the
 * UV lamp settings to the job header, and a raster factory.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV
{
  /// <summary>
  /// Pairs this model's job language with the shared raster factory.
  /// </summary>
  class RlHwPrintJob : RlHwPrintJobBase
  {
    protected override RlPrinterJobLanguageBase CreateJobLanguage()
    {
      return new RlPrinterJobLanguage();
    }

    protected override IRasterFactory CreateRasterFactory(QUARORIO.PrnShared.Api.CpAction.IcpPrintJobPageCalisetHwSettings caliSettings, ProofType proofType)
    {
      // Each call makes a new factory and passes the calibration settings and proof type to it
      // unchanged.
      return new RlRasterFactory(caliSettings, proofType);
    }
  }
}
