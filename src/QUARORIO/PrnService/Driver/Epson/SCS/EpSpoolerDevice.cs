/*
 * Spooler-backed device for this printer family: it supplies the family's executor factory and
 * layer print job, and answers printer status and dashboard requests. Unlike the hardware device,
 * it creates a new request object on every call instead of caching one.
 */
using QUARORIO.BasicTypes;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;
using QUARORIO.PrnShared.Printer;

using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.Spooler;


namespace QUARORIO.PrnService.Driver.Epson.SCS
{
    internal class EpSpoolerDevice : SpoolerDevice
    {
        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new EpExecutorFactory();
        }

        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new EpHwLayerJob();
        }

        /// <summary>
        /// Only these two request kinds are supported. Any other request gets null, which the
        /// caller has to handle.
        /// </summary>
        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            if (job is PrinterRequestStatus)
            {
                // A spooler print status object answers here, not the printer status request used
                // by the hardware device.
                return new SpoolerPrintStatus();
            }
            else if (job is QUARORIO.PrnShared.Epson.SCS.EpDashboardRequest)
            {
                return new QUARORIO.PrnService.Driver.Epson.SCS.EpSpoolerDashboardRequest();
            }
            return null;
        }
    }
}
