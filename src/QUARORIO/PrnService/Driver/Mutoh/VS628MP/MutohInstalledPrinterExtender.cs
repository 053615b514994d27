/*
 * Abstract Mutoh installed printer whose nested Extender decides, per printer, which hardware
 * device and which scheduler to create.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Mutoh;

namespace QUARORIO.PrnService.Driver.Mutoh.VS628MP
{
	public abstract class MutohInstalledPrinterExtender : MutohInstalledPrinter
	{
		protected MutohInstalledPrinterExtender()
		{
		}

        public class Extender : MutohInstalledPrinter.Extender
        {
            public Extender()
            {
            }

            /// <summary>
            /// Only TCP connections get the network device with status polling. Every other
            /// connection type goes through the spooler device.
            /// </summary>
            public override PrnShared.Api.IHwDevice CreateHwDevice(PrnShared.Api.IInstalledPrinter printer)
            {
                // Any connection type value other than ConnectionFactory.TcpConnection falls
                // through to the spooler device. The printer and its ConnectionSettings must not
                // be null.
                if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection)
                {
                    return new MutohHwDevice();
                }

                return new MutohSpoolerDevice();
            }

            public override PrnShared.Api.IPrinterScheduler CreateScheduler(PrnShared.Api.IInstalledPrinter printer)
            {
                // Each call builds a new generic PrinterSchedulerBase for the given printer;
                // nothing Mutoh-specific is added.
                return new PrinterSchedulerBase(printer);
            }
        }
    }
}
