/*
 * Three margin modes, Small, Normal and Extended, with fixed values 0 to 2.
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
    public enum MarginModes
    {
        Small = 0,

        Normal = 1,

        Extended = 2
    }
}
