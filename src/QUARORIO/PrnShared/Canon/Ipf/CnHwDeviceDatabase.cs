/*
 * Acts as the hardware device for Canon iPF installed printers. Its only working path is the
 * executor factory, which is built over the printer that the base class holds. Every queueing,
 * job-stream and hardware-job override throws InvalidOperationException. Any caller that reaches
 * job creation through this device therefore fails at once rather than getting a partial object.
 */
using System;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.Db;
using QUARORIO.PrnShared.Printer;
using ACTION = QUARORIO.PrnShared.Common.CpAction;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    class CnHwDeviceDatabase : HwDeviceBase
    {
        /// <summary>
        /// Passes the inherited _printer to ExecutorOverDbBaseFactory. It must already be set by
        /// the base class when this runs, because nothing in this class assigns it.
        /// </summary>
        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new ExecutorOverDbBaseFactory(_printer);
        }
        /// <summary>
        /// Queueing, dequeueing and stream allocation all throw whatever context or action is
        /// passed, null included, so executions must not be routed through this device.
        /// </summary>
        public override void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            throw new InvalidOperationException("Client cann't allocate job stream");
        }

        public override void DequeueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            throw new InvalidOperationException("Client cann't allocate job stream");
        }

        public override IDualStream AllocJobStream(ExecutionContextDual ctx)
        {
            throw new InvalidOperationException("Client cann't allocate job stream");
        }

        /// <summary>
        /// Both overloads and every later DoCreate override throw before they touch their argument,
        /// so a null job gets the same InvalidOperationException.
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
