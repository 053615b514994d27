/*
 * Four color modes with fixed values 0 to 3 that combine photo or matte black, either alone or
 * with CMYK.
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
    public enum HPZColorModes
    {
        PhotoBlack = 0,

        CMYK_PhotoBlack = 1,

        MatteBlack = 2,

        CMYK_MatteBlack = 3
    }
}
