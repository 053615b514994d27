/*
 * Specializes the HP device for large-format printers. It supplies the HPZ executor factory and
 * builds print, measure and label jobs around one shared control job. It creates a single status
 * request lazily and hands out that same instance from both status paths. Connect initializes the
 * HP SDK when it is not yet initialized, and Disconnect always terminates it. Enqueue and dequeue
 * calls are mirrored into the measurement queue.
 */
using System.Runtime.Remoting;
using BasicTools.Logging;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnService.Driver.HP.LFP
{
    class HpHwDevice : HP.HpHwDevice, IHpDevice
    {
        /// <summary>
        /// Created once per device and shared by the print, measure and label jobs, and also
        /// returned as the control job, so all of them act on the same instance.
        /// </summary>
        HpHwControlJob _hpHwControlJob;
        IHwPrinterStatusRequest _hwPrinterStatusRequest;

        public HpHwDevice()
        {
            _hpHwControlJob = new HpHwControlJob();
        }

        /// <summary>
        /// Each action goes to the base queue first and then to the measurement queue, so both
        /// queues see every action.
        /// </summary>
        public override void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            base.EnqueueExecution(ctx, action);
            _measurementQueue.EnqueueExecution(ctx, action);

        }

        public override void DequeueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            base.DequeueExecution(ctx, action);
            _measurementQueue.DequeueExecution(ctx, action);
        }


        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new HPZExecutorFactory();
        }

        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new HpHwPrintJob(_hpHwControlJob);
        }

        protected override IHwMeasureJob DoCreateHwMeasureJob()
        {
            return new HpHwMeasureJob(_hpHwControlJob);
        }

        protected override IHwLabelJob DoCreateHwLabelJob()
        {
            return new HpHwLabelJob(_hpHwControlJob);
        }

        /// <summary>
        /// Unlike the other jobs, the maintenance job is built without the shared control job.
        /// </summary>
        protected override IHwMaintenance DoCreateHwMaintenance()
        {
            return new HpHwMaintenanceJob();
        }

        protected override IHwControlJob DoCreateHwControlJob()
        {
            return _hpHwControlJob;
        }

        /// <summary>
        /// Lazily created and cached, so repeated calls return the same HPZHwPrinterStatusRequest
        /// instance.
        /// </summary>
        protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
        {
            if (_hwPrinterStatusRequest == null)
            {
                _hwPrinterStatusRequest = new HPZHwPrinterStatusRequest();
            }
            return _hwPrinterStatusRequest;
        }

        /// <summary>
        /// Only PrinterRequestStatus jobs get a hardware request, and it is the same cached
        /// instance that DoCreateHwPrinterStatusRequest returns. Every other request type gets
        /// null.
        /// </summary>
        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            if (job is PrnShared.Printer.PrinterRequestStatus)
            {
                if (_hwPrinterStatusRequest == null)
                {
                    _hwPrinterStatusRequest = new HPZHwPrinterStatusRequest();
                }
                return _hwPrinterStatusRequest;
            }
            return null;
        }

        public override void Connect(IInstalledPrinter printer)
        {
            // The SDK is initialized only while the flag is false, so a failed initialization is
            // attempted again on the next Connect.
            if (!_sdkInit)
            {
                _sdkInit = HpZ9PrintManaged.InitHpSDK();
            }
            Logging.LogIf(_sdkInit, "HPZ SDK not initialized");
            base.Connect(printer);
        }

        /// <summary>
        /// Terminates the SDK and clears the flag before the base disconnect, so the next Connect
        /// initializes it again.
        /// </summary>
        public override void Disconnect()
        {
            HpZ9PrintManaged.TerminateHpSDK();
            _sdkInit = false;
            base.Disconnect();
        }

        bool _sdkInit;
    }
}
