using System;
using System.Threading;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Common
{
    /// <summary>
    /// Common part of the printer devices: connection to the installed printer, the executor factory
    /// and the hardware jobs, which the Create methods bind to this device and the given context.
    /// </summary>
    public abstract class HwDeviceBase : IHwDevice
    {
        protected IInstalledPrinter _printer;
        private bool _isConnected;
        private IExecutorFactory _executorFactory;
        private ExecutionContextDual _deviceExecutionContext;
        private readonly object _lock = new object();

        protected abstract IExecutorFactory CreateExecutorFactory();
        protected abstract IHwPrintJob DoCreateHwPrintJob();
        protected abstract IHwMaintenance DoCreateHwMaintenance();
        protected abstract IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job);
        protected abstract IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest();
        protected abstract IHwControlJob DoCreateHwControlJob();
        protected abstract IHwMeasureJob DoCreateHwMeasureJob();
        protected abstract IHwLabelJob DoCreateHwLabelJob();

        /// <summary>
        /// The print job for the given action; by default the device's own print job.
        /// </summary>
        protected virtual IHwPrintJob DoCreateHwPrintJob(IcpPrintJob job)
        {
            return DoCreateHwPrintJob();
        }

        public bool IsConnected
        {
            get { return _isConnected; }
        }

        public virtual void Connect(IInstalledPrinter printer)
        {
            _printer = printer;
            _isConnected = printer != null;
        }

        public virtual void Disconnect()
        {
            _isConnected = false;
        }

        public IExecutorFactory ExecutorFactory
        {
            get
            {
                lock (_lock)
                {
                    return _executorFactory ?? (_executorFactory = CreateExecutorFactory());
                }
            }
        }

        public abstract void EnqueueExecution(ExecutionContextDual ctx, IcpAction action);

        public abstract void DequeueExecution(ExecutionContextDual ctx, IcpAction action);

        /// <summary>
        /// Devices that send job data supply the job stream; a device without an output has none.
        /// </summary>
        public virtual IDualStream AllocJobStream(ExecutionContextDual ctx)
        {
            throw new InvalidOperationException(GetType().Name + " has no job stream");
        }

        /// <summary>
        /// Context of the jobs the device runs on its own (status, maintenance); cancelled when the
        /// device is disposed.
        /// </summary>
        public ExecutionContextDual DeviceExecutionContext
        {
            get
            {
                lock (_lock)
                {
                    return _deviceExecutionContext ?? (_deviceExecutionContext = new ExecutionContextDual(new ManualResetEvent(false), GetType().Name));
                }
            }
        }

        public IHwPrintJob CreateHwPrintJob(ExecutionContextDual ctx, IcpPrintJob job)
        {
            return Bind(DoCreateHwPrintJob(job), ctx);
        }

        public IHwMaintenance CreateHwMaintenance(ExecutionContextDual ctx)
        {
            return Bind(DoCreateHwMaintenance(), ctx);
        }

        public IHwStatusRequest CreateHwStatusRequest(ExecutionContextDual ctx, IcpStatusRequest job)
        {
            return Bind(DoCreateHwStatusRequest(job), ctx);
        }

        public IHwPrinterStatusRequest CreateHwPrinterStatusRequest(ExecutionContextDual ctx)
        {
            return Bind(DoCreateHwPrinterStatusRequest(), ctx);
        }

        public IHwControlJob CreateHwControlJob(ExecutionContextDual ctx)
        {
            return Bind(DoCreateHwControlJob(), ctx);
        }

        public IHwMeasureJob CreateHwMeasureJob(ExecutionContextDual ctx, IcpPrintJob job)
        {
            return Bind(DoCreateHwMeasureJob(), ctx);
        }

        public IHwLabelJob CreateHwLabelJob(ExecutionContextDual ctx, IcpPrintJob job)
        {
            return Bind(DoCreateHwLabelJob(), ctx);
        }

        /// <summary>
        /// The device is set before the context, so a job that starts work when it gets its context
        /// already knows its device. A device without such a job returns null.
        /// </summary>
        private T Bind<T>(T hwJob, ExecutionContextDual ctx) where T : class, IHwJob
        {
            if (hwJob != null)
            {
                hwJob.ExecutingOn = this;
                hwJob.ExecutionContext = ctx;
            }
            return hwJob;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _deviceExecutionContext != null)
            {
                _deviceExecutionContext.RequestCancel();
                _deviceExecutionContext.Dispose();
                _deviceExecutionContext = null;
            }
        }
    }
}
