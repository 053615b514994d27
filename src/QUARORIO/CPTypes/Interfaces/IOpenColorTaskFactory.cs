/*
 * Runs or prepares OpenColor profile tasks for an image in a project. RunProfileTask returns an
 * MxnProfileResult directly, while CreatePreviewTask returns an ICPMcpProfileTask for the caller
 * to drive, together with an out error message.
 */
using System;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Image;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IOpenColorTaskFactory
    {
        MxnProfileResult RunProfileTask(IImage image, Guid projectId, string outputProfile, 
            bool paperTintSimulation, ChannelOrder.Method printOrderRule, bool isCreateProfileOnlyForMultiICCChannels, IChannelMappingProvider channelMapping);

        /// <summary>
        /// Same as the overload above, plus a ProfileTaskParams argument.
        /// </summary>
        MxnProfileResult RunProfileTask(IImage image, Guid projectId, string outputProfile,
            bool paperTintSimulation, ChannelOrder.Method printOrderRule, bool isCreateProfileOnlyForMultiICCChannels,
            IChannelMappingProvider channelMapping, ProfileTaskParams taskParams);

        ICPMcpProfileTask CreatePreviewTask(IImage image, Guid projectId, IChannelMappingProvider channelMappingProvider, 
            string outputProfileForPreview, bool paperTintSimulation, bool isOnlyPreviewRequired, out string errorMessage);

        /// <summary>
        /// This preview overload takes an output gamut and a hasChannelMapping flag instead of a
        /// channel mapping provider and a preview-only flag.
        /// </summary>
        ICPMcpProfileTask CreatePreviewTask(IImage image, Guid projectId, string outputGamut, bool paperTintSimulation, bool hasChannelMapping, out string errorMessage);
    }
}
