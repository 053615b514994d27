/*
 * Specialises the spooler device for this printer. Print jobs and executors come from the Mutoh
 * classes, and each status request is answered by a spooler status object chosen by the request's
 * type.
 */
using QUARORIO.PrnService.Driver.Mutoh.Status;
using QUARORIO.PrnService.Driver.Spooler;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Mutoh.VS628MP
{
    class MutohSpoolerDevice : SpoolerDevice
    {
        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new MutohHwPrintJob();
        }


        protected override IExecutorFactory CreateExecutorFactory()
        {
            return new MutohExecutorFactory();
        }

        /// <summary>
        /// The type checks run in order. A request of any other type returns null, so callers must
        /// cope with a missing status object.
        /// </summary>
        protected override IHwStatusRequest DoCreateHwStatusRequest(IcpStatusRequest job)
        {
            if (job is PrinterRequestInkSet)
            {
                return new SpoolerInkStatus();
            }
            if (job is PrinterRequestStatus)
            {
                return new SpoolerPrintStatus();
            }
            if (job is PrinterRequestPaper)
            {
                return new SpoolPaperTypeStatus();
            }
            return null;
        }
    }
}
