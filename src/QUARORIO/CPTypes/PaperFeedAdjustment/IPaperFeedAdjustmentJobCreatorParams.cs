/*
 * Adds the current iteration number to the job creator parameters for paper feed adjustment.
 */
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.PaperFeedAdjustment
{
    public interface IPaperFeedAdjustmentJobCreatorParams : IJobCreatorParams
    {
        int CurrentIteration { get; set; }
    }
}
