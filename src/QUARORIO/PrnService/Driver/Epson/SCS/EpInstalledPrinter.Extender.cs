/*
 * Supplies this printer family's installed printer with its device and scheduler. A TCP connection
 * gets EpHwDevice, any other connection type gets EpSpoolerDevice, and every printer gets a
 * PrinterSchedulerBase.
 */
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.SCS;

namespace QUARORIO.PrnService.Driver.Epson.SCS
{
	internal abstract class EpInstalledPrinterExtender : EpInstalledPrinter
	{
		protected EpInstalledPrinterExtender() { }

		public class Extender : EpInstalledPrinter.Extender
		{
			public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
			{
				// Network Spooler
				if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection)
				{
					return new EpHwDevice();
				}

				// Local Spooler
				else
				{
					return new EpSpoolerDevice();
				}
			}

			public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
			{
				return new PrinterSchedulerBase(printer);
			}
		}
	}
}
