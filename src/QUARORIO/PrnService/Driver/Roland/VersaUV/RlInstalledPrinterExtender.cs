/*
 * Base for installed VersaUV printers. Its nested Extender decides which device object drives a
 * printer and supplies a base scheduler for it.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Roland;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV
{
  public abstract class RlInstalledPrinterExtender : QUARORIO.PrnShared.Roland.RlInstalledPrinter
  {
    protected RlInstalledPrinterExtender()
      : base()
    {
    }

    #region Nested type: Extender
    public class Extender : QUARORIO.PrnShared.Roland.RlInstalledPrinter.Extender
    {
      public Extender()
      { }

      #region IInstalledPrinterExtender
      public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
      {
        // A TCP connection gets the network device, which polls status through the status server.
        // Any other connection type goes through the spooler device. A new device is created on
        // each call.
        if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection)
        {
          return new RlHwDevice();
        }

        return new RlSpoolerDevice();
      }

      public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
      {
        return new PrinterSchedulerBase(printer);
      }
      #endregion 
    } 
    #endregion
  }
}
