/*
 * Head heights Low, Medium and High as 1 to 3, with NoSense as the zero value below them.
 */
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers
{
    enum HeadHeigtEnum
    {
        NoSense = 0,
        Low = 1,
        Medium = 2,
        High = 3,
    }
}
