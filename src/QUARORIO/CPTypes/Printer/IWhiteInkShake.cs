/*
 * Tracks when a user last shook the white ink and a maximum span, and reports whether a shake is
 * required.
 */
using System;

namespace QUARORIO.CPTypes.Printer
{
    public interface IWhiteInkShake
    {
        DateTime LastWhiteInkShakeTimeByUser { get; set; }

        TimeSpan MaxWhiteInkShakeSpan { get; }

        bool IsWhiteInkShakeRequired();
    }
}
