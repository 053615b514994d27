/*
 * Maps Mutoh actions to their executors: maintenance and print jobs each get one fixed executor
 * type, while status requests are dispatched by their runtime type.
 */
using QUARORIO.PrnService.Driver.Mutoh;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Mutoh.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Mutoh
{
    class MutohExecutorFactory : ExecutorFactoryBase
    {
        protected override IActionExecutor CreateMaintenanceTaskExecutor(IcpMaintenance job)
        {
            return new MutohExecutorMaintenanceTask(job);
        }

        protected override IActionExecutor CreateStatusRequestExecutor(IcpStatusRequest job)
        {
            // Checks run in the order ink set, printer status, paper, so a request matching more
            // than one type gets the first executor; any other request type yields null.
            if (job is PrinterRequestInkSet)
            {
                return new MutohExecutorInkSetStatusRequest(job);
            }
            if (job is PrinterRequestStatus)
            {
                return new MutohExecutorPrinterStatusRequest(job);
            }
            if (job is PrinterRequestPaper)
            {
                return new MutohExecutorPaperStatusRequest(job);
            }
            return null;
        }

        protected override IActionExecutor CreatePrintJobExecutor(IcpPrintJob job)
        {
            return new MutohExecutorPrintJob(job);
        }
    }
}
