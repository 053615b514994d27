/*
 * Pairs an AlignPrintHeads string with the integer PrintHeadAlignmentEveryJobs.
 */
namespace QUARORIO.CPTypes.Scheduler
{
    public interface IAlignPrintHeadsJobCountable
    {
        string AlignPrintHeads { get; set; }

        int PrintHeadAlignmentEveryJobs { get; set; }
    }
}
