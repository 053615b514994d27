/*
 * Pairs a CheckCleanHeads string with the integer CheckAndCleanFrequency.
 */
namespace QUARORIO.CPTypes.Scheduler
{
    public interface ICheckAndCleanJobCountable
    {
        string CheckCleanHeads { get; set; }

        int CheckAndCleanFrequency { get; set; }
    }
}
