/*
 * Hardware job offering head cleaning, head alignment, nozzle check and media feed adjustment, and
 * reporting completion.
 */
namespace QUARORIO.PrnShared.Api
{
  public interface IHwMaintenance : IHwJob
  {
    void HeadClean();
     
    void HeadAlign();

    void NozzleCheck();
      
    void MediaFeedAmountAdjustment();

    bool IsCompleted { get; }

  }

}
