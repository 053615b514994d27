/*
 * Supplies the factories that pair an installed Epson printer with its hardware device and
 * scheduler, returning new objects on each call rather than caching them.
 */
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Epson;

using QUARORIO.PrnShared.Epson.SCPx300.Capabilities;
using QUARORIO.PrnService.Driver.Spooler;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Epson.SCPx300
{
    /// <summary>
    /// Chooses the hardware device by connection type: TCP connections get the network device and
    /// every other connection goes through the spooler.
    /// </summary>
    internal abstract class EpInstalledPrinterExtender : EpInstalledPrinter
    {
        protected EpInstalledPrinterExtender()
        {
        }

        /// <summary>
        /// Declared with new so that references through EpInstalledPrinterExtender.Extender resolve
        /// to this nested class, while it still overrides the factory methods of the base Extender.
        /// </summary>
        public new class Extender : EpInstalledPrinter.Extender
        {
            public Extender()
            {
            }

            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection)
                {
                    return new EpHwDevice();
                }
                else
                {
                    return new EpSpoolerDevice();
                }
            }
            public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
            {
                // The printer is passed to the generic base scheduler unchanged, with no
                // Epson-specific scheduling added.
                return new PrinterSchedulerBase(printer);
            }
        }

    }
}
