/*
 * Connects this printer family to the installed-printer model. A TCP connection gets EpHwDevice,
 * any other connection type gets EpSpoolerDevice, and each printer gets the base
 * PrinterSchedulerBase.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnService.Driver.Epson.SCPx500;
internal abstract class EpInstalledPrinterExtender : QUARORIO.PrnShared.Epson.EpInstalledPrinter
{
	public new class Extender : QUARORIO.PrnShared.Epson.EpInstalledPrinter.Extender
	{
		public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
		{
			if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection)
			{
				return new EpHwDevice();
			}
			return new EpSpoolerDevice();
		}

        public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
		{
			return new PrinterSchedulerBase(printer);
		}
	}

	protected EpInstalledPrinterExtender()
	{
	}
}
