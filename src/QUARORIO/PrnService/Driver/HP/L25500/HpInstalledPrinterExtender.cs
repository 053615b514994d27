/*
 * Sets the HP device and scheduler for the installed-printer extension point. TCP connections get
 * a network hardware device, any other connection type gets a spooler device, and every printer
 * gets the base scheduler. The outer class has only a private constructor, so it serves only to
 * hold Extender.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.HP;
using QUARORIO.PrnShared.HP.L25500.Capabilities;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnService.Driver.HP.L25500
{
    public abstract class HpInstalledPrinterExtender : HpInstalledPrinter
    {
        private HpInstalledPrinterExtender()
        {
        }

        public new class Extender : HpInstalledPrinter.Extender
        {
            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection)
                {
                    return new HpHwDevice();
                }
                return new HpSpoolerDevice();
            }

            public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
            {
                return new PrinterSchedulerBase(printer);
            }
        }
    }

}
