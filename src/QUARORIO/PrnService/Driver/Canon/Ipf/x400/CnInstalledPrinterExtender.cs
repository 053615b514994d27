/*
 * The private constructor keeps the abstract outer class from being instantiated. The nested
 * Extender gives the shared installed-printer extender the x400 hardware device and the x400
 * spooler device.
 */
using QUARORIO.PrnService.Driver.Canon.Ipf.x400;
namespace QUARORIO.PrnService.Driver.Canon.Ipf.x400
{
  public abstract class CnInstalledPrinterExtender : QUARORIO.PrnShared.Canon.Ipf.CnInstalledPrinter
  {
    private CnInstalledPrinterExtender()
    {
    }

    public class Extender : QUARORIO.PrnService.Driver.Canon.Ipf.CnInstalledPrinterExtender.Extender
    {
      override public PrnShared.Api.IHwDevice DoCreateHwDevice()
      {
        return new CnHwDevice();
      }

      override public PrnShared.Api.IHwDevice DoCreateSpoolerDevice()
      {
        return new CnSpoolerDevice();
      }
    }
  }
}
