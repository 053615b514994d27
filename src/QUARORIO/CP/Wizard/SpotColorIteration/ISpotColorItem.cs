/*
 * One spot color entry: its name, gamut state, patches text, color values, and whether it is a
 * full tone or a gradient; only IsSelected is writable.
 */
using System.Collections.Generic;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ColorDefinition;

namespace QUARORIO.CP.Wizard.SpotColorIteration
{
    public interface ISpotColorItem
    {
        bool IsSelected { get; set; }
        bool IsDisabled { get; }

        string ColorName { get; }

        InGamut IsInGamut { get; }
        string Patches { get; }

        IList<ColorVal> ColorVal { get; }

        bool IsFullTone { get; }
        bool IsGradient { get; }
    }
}
