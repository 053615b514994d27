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
    /// Explicit values keep each mode stable if the members are reordered.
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
        /// <summary>
        /// Quality mode of the models that name it so; not offered in the HighQuality/HighSpeed lists
        /// </summary>
        Quality = 2,
        /// <summary>
        /// The printer chooses the mode
        /// </summary>
        Auto = 3,
    }
}
