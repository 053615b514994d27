/*
 * A one-time rule that waits for a set number of job events, then matches once and removes itself
 * from the scheduler.
 */
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Scheduler;


namespace QUARORIO.CPTools.Scheduler
{
  [ComVisible(false)]
  public class JobStarterRule : SchedulerRule
  {
    private uint _jobCount;

    private uint _currentJobCount;    

    public uint JobCount
    {
      get { return _jobCount; }
      set { _jobCount = value; }
    }

    public JobStarterRule()
    {
      _jobCount = 0;
    }

    public JobStarterRule(uint jobCount)
    {
      _jobCount = jobCount;
    }

    /// <summary>
    /// See ISchedulerRule
    /// </summary>
    public override bool Matches(ISchedulerEventArgs ea)
    {
      if (!(ea is JobSchedulerEvent))
        return false;

      _currentJobCount++;

      // Uses greater-or-equal, so with the default count of 0 the first job event matches. After
      // removal it only fires again if added back.
      if (_currentJobCount >= _jobCount)
      {
        AutoActionScheduler.Instance.RemoveRule(this);
        _currentJobCount = 0;
        return true;
      }

      return false;
    }
  }
}
