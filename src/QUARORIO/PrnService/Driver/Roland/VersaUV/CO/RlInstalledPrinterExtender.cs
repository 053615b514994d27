/*
 * Registers CO printers. The nested Extender hides the base Extender, builds a CO RlHwDevice for
 * TCP connections or a CO RlSpoolerDevice otherwise, and gives each printer a base scheduler.
 */
using QUARORIO.PrnService.Driver.Common;
namespace QUARORIO.PrnService.Driver.Roland.VersaUV.CO
{
	public abstract class RlInstalledPrinterExtender : QUARORIO.PrnShared.Roland.RlInstalledPrinter
	{
		protected RlInstalledPrinterExtender()
		{
		}

        public new class Extender : QUARORIO.PrnShared.Roland.RlInstalledPrinter.Extender
        {
            #region RlInstalledPrinter.Extender Members

            public override QUARORIO.PrnShared.Api.IHwDevice CreateHwDevice(QUARORIO.PrnShared.Api.IInstalledPrinter printer)
            {
                // Any connection type other than TcpConnection falls through to the spooler
                // device.
                if (printer.ConnectionSettings.ConnectionType == QUARORIO.PrnShared.Common.Capabilities.ConnectionFactory.TcpConnection)
                {
                    return new RlHwDevice();
                }

                return new RlSpoolerDevice();
            }

            public override QUARORIO.PrnShared.Api.IPrinterScheduler CreateScheduler(QUARORIO.PrnShared.Api.IInstalledPrinter printer)
            {
                return new PrinterSchedulerBase(printer);
            }

            #endregion
        }
    }
}
