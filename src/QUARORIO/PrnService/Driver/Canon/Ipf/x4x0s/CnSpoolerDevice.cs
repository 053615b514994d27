/*
 * A spooler device for x4x0s printers that uses the x400 control and measure jobs and the x4x0s
 * label and print jobs. It also records whether the latest enqueued print job has a measurement
 * job.
 */
using QUARORIO.PrnService.Driver.Canon.Ipf.x400;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api;
namespace QUARORIO.PrnService.Driver.Canon.Ipf.x4x0s
{
    class CnSpoolerDevice : QUARORIO.PrnService.Driver.Canon.Spooler.CnSpoolerDevice
    {
        private bool _isPrintChartJob;
        public override void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
        {
            // Actions that are not print jobs leave the flag as it was.
            if (action is IcpPrintJob) {
                IcpPrintJob job = action as IcpPrintJob;
                _isPrintChartJob = job.MeasurementJob != null;
            }
            base.EnqueueExecution(ctx, action);
        }
        protected override IHwControlJob DoCreateHwControlJob()
        {
            // The spool control job comes from the x400 namespace.
            return new x400.CnSpoolControlJob();
        }
        #region HwJobCreation
        protected override IHwMeasureJob DoCreateHwMeasureJob()
        {
            return new x400.CnHwMeasureJob();
        }
        protected override IHwLabelJob DoCreateHwLabelJob()
        {
            return new CnHwLabelJob();
        }

        protected override IHwPrintJob DoCreateHwPrintJob()
        {
            return new CnHwPrintJob();
        }
        #endregion
    }
}
