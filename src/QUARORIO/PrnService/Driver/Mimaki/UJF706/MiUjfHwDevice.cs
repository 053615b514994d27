/*
 * A USB-connected UJF706 device that supplies the Mimaki executor factory, the print job, the
 * maintenance and control jobs, and hardware status requests. Status requests are created lazily
 * and cached in fields. As a result, every executor asking for printer status or ink status polls
 * through the same request object. The printer status request refreshes on an interval of 6000,
 * and the ink set request on 60000.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnService.Driver.Mimaki.Status;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Mimaki.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;

namespace QUARORIO.PrnService.Driver.Mimaki.UJF706
{
    class MiUjfHwDevice : MiHwDevice
    {

        public MiUjfHwDevice() : base()
        { }

        /// <summary>
        /// Disconnects the printer from the host.
        /// </summary>
        public override void Disconnect()
        {
            base.Disconnect();
        }

        /// <summary>
        /// Creates the executor factory.
        /// </summary>
        /// <returns></returns>
        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new MiExecutionFactory();
        }

        /// <summary>
        /// Does the create hw print job.
        /// </summary>
        /// <returns></returns>
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new MiUjfHwPrintJob();
        }

        protected override IHwMaintenance DoCreateHwMaintenance()
        {
            return new MiHwMaintenanceJob();
        }

        protected override IHwControlJob DoCreateHwControlJob()
        {
            return new HwControlJob();
        }

        /// <summary>
        /// Does the create hw printer status request.
        /// </summary>
        /// <returns></returns>
        protected override IHwPrinterStatusRequest DoCreateHwPrinterStatusRequest()
        {
            // This path and DoCreateHwStatusRequest share the _hwPrinterStatusRequest field, so
            // whichever runs first creates the single instance that both return.
            if (_hwPrinterStatusRequest == null)
            {
                _hwPrinterStatusRequest = new MiHwPrinterStatusRequest();
            }

            return _hwPrinterStatusRequest;
        }

        /// <summary>
        /// Does the create hw status request.
        /// </summary>
        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            // Requests other than printer status and ink set, including info requests, get null
            // here.
            if (job is PrinterRequestStatus)
            {
                if (_hwPrinterStatusRequest == null)
                {
                    _hwPrinterStatusRequest = new MiHwPrinterStatusRequest();
                }
                return _hwPrinterStatusRequest;
            }
            else if (job is PrinterRequestInkSet)
            {
                if (_hwInkSetStatusRequest == null)
                {
                    _hwInkSetStatusRequest = new MiHwInkSetStatusRequest();
                }
                return _hwInkSetStatusRequest;
            }
            else
            {
                return null;
            }
        }


    }
}
