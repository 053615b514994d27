/*
 * Lists the platen gap choices, and QUARORIOLabel pairs each one with an English label and a
 * lookup key into Resources.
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
    /// <summary>
    /// Default (0) leaves the gap to the printer. Later members are implicitly numbered 1 to 4, so
    /// reordering them changes their values.
    /// </summary>
    public enum PlatenGap
    {
        /// <summary>
        /// Uses the PrinterDefaultSettings key, the same key RollTension.Default uses, so both
        /// enums share one label.
        /// </summary>
        [QUARORIOLabel("Printer Default", ResourceType = typeof(Resources), SearchValue = "PrinterDefaultSettings")]
        Default = 0,

        /// <summary>
        /// Large is 1. The keys from here on follow the PlatenGap_ prefix.
        /// </summary>
        [QUARORIOLabel("Large", ResourceType = typeof(Resources), SearchValue = "PlatenGap_Large")]
        Large,

        [QUARORIOLabel("Medium", ResourceType = typeof(Resources), SearchValue = "PlatenGap_Medium")]
        Medium,

        [QUARORIOLabel("Small", ResourceType = typeof(Resources), SearchValue = "PlatenGap_Small")]
        Small,

        /// <summary>
        /// Minimum is 4, the highest value. A member added after it shifts no existing value.
        /// </summary>
        [QUARORIOLabel("Minimum", ResourceType = typeof(Resources), SearchValue = "PlatenGap_Minimum")]
        Minimum,
    }
}
