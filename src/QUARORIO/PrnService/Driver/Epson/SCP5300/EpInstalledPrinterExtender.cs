/*
 * Serves as the base for installed SCP5300 printers. Its nested Extender creates a TCP device for
 * TCP connections and a spooler device for any other connection. Every printer is given the common
 * PrinterSchedulerBase.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.SCP20500;

namespace QUARORIO.PrnService.Driver.Epson.SCP5300
{
	#region InstalledPrinterExtender
	/// <summary>
	/// Prn_Service OOP connection code.
	/// </summary>
	internal abstract class EpInstalledPrinterExtender : EpInstalledPrinter
	{
		protected EpInstalledPrinterExtender () : base()
		{
		}

		public new class Extender : EpInstalledPrinter.Extender
		{
			#region Implementation of IInstalledPrinterExtender

			public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
			{
				// Only TcpConnection selects the TCP device; every other type falls back to the
				// spooler.
				bool isTcp = (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection);

				if (isTcp) {
					return new EpHwDevice ();
				} else {
					return new EpSpoolerDevice ();
				}
			}

			public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
			{
				return new QUARORIO.PrnService.Driver.Common.PrinterSchedulerBase (printer);
			}

			#endregion
		}
	}
	#endregion
}
