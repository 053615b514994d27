/*
 * Print-job executor that gives the base print flow its Epson measurement and label sub-executors,
 * each built from the current print action and the shared execution context.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Uitls;

namespace QUARORIO.PrnService.Driver.Epson
{
    class EpExecutorPrintJob : ExecutorPrintJobBase
    {
        public EpExecutorPrintJob(IcpPrintJob action) : base(action)
        {
        }

        protected override ExecutorMeasurementJobBase CreateExecutorMeasurementJob()
        {
            return new Epson.EpExecutorMeasurementJob(ActionPrintJob, ExecutionContext);
        }

        protected override ExecutorForLabelJobBase CreateExecutorForLabelJob()
        {
            return new Epson.EpExecutorLabelJob(ActionPrintJob, ExecutionContext);
        }
    }
}
