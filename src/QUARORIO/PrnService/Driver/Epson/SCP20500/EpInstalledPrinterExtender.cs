/*
 * Serves as the base for installed SCP20500 printers. Its nested Extender picks the hardware
 * device by connection type: a TCP connection gets an EpHwDevice, which talks to the printer and
 * its dashboard, and any other connection gets an EpSpoolerDevice. Every printer is given the
 * common PrinterSchedulerBase.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Epson;
using QUARORIO.PrnShared.Epson.EMX;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Epson.SCP20500
{
    internal abstract class EpInstalledPrinterExtender : EpInstalledPrinter
    {
        #region Overrides of QUARORIO.PrnShared.Api.CpAction.CpInstalledPrinter

        protected EpInstalledPrinterExtender()
            : base()
        {
        }

        #endregion

        /// <summary>
        /// The new keyword hides the base Extender, so code that names this class's Extender gets
        /// these overrides.
        /// </summary>
        public new class Extender : EpInstalledPrinter.Extender
        {

            #region Implementation of QUARORIO.PrnShared.Api.CpAction.CpInstalledPrinter+Extender

            public Extender()
            {
            }

            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                // Only TcpConnection counts as TCP; every other connection type goes to the
                // spooler.
                bool isTcp = (printer.ConnectionSettings.ConnectionType == ConnectionFactory.TcpConnection);

                if (isTcp)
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
                return new QUARORIO.PrnService.Driver.Common.PrinterSchedulerBase(printer);
            }

            #endregion
        }

    }
}
