/*
 * Carries the resource limit for a proposal; it covers both running actions and newly proposed
 * tickets.
 */
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.Common
{
  public class SchedulerBudget : ISchedulerBudget
  {
    private int budgetForNewActions;

    public int Budget
    {
      get { return budgetForNewActions; }
      set { budgetForNewActions = value; }
    }
  }
}
