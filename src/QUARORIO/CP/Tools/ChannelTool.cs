/*
 * Static pass-through to ChannelHelper that creates the RGB channel list and converts an IChannel
 * to and from its string form, adding no logic of its own.
 */
using System.Collections.Generic;
using QUARORIO.CacheStructure.Image.Channel;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Tools
{
    public class ChannelTool
    {
        public static List<IChannel> CreateRGBChannels()
        {
            return ChannelHelper.CreateRGBChannels();
        }

        public static string SerializeChannel(IChannel channel)
        {
            return ChannelHelper.SerializeChannel(channel);
        }

        public static IChannel DeserializeChannel(string channel)
        {
            return ChannelHelper.DeserializeChannel(channel);
        }
    }
}
