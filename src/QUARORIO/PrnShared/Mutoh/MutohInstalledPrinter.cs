/*
 * Base class for installed Mutoh-family printers. The constructor passes the new instance to the
 * nested Extender, which supplies a database-backed hardware device and no scheduler. The printer
 * model is built by the subclass the first time PrinterType is read, then cached. Each print job
 * is created bound to this printer and attached to the shared action pool before it is returned.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mutoh
{
    public abstract class MutohInstalledPrinter : InstalledPrinterBase
    {
        #region Fields

        /// <summary>
        /// Cached result of CreatePrinterModel; it stays null until PrinterType is first read.
        /// </summary>
        private IPrinterModel _printerModel;

        #endregion

        #region Constructors

        public MutohInstalledPrinter()
        {
            // Passes this instance to the Extender defined below, whose overrides supply the
            // hardware device and the scheduler.
            new Extender().ExtendInstance(this);
        }

        #endregion

        #region Methods

        protected abstract IPrinterModel CreatePrinterModel();

        #endregion

        #region Properties

        public override IPrinterModel PrinterType
        {
            get
            {
                if (_printerModel == null)
                {
                    _printerModel = CreatePrinterModel();
                }

                return _printerModel;
            }
        }

        #endregion

        #region Methods

        public override IcpPrintJob CreatePrintJob()
        {
            IcpPrintJob printJob = new PrinterRequestPrintJob();
            printJob.Printer = this;
            // Registers the job in the shared pool before the caller receives it, so it is already
            // tracked when the caller first touches it.
            CpActionPoolSingleton.Pool.Attach(printJob);

            return printJob;
        }

        #endregion

        #region Nested Types

        public class Extender : InstalledPrinterBase.Extender
        {
            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                return new HwDeviceDatabase();
            }

            public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
            {
                // These printers get no scheduler, so callers receive null here.
                return null;
            }
        }

        #endregion
    }
}
