/*
 * Base for every Canon iPF installed printer. Its constructor applies the nested Extender to the
 * new instance, which supplies a CnHwDeviceDatabase as the hardware device and null as the
 * scheduler. Subclasses only provide their model through CreatePrinterModel, which PrinterType
 * calls lazily.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Printer;
namespace QUARORIO.PrnShared.Canon.Ipf
{
    public abstract class CnInstalledPrinter : InstalledPrinterBase
    {
        private IPrinterModel _printerModel;

        protected abstract IPrinterModel CreatePrinterModel();

        public CnInstalledPrinter()
        {
            new Extender().ExtendInstance(this);
        }
        /// <summary>
        /// Creates the model on first read and caches it. If CreatePrinterModel returns null, the
        /// next read calls it again.
        /// </summary>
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

        /// <summary>
        /// Each call builds a fresh PrinterRequestPrintJob bound to this printer and attaches it to
        /// the shared action pool before returning it.
        /// </summary>
        public override IcpPrintJob CreatePrintJob()
        {
            IcpPrintJob job = new PrinterRequestPrintJob();
            job.Printer = this;
            CpActionPoolSingleton.Pool.Attach(job);
            return job;
        }

        public class Extender : InstalledPrinterBase.Extender
        {
            public Extender()
            { }

            public override IHwDevice CreateHwDevice(IInstalledPrinter printer)
            {
                return new CnHwDeviceDatabase();
            }

            /// <summary>
            /// Returns null rather than a scheduler, for every printer passed in.
            /// </summary>
            public override IPrinterScheduler CreateScheduler(IInstalledPrinter printer)
            {
                return null;
            }
        }
    }
}
