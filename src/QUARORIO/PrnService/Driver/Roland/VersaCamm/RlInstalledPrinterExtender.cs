/*
 * Connects VersaCamm printers to the shared installed-printer model. The nested Extender picks a
 * direct TCP device or a spooler device from the connection type, and gives each printer a plain
 * base scheduler.
 */
using QUARORIO.PrnService.Driver.Common;
namespace QUARORIO.PrnService.Driver.Roland.VersaCamm
{
    public abstract class RlInstalledPrinterExtender : QUARORIO.PrnShared.Roland.RlInstalledPrinter
    {
        #region Construction

        /// <summary>
        /// The constructor is private on an abstract class, so only nested types can derive from
        /// it; the type just holds Extender.
        /// </summary>
        private RlInstalledPrinterExtender()
        {
        }

        #endregion

        #region Builtin extender

        public new class Extender : QUARORIO.PrnShared.Roland.RlInstalledPrinter.Extender
        {
            #region RlInstalledPrinter.Extender Members

            public override QUARORIO.PrnShared.Api.IHwDevice CreateHwDevice(QUARORIO.PrnShared.Api.IInstalledPrinter printer)
            {
                if (printer.ConnectionSettings.ConnectionType == QUARORIO.PrnShared.Common.Capabilities.ConnectionFactory.TcpConnection)
                {
                    return new RlHwDevice();
                }

                return new RlSpoolerDevice();
            }

            public override QUARORIO.PrnShared.Api.IPrinterScheduler CreateScheduler(QUARORIO.PrnShared.Api.IInstalledPrinter printer)
            {
                return new PrinterSchedulerBase(printer);
            }

            #endregion
        }

        #endregion
    }
}
