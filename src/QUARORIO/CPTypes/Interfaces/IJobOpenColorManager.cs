/*
 * Starts profile creators for one image of a job, given a standard pool, a temp folder, a print
 * order method, a channel mapping rule and a flag for multi-ICC channels only.
 */
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Image;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IJobOpenColorManager
    {
        void StartProfileCreatorsForImage(IJob job, IImage image, IStandardPool standardPool, string jobTempFolder, ChannelOrder.Method printOrderMethod,
                                          bool isCreateProfileOnlyForMultiICCChannels, IChannelMappingProvider channelMappingRule);
    }
}
