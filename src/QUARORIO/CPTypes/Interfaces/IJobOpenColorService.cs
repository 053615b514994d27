/*
 * Job-level extension of IOpenColorService. It starts normal or high-resolution profile creators
 * for a job image under a print order method and channel mapping, with progress reporting for the
 * high-resolution run. It also checks for an OpenColor standard change, sends a job report and
 * visits a job with a profile result.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Image;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IJobOpenColorService : IOpenColorService
    {
        void StartProfileCreatorsForImage(IJob job, IImage image, ChannelOrder.Method printOrderMethod, bool isCreateProfileOnlyForMultiICCChannels, IChannelMappingProvider channelMappingRule);
        void StartHighResProfileCreatorsForImage(IJob job, IImage image, ChannelOrder.Method printOrderMethod, bool isCreateProfileOnlyForMultiICCChannels, IChannelMappingProvider channelMappingRule, IProgress taskFace);
        bool IsThereLastChangeOfOpenColorStandard(IImage image, out string errorMessage);

        string SendReportToOpenColorService(IJob job);

        void VisitJob(IJob job, IImage image, MxnProfileResult profileResult, IChannelMappingProvider cmp);
    }
}
