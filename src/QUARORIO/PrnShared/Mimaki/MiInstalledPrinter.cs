/*
 * Serves as the base for installed Mimaki printers. The constructor runs a nested Extender over
 * the instance, so the base class's factory hooks give a HwDeviceDatabase as the hardware device
 * and no scheduler. The printer model comes from the subclass's CreatePrinterModel. It is built
 * lazily on the first PrinterType read and then cached. CreatePrintJob builds a request print job
 * bound to this printer and attaches it to the shared action pool.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki
{
    public abstract class MiInstalledPrinter : InstalledPrinterBase
    {
        #region Method for creating printer objects
        /// <summary>
        /// Returns new printer mode instance. 
        /// </summary>
        /// <returns></returns>
        protected abstract IPrinterModel CreatePrinterModel();


        #endregion Method for creating printer objects

        #region Members

        /// <summary>
        /// Cache for PrinterType. It stays null until the first read.
        /// </summary>
        private IPrinterModel _printerModel;

        #endregion

        #region Constructor
        public MiInstalledPrinter()
        {
            // Registers the Extender's factory overrides on this instance before it is used.
            Extender e = new Extender();
            e.ExtendInstance(this);
        }
        #endregion Constructor

        #region Extender

        public class Extender : InstalledPrinterBase.Extender
        {
            #region Methods
            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                return new global::QUARORIO.PrnShared.Printer.HwDeviceDatabase();
            }

            public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
            {
                // No scheduler is created for these printers, so callers get null here.
                return null;
            }
            #endregion Methods
        }
        #endregion Extender



        #region New Printer Methods
        /// <summary>
        /// Returns this printer instance as new printer type instance
        /// </summary>
        public override IPrinterModel PrinterType
        {
            get
            {
                // The ?? makes CreatePrinterModel run on the first read only, unless it returns
                // null; in that case it runs again on the next read.
                return _printerModel ?? (_printerModel = CreatePrinterModel());
            }
        }

        public override IcpPrintJob CreatePrintJob()
        {
            IcpPrintJob job = new PrinterRequestPrintJob();
            // The printer is assigned before the job is attached, so the pool receives a job that
            // already knows its printer.
            job.Printer = this;
            CpActionPoolSingleton.Pool.Attach(job);

            return job;
        }
        #endregion

    }
}
