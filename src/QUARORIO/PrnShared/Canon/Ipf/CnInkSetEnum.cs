/*
 * Ink channels, where each EnumMap attribute pairs a member with a second number that differs from
 * its own value: Cyan is 7 but maps to 1, and WasteTank is 32767 but maps to 28.
 */
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.Types;

namespace QUARORIO.PrnShared.Canon.Ipf
{
    public enum CnInkSetEnum
    {
        [EnumMap(10)] Black = 1,
        [EnumMap(12)] Red = 2,
        [EnumMap(13)] Green = 3,
        [EnumMap(14)] Blue = 4,
        [EnumMap(1)] Cyan = 7,
        [EnumMap(3)] Magenta = 8,
        [EnumMap(5)] Yellow = 9,
        [EnumMap(2)] LightCyan = 12,
        [EnumMap(4)] LightMagenta = 13,
        [EnumMap(17)] Gray = 15,
        [EnumMap(7)] LightGray = 16,
        [EnumMap(11)] MatteBlack = 21,
        [EnumMap(28)] WasteTank = 32767,
    }
}
