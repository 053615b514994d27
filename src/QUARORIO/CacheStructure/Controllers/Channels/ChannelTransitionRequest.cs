/*
 * Names each change of a channel from one kind to another as source2target, plus ident for no
 * change; values run from 0 upward in sequence.
 */
namespace QUARORIO.CacheStructure.Controllers.Channels
{
    internal enum ChannelTransitionRequest
    {
        ident = 0,
        process2spot = 1,
        process2whitespot = 2,
        process2cut = 3,
        process2process = 4,
        process2profilespot = 5,
        profilespot2profilespot = 6,
        profilespot2process = 7,
        profilespot2spot = 8,
        profilespot2whitespot = 9,
        profilespot2cut = 10,
        spot2process = 11,
        spot2whiteprocess = 12,
        spot2whitespot = 13,
        spot2cut = 14,
        spot2profilespot = 15,
        whitespot2process = 16,
        whitespot2spot = 17,
        whitespot2cut = 18,
        whitespot2profilespot = 19,
        cut2spot = 20,
        cut2whitespot = 21,
        cut2process = 22,
        cut2profilespot = 23,
        /// <summary>
        /// The last value, numbered 24 directly after the twenty-three transitions and ident, so it
        /// compares greater than all of them.
        /// </summary>
        unknown = 24,
    }
}
