/*
 * Specializes the shared print-job executor for HP printers: it requires chain version 1 and
 * builds an HP measurement-job executor from the same print action and execution context.
 */
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.HP
{
    class HpExecutorPrintJob : ExecutorPrintJobBase
    {
        public HpExecutorPrintJob(IcpPrintJob action)
            : base(action)
        {
        }

        /// <summary>
        /// The base executor reads this to check the chain version; this printer family reports
        /// version 1.
        /// </summary>
        protected override int GetRequiredChainVersion()
        {
            return 1;
        }

        protected override ExecutorMeasurementJobBase CreateExecutorMeasurementJob()
        {
            return new HpExecutorMeasurementJob(ActionPrintJob, ExecutionContext);
        }
    }
}
