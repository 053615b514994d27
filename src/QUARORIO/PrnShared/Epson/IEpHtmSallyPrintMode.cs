/*
 * Exposes the print mode data that the HTM sally code reads: color mode, two resolution pairs,
 * direction, metallic and photo-black flags, output channel count, and a micro-weave value
 * returned by GetMicroWeave.
 */
using QUARORIO.PrnShared.Epson.HTM2.Capabilities;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson
{
    /// <summary>
    /// HTM sally print mode data interface
    /// </summary>
    internal interface IEpHtmSallyPrintMode
    {
        EpColorModeEnum ColorMode { get; }
        bool QuarorioPrintMode { get; }
        int HorizontalResolution { get; }
        int VerticalResolution { get; }
        bool HasMetallic { get; }
        int HtResolutionH { get; }
        int HtResolutionV { get; }
        BiDirection BiDir { get; }
        bool PhotoBlack { get; }
        int OutputChannels { get; }
        int GetMicroWeave();
    }
}
