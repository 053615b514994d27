/*
 * Job state codes stored as integers. Gaps such as 1, 3 and 8 have no name, so ToString on those
 * values prints only the digits.
 */
namespace QUARORIO.PrnService.Driver.CanoniPF
{
    public enum CanonJobState : int
    {
        Unknown = 0,
        PreProcessing = 2,
        Pending = 4,
        Processing = 5,
        WaitExecuting = 6,
        Executing = 7,
        Completed = 9,
        Paused = 10,
        Pausing = 11,
        Interaction = 15,
        WaitInteraction = 16,
        Continuing = 17,
        Terminating = 18,
        Deleting = 19,
        Stored = 20,
        Storing = 23
    }
}
