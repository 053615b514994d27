/*
 * Creates and starts executors for the three kinds of action the factory accepts: maintenance
 * jobs, print jobs and status requests. Each BeginExecute overload builds the matching executor
 * and calls Start on it before returning it, so callers receive an executor that is already
 * running. Status requests are sent to one of five executor classes, chosen by the runtime type of
 * the request.
 */
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnService.Driver.Common;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnExecutorFactory :IExecutorFactory
	{
		
		public IActionExecutor BeginExecute(QUARORIO.PrnShared.Api.CpAction.IcpMaintenance maintenanceJob)
		{
            Logger.LogDetail( "BeginExecute: MaintenanceJob", maintenanceJob);
            IActionExecutor actionExecutor = new CnExecutorMaintenance(maintenanceJob as QUARORIO.PrnShared.Api.CpAction.IcpMaintenance);
            actionExecutor.Start();
            return actionExecutor;
            
		}

		public IActionExecutor BeginExecute(QUARORIO.PrnShared.Api.CpAction.IcpPrintJob job)
		{
			Logger.LogDetail("CanoniPFExecutorFactory.BeginExecute: {0}", job.JobName);

			CnExecutorPrintJob actionExecutor = new CnExecutorPrintJob(job);
			actionExecutor.Start();

			return actionExecutor;
		}
	
		public IActionExecutor BeginExecute(QUARORIO.PrnShared.Api.CpAction.IcpStatusRequest job)
		{
            Logger.LogDetail("CanoniPFExecutorFactory.BeginExecute: StatusRequest");

            // The concrete executor depends on the request's runtime type, not on the declared
            // parameter type.
            IActionExecutor actionExecutor = CreateStatusRequestExecutor(job as QUARORIO.PrnShared.Api.CpAction.IcpStatusRequest);
            actionExecutor.Start();

            return actionExecutor;
        }

        /// <summary>
        /// The type tests run in order and the first match wins, so a request type that derives
        /// from two of the tested types gets the executor of the earlier test.
        /// </summary>
        private IActionExecutor CreateStatusRequestExecutor(QUARORIO.PrnShared.Api.CpAction.IcpStatusRequest job)
        {
            //it is Ink status request
            if (job is PrinterRequestInkSet) return new CnExecutorInkRequest(job);

            //it is a AdvancedPrinter status
            if (job is PrinterRequestStatus) return new CnExecutorPrinterStatusRequest(job as QUARORIO.PrnShared.Api.CpAction.IcpStatusRequest);

            //it is a PrinterInfo status
            if (job is PrinterRequestInfo) return new CnExecutorPrinterInfoRequest(job);

            //it is Paper status request
            if (job is PrinterRequestPaper) return new CnExecutorPaperTypeRequest(job);
                        
            //it is a Media Integration
            if (job is QUARORIO.PrnShared.Canon.Ipf.CnMediaIntegrationRequest) return new CnExecutorMediaIntegrationRequest(job);

            // Reached when the request is none of the five tested types.
            return null;
        }
    }
}
