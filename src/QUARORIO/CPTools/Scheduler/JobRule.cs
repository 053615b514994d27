/*
 * Matches every JobSchedulerEvent, which the scheduler fires for batches containing an insert.
 */
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.CPTools.Scheduler
{
  [ComVisible(false)]
  public class JobRule : SchedulerRule
  {
    public JobRule()
    { }

    /// <summary>
    /// See ISchedulerRule
    /// </summary>
    public override bool Matches(ISchedulerEventArgs ea)
    {
      if (!(ea is JobSchedulerEvent))
        return false;

      return true;
    }
  }
}
