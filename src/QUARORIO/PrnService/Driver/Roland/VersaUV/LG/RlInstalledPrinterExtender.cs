/*
 * Sets how an LG VersaUV printer is driven. The nested Extender returns a network RlHwDevice when
 * the connection type equals ConnectionFactory.TcpConnection and an RlSpoolerDevice for any other
 * type. It schedules every printer with a plain PrinterSchedulerBase.
 */
using System;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Roland;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnService.Driver.Roland.VersaUV.LG
{
    public class RlInstalledPrinterExtender : RlInstalledPrinter
    {
        protected RlInstalledPrinterExtender()
        {
        }

        /// <summary>
        /// Throws on every call, so this class cannot supply a printer model itself.
        /// </summary>
        protected override IPrinterModel CreatePrinterModel() { throw new NotImplementedException(); }

        public new class Extender : RlInstalledPrinter.Extender
        {
            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                if (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection)
                {
                    return new RlHwDevice();
                }
                else
                {
                    return new RlSpoolerDevice();
                }
            }


            public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
            {
                return new PrinterSchedulerBase(printer);
            }
        }
    }
}
