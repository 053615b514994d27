/*
 * A UJF706 device backed by the spooler, which the extender chooses when the connection is not
 * USB. It uses the same executor factory and print job types as the USB device, but backs status
 * requests with spooler status objects.
 */
using QUARORIO.PrnService.Driver.Spooler;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Mimaki.UJF706
{
    class MiSpoolerDevice : SpoolerDevice
    {
		#region SpoolerDevice members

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

        /// <summary>
        /// Does the create hw status request.
        /// </summary>
        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            // Only ink set and printer status requests have spooler counterparts; info requests
            // and any other request yield null.
            if (job is PrinterRequestInkSet)
            {
                return new SpoolerInkStatus();
            }
            else if (job is PrinterRequestStatus)
            {
                return new SpoolerPrintStatus();
            }
            else
            {
                return null;
            }
        }

        #endregion

    }
}
