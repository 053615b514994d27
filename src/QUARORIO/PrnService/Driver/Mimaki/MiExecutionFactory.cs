/*
 * Picks the executor for each status request by testing the job's runtime type in turn; the first
 * match wins.
 */
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnService.Driver.Printer;


namespace QUARORIO.PrnService.Driver.Mimaki
{
    /// <summary>
    /// Creates the status request executors for the printer.
    /// </summary>
    class MiExecutionFactory : ExecutorFactoryBase
    {
        protected override IActionExecutor CreateStatusRequestExecutor(IcpStatusRequest job)
        {
            if (job is PrinterRequestInkSet)
                return new MiExecutorInkSetStatusRequest(job);
            if (job is PrinterRequestStatus)
                return new MiExecutorPrinterStatusRequest(job);
            // This one executor comes from the JV33 namespace; the others are the shared ones in
            // this namespace.
            if (job is PrinterRequestInfo)
                return new JV33.MiExecutorPrinterInfoRequest(job);
            if (job is PrinterRequestPaper)
                return new MiExecutorPaperStatusRequest(job);

            // Unrecognized request types yield null rather than an exception.
            return null;
        }
    }
}
