using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.HP;
using IInstalledPrinter = QUARORIO.PrnShared.Api.IInstalledPrinter;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    /// <summary>
    /// Only the nested Extender is used; the model members throw.
    /// </summary>
    internal class HpInstalledPrinterExtender : HpInstalledPrinter
    {
        protected HpInstalledPrinterExtender()
        {
        }

        protected override IPrinterModel CreatePrinterModel()
        {
            throw new NotImplementedException();
        }

        public override string Model()
        {
            throw new NotImplementedException();
        }

        public new class Extender : HpInstalledPrinter.Extender
        {
            public override IHwDevice CreateHwDevice(
                IInstalledPrinter printer)
            {
                // In the installation process, we know based on the wizard if this is a Spooler or TCP printer
                // -> We can do the correct job here wether or not the printer is really available.
                if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection)
                {
                    return new HpHwDevice();
                }
                else
                {
                    return new HpSpoolerDevice();
                }
            }

            public override IPrinterScheduler CreateScheduler(
                IInstalledPrinter printer)
            {
                return new PrinterSchedulerBase(printer);
            }
        }
    }
}
