/*
 * Pairs a CleanHeads string with the integer CleanHeadFrequency.
 */
namespace QUARORIO.CPTypes.Scheduler
{
    public interface ICleanHeadJobCountable
    {
        string CleanHeads { get; set; }

        int CleanHeadFrequency { get; set; }
    }
}
