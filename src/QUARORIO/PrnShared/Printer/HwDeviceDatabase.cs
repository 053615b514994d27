/*
 * Device variant whose only working override is executor creation, which hands the inherited
 * _printer to an ExecutorOverDbBaseFactory. Every queueing, job-stream and hardware-job override
 * throws InvalidOperationException. Code that holds it as an HwDeviceBase can therefore use it
 * only through its executor factory; enqueuing, dequeuing, allocating a stream, or creating print,
 * maintenance, status, control, measure or label jobs fails at once.
 */
using System;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Printer
{
    class HwDeviceDatabase : HwDeviceBase
    {
        protected override IExecutorFactory CreateExecutorFactory()
        {
            // The factory is built over the _printer field inherited from HwDeviceBase.
            return new QUARORIO.PrnShared.Common.ExecutorOverDbBaseFactory(_printer);
        }

        /// <summary>
        /// Throws on every call, as DequeueExecution also does; neither one reads the context or
        /// the action.
        /// </summary>
        public override void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            throw new InvalidOperationException("Client cann't allocate job stream");
        }

        public override void DequeueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            throw new InvalidOperationException("Client cann't allocate job stream");
        }

        /// <summary>
        /// No stream is ever returned; callers get the exception instead.
        /// </summary>
        public override IDualStream AllocJobStream(ExecutionContextDual ctx)
        {
            throw new InvalidOperationException("Client cann't allocate job stream");
        }

        /// <summary>
        /// All eight hardware-job factory overrides from here on throw, whatever job is passed in.
        /// </summary>
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            throw new InvalidOperationException("Client cann't create hardware jobs");
        }

        protected override IHwPrintJob DoCreateHwPrintJob(IcpPrintJob job)
        {
            throw new InvalidOperationException("Client cann't create hardware jobs");
        }

        protected override IHwMaintenance DoCreateHwMaintenance()
        {
            throw new InvalidOperationException("Client cann't create hardware jobs");
        }

        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            throw new InvalidOperationException("Client cann't create hardware jobs");
        }

        protected override IHwControlJob DoCreateHwControlJob()
        {
            throw new InvalidOperationException("Client cann't create hardware jobs");
        }

        protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
        {
            throw new InvalidOperationException("Client cann't create hardware jobs");
        }

        protected override IHwMeasureJob DoCreateHwMeasureJob()
        {
            throw new InvalidOperationException("Client cann't create hardware jobs");
        }

        protected override IHwLabelJob DoCreateHwLabelJob()
        {
            throw new InvalidOperationException("Client cann't create hardware jobs");
        }
    }
}
