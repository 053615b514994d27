/*
 * A job rule that matches on every Nth job event and then counts again from zero.
 */
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.Scheduler;

namespace QUARORIO.CPTools.Scheduler
{
  [ComVisible(false)]
  public class JobCountRule : SchedulerRule
  {
    private int _maxJobs;
    
    private int _currentJobs;

    public int JobNumber
    {
      get { return _maxJobs; }
      set { _maxJobs = value; }
    }

    public JobCountRule(int jobNumber)
    {
      _maxJobs = jobNumber;
    }

    /// <summary>
    /// See ISchedulerRule
    /// </summary>
    public override bool Matches(ISchedulerEventArgs ea)
    {
      if (!(ea is JobSchedulerEvent) )
        return false;

      _currentJobs++;

      // The check is equality, so with 3 the third, sixth and ninth events match. A value of 0 is
      // already passed after the first increment and does not match there.
      if (_currentJobs == _maxJobs)
      {
        _currentJobs = 0;
        return true;
      }

      return false;
    }

  }
}
