/*
 * Flag values naming a channel's kind, with process as the zero value.
 */
using System;

namespace QUARORIO.CacheStructure.Controllers.Channels
{
    [Flags]
    internal enum ChannelGestalt
    {
        process = 0,
        spot = 1,
        whitespot = 2,
        cut = 4,
        profilespot = 8,
    }
}
