/*
 * Maps generic print-service actions onto Roland executors. Maintenance actions and print jobs
 * each get one fixed executor type. Status requests are dispatched on their concrete request type.
 */
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Roland
{
  class RlExecutorFactory : ExecutorFactoryBase
  {
    #region ExecutorFactoryBase

    protected override IActionExecutor CreateMaintenanceTaskExecutor(IcpMaintenance job)
    {
      return new RlExecutorMaintenanceTask(job);
    }

    protected override IActionExecutor CreateStatusRequestExecutor(IcpStatusRequest job)
    {
      // The type tests run in order. A request that matches none of the three known request types
      // gets null, so callers must handle having no executor.
      if(job is QUARORIO.PrnShared.Printer.PrinterRequestInkSet)
      {
        return new RlExecutorInkSetStatusRequest(job);
      }
      if (job is QUARORIO.PrnShared.Printer.PrinterRequestStatus)
      {
        return new RlExecutorPrinterStatusRequest(job);
      }
      if (job is QUARORIO.PrnShared.Printer.PrinterRequestPaper)
      {
        return new RlExecutorPaperStatusRequest(job);
      }
      return null;
    }

    protected override IActionExecutor CreatePrintJobExecutor(IcpPrintJob job)
    {
      return new RlExecutorPrintJob(job);
    }
    #endregion
  }
}
