/*
 * Gives Epson printers their shared installed-printer setup: an Extender supplies a
 * database-backed hardware device and no scheduler. The printer model comes from subclasses, is
 * built on first use and then cached, and new print jobs are bound to this printer.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Epson
{
    /// <summary>
    /// A class that implements IInstalledPrinter
    /// </summary>
    public abstract class EpInstalledPrinter : InstalledPrinterBase
    {
        /// <summary>
        /// Cached model; stays null until PrinterType is first read.
        /// </summary>
        private IPrinterModel _printerModel = null;
        protected abstract IPrinterModel CreatePrinterModel();


        public class Extender : InstalledPrinterBase.Extender
        {
            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                return new HwDeviceDatabase();
            }
            public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
            {
                return null;
            }
        }

        public EpInstalledPrinter()
        {
            // Applies the extender during construction, before any subclass constructor body runs.
            new Extender().ExtendInstance(this);
        }

        public override IPrinterModel PrinterType
        {
            get
            {
                // If CreatePrinterModel returns null, it is called again on the next read.
                if (_printerModel == null)
                {
                    _printerModel = CreatePrinterModel();
                }
                return _printerModel;
            }
        }

        public override IcpPrintJob CreatePrintJob()
        {
            IcpPrintJob pj = new PrinterRequestPrintJob();
            pj.Printer = this;
            // The job joins the shared action pool before the caller gets it.
            CpActionPoolSingleton.Pool.Attach(pj);
            return pj;
        }


    }
}
