/*
 * Carries the screen settings of one strip channel: frequency with its unit, angle, screen state,
 * last search mode, and channel type and name.
 */
using System;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.Interfaces.Strip
{
    public interface IStripScreenInfo
    {
        double ScreenFreq { get; set; }
        double ScreenAngle { get; set; }
        ScreenSizeUnit FreqUnit { get; set; }
        ScreenState ScreenType { get; set; }
        SearchMode ModeOfLastSearch { get; set; }
        ChannelType ChannelType { get; set; }
        String ChannelName { get; set; }
    }
}
