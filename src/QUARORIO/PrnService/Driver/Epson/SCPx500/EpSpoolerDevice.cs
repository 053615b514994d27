using QUARORIO.PrnService.Driver.Epson.Status;
using QUARORIO.PrnService.Driver.Spooler;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Epson.SCPx500
{
    /// <summary>
    /// Spooler-backed device; every job stream comes from the base spooler allocation.
    /// </summary>
    class EpSpoolerDevice : SpoolerDevice, IEpDevice
    {
        /// <summary>
        /// Measurement and label flags are ignored; every job stream is wrapped in a
        /// MeasurementStream.
        /// </summary>
        public MeasurementStream AllocJobStream(ExecutionContextDual ctx, bool measurementRequested, bool labelRequested)
        {
            return new MeasurementStream(AllocJobStream(ctx), ctx);
        }

        public IDualStream AllocMaintenanceJobStream(ExecutionContextDual ctx)
        {
            return AllocJobStream(ctx);
        }

        /// <summary>
        /// Reports the runtime class name of the attached printer object as the installed printer
        /// type written into the job XML.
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

        /// <summary>
        /// Only printer status requests are supported; any other request returns null.
        /// </summary>
        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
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
