using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Api
{
  /// <summary>
  /// Resource budget granted to a scheduler.
  /// </summary>
  public interface ISchedulerBudget
  {
    /// <summary>
    /// Budget in mega taktes of the resource utilization
    /// </summary>
    int Budget { get; }
  }
}
