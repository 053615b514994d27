/*
 * Plugs imposition output into the installed-printer framework. Its Extender gives a printer a
 * basic scheduler and an ImpositionSpoolerDevice.
 */
namespace QUARORIO.PrnService.Driver.Imposition
{
    using QUARORIO.PrnShared.Imposition;
    using QUARORIO.PrnService.Driver.Common;
    using QUARORIO.PrnShared.Api;

    public abstract class ImpositionInstalledPrinterExtender : ImpositionInstalledPrinter
    {
        protected ImpositionInstalledPrinterExtender()
        {
        }

        public class Extender : ImpositionInstalledPrinter.Extender
        {
            public Extender()
            {
            }

            // Method factory for local device partitioning
            public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
            {
                // Builds a new scheduler for the given printer on each call.
                return new PrinterSchedulerBase(printer);
            }

            // Method factory for hardware abstraction layer
            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                // The printer argument is not consulted, so every printer gets a new spooler
                // device of the same kind.
                return new ImpositionSpoolerDevice();
            }
        }
    }
}
