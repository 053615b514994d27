/*
 * Base class for installed printers of this family. Each subclass supplies its model through
 * CreatePrinterModel, which PrinterType calls lazily and then caches. The nested Extender is
 * applied in the constructor and supplies a database-backed hardware device and no scheduler.
 */
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Roland
{
    /// <summary>
    /// Describes an installed Roland printer
    /// </summary>
    public abstract class RlInstalledPrinter : InstalledPrinterBase
    {
        private IPrinterModel _printerModel;

        protected abstract IPrinterModel CreatePrinterModel();

        public RlInstalledPrinter()
        {
            new Extender().ExtendInstance(this);
        }

        #region Properties

        public override IPrinterModel PrinterType
        {
            // The model is built on first access and kept. If CreatePrinterModel returns null,
            // nothing is cached, so the next access calls it again.
            get { return _printerModel ?? (_printerModel = CreatePrinterModel()); }
        }
        #endregion
        
        public override IcpPrintJob CreatePrintJob()
        {
            var printJob = new PrinterRequestPrintJob { Printer = this };
            // The job is attached to the shared action pool before the caller receives it.
            CpActionPoolSingleton.Pool.Attach(printJob);
            return printJob;
        }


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
    }
}
