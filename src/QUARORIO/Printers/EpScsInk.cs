using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Ink sets numbered from 0 in declaration order. Inserting a member shifts every later value.
    /// </summary>
    public enum EpScsInk
    {
        CMYKLcLmLkOR = 0,

        CMYKLcLmLkORMt,

        CMYKLcLmLkORW,

        /// <summary>
        /// The two ink sets of the Mutoh VJ models, which use this enum's first two values.
        /// </summary>
        CMYK_GlW = 0,

        CMYK_OReGlW = 1
    }

    /// <summary>
    /// Single-member list: the value is always 0.
    /// </summary>
    public enum EpScsInk2
    {
        CMYKLcLmLkORGW = 0
    }

    public enum Ep20500Ink //Epson SureColor F20500
    {
        CMYKLcLmLkLlkOGV = 0
    }

    public enum Ep5300Ink //Epson SureColor F5300
    {
        CMYKLcLmLkLlkV = 0
    }
}
