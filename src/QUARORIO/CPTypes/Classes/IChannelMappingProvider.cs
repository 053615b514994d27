/*
 * Queries over channel mapping rules: whether any rule is active, whether non-OpenColor actions
 * exist, and per-channel-name checks. The extended interface adds visiting one channel with its
 * original type, an RGB flag and the root image, returning a bool.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CPTypes.Classes
{
    /// <summary>
    /// For preprocessing Channel Mapping rules
    /// </summary>
    public interface IChannelMappingProvider
    {
        bool HasActiveRule();

        bool HasNonOpenColorActionTypes();

        bool IsDefinedWithSpotSetID(string channelName);

        bool PreventSearchingOnOpenColorServer(string channelName);
    }

    public interface IChannelMappingProviderEx : IChannelMappingProvider
    {
        bool VisitChannel(IChannel channel, ChannelType originalChannelType, bool isRgbImage, IImage rootImage);
    }
}
