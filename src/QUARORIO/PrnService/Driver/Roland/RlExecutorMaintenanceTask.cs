/*
 * Runs a head-clean maintenance action on a Roland device. It uses its own execution context,
 * created in the constructor with a null argument.
 */
using QUARORIO.PrnService.Driver.Common.HostRip;
using QUARORIO.PrnService.Driver.Printer;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Roland.Capabilities;
using QUARORIO.BasicTypes.States;
using System.Diagnostics.Tracing;

namespace QUARORIO.PrnService.Driver.Roland
{
  class RlExecutorMaintenanceTask : ExecutorMaintenanceBase
  {
    public RlExecutorMaintenanceTask(IcpAction action)
      : base(action)
    {
      _context = new ExecutionContextDual(null);
    }

    protected override void Execute()
    {
      IHeadClean headClean = action as IHeadClean;
      IHwMaintenance hwMaintenanceJob = action.Printer.ConnectedTo.CreateHwMaintenance(_context);
      // Only a Roland maintenance job sends the head clean. For any other hardware maintenance
      // object, nothing is queued or sent.
      if(hwMaintenanceJob is RlHwMaintenanceJob)
      {
        RlHwMaintenanceJob rlMaintenanceJob = (RlHwMaintenanceJob) hwMaintenanceJob;

        // Enqueue and dequeue bracket the clean. For maintenance actions, the device also brackets
        // its output stream with the same calls.
        action.Printer.ConnectedTo.EnqueueExecution(_context, action);
        rlMaintenanceJob.HeadClean(headClean);
        action.Printer.ConnectedTo.DequeueExecution(_context, action);
      }
    }
    ExecutionContextDual _context; 
  }
}
