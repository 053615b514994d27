/*
 * Chooses the Epson executor for each kind of action the base factory hands over. Maintenance
 * tasks and print jobs always get their Epson executor, while status requests are matched by their
 * concrete type.
 */
using QUARORIO.PrnService.Driver.Epson.SCS;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Epson.SCS;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnService.Driver.Epson
{
    class EpExecutorFactory : ExecutorFactoryBase
    {
        protected override IActionExecutor CreateMaintenanceTaskExecutor(IcpMaintenance job)
        {
            return new EpExecutorMaintenanceTask(job);
        }

        protected override IActionExecutor CreateStatusRequestExecutor(IcpStatusRequest job)
        {
            if (job is PrinterRequestStatus)
            {
                return new EpExecutorPrinterStatusRequest(job);
            }

            if (job is EpDashboardRequest)
            {
                return new Epson.SCS.EpExecutorDashboardRequest(job);
            }

            // A status request of any other type gets null, so no executor is created for it.
            return null;
        }

        protected override IActionExecutor CreatePrintJobExecutor(IcpPrintJob job)
        {
            return new EpExecutorPrintJob(job);
        }
    }
}
