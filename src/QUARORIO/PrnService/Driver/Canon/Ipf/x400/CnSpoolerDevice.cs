/*
 * Spooler device that supplies the x400 control, measure, label and print jobs. Before passing an
 * action on to the base queue, it records whether a queued print job carries a measurement job.
 */
using QUARORIO.PrnService.Driver.Canon.Spooler;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnService.Driver.Canon.Ipf.x400
{
  internal class CnSpoolerDevice : Canon.Spooler.CnSpoolerDevice
  {
    /// <summary>
    /// Reflects the most recently queued print job; actions that are not print jobs leave it
    /// unchanged.
    /// </summary>
    private bool _isPrintChartJob;

    public override void EnqueueExecution(ExecutionContextDual ctx, IcpAction action)
    {
      if (action is IcpPrintJob)
      {
        var job = action as IcpPrintJob;
        _isPrintChartJob = job.MeasurementJob != null;
      }
      base.EnqueueExecution(ctx, action);
    }

    override protected IHwControlJob DoCreateHwControlJob()
    {
      return new CnSpoolControlJob();
    }

    override protected IHwMeasureJob DoCreateHwMeasureJob()
    {
      return new CnHwMeasureJob();
    }

    override protected IHwLabelJob DoCreateHwLabelJob()
    {
      return new CnHwLabelJob();
    }

    override protected IHwPrintJob DoCreateHwPrintJob()
    {
      return new CnHwPrintJob();
    }
  }
}
