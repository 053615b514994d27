using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Common.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Uitls;
using QUARORIO.PrnShared.Common.Settings;
using QUARORIO.PrnShared.Api.Settings;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Explicit values 0 and 1 keep each mode stable if the members are reordered.
    /// </summary>
    public enum ProductionModeEnum
    {
        /// <summary>
        /// This mode is useful in production of fast printouts
        /// </summary>
        HighSpeed = 0,
        /// <summary>
        /// This mode is useful in production of good quality printouts
        /// </summary>
        HighQuality = 1,
    }
}
