/*
 * Gloss settings with values 0 to 3, plus Unknown at -1, which lies outside the range of the other
 * settings.
 */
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
    public enum HPZGlossEnum
    {
        Off = 0,

        On = 1,

        FullPage = 2,

        EcconoMode = 3,

        Unknown = -1,
    }
}
