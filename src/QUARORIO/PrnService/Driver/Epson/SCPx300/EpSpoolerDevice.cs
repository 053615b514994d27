using QUARORIO.PrnService.Driver.Spooler;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.Epson.Status;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Epson.SCPx300
{
    internal class EpSpoolerDevice : SpoolerDevice, IEpDevice
    {
        /// <summary>
        /// The spooler path always wraps the stream as a MeasurementStream and ignores both request
        /// flags.
        /// </summary>
        public MeasurementStream AllocJobStream(ExecutionContextDual ctx, bool measurementRequested, bool labelRequested)
        {
            return new MeasurementStream(base.AllocJobStream(ctx), ctx);
        }

        public IDualStream AllocMaintenanceJobStream(ExecutionContextDual ctx)
        {
            return base.AllocJobStream(ctx);
        }

        /// <summary>
        /// The printer type is the runtime class name of the installed printer object.
        /// </summary>
        public virtual string GetInstalledPrinterType()
        {
            return _printer.GetType().Name;
        }

        private MeasurementStream _depositedStream;

        /// <summary>
        /// Keeps one stream for the next job; a stream that was deposited and never reused is
        /// disposed.
        /// </summary>
        public void DepositJobStreamForReuse(MeasurementStream s)
        {
            var already = System.Threading.Interlocked.Exchange(ref _depositedStream, s);
            if (already != null)
            {
                already.Dispose();
            }
        }

        /// <summary>
        /// Takes the deposited stream; null if none was deposited.
        /// </summary>
        public MeasurementStream ReuseJobStream()
        {
            return System.Threading.Interlocked.Exchange(ref _depositedStream, null);
        }

        /// <summary>
        /// A spooled printer has no network status connection, so each call gets a new,
        /// unconnected status server.
        /// </summary>
        public IEpStatusServer GetStatusServer(ExecutionContextDual ctx)
        {
            return new EpStatusServer();
        }

        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new EpExecutorFactory();
        }

        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new EpHwPrintJob();
        }

        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            // Only printer status requests are handled; any other request returns null.
            if (job is PrinterRequestStatus)
            {
                return new SpoolerPrintStatus();
            }

            return null;
        }

        protected override IHwControlJob DoCreateHwControlJob()
        {
            return new EpSpoolerControlJob();
        }        
    }
}
