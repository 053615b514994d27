/*
 * Factory hooks for the Mimaki JV33. USB-connected printers get the direct hardware device, any
 * other connection type goes through the spooler device, and every printer gets a basic scheduler.
 */
namespace QUARORIO.PrnService.Driver.Mimaki.JV33
{
	using QUARORIO.PrnShared.Api;
	using QUARORIO.PrnShared.Common.Capabilities;
	using QUARORIO.PrnShared.Utils;
	using QUARORIO.PrnShared.Mimaki;

	using QUARORIO.PrnService.Driver.Common;

	public abstract class MiJV33InstalledPrinterExtender : MiInstalledPrinter
	{
		/// <summary>
		/// The private constructor lets only nested types derive from this abstract class.
		/// </summary>
		private MiJV33InstalledPrinterExtender()
		{
		}

		public class Extender : MiInstalledPrinter.Extender
		{
            // Method factory for hardware abstraction layer
            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                // Compared by equality with the USB connection constant; any other value selects
                // the spooler path.
                if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.UsbConnection)
                {
                    return new MiJvHwDevice();
                }
                else
                {
                    return new MiSpoolerDevice();
                }
            }

			// Method factory for local device partitioning
			public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
			{
				// Create Scheduler for Mimaki printers
				return new PrinterSchedulerBase(printer);
			}
		}
	}
}
