/*
 * Roll tension levels, each tagged with a QUARORIOLabel that gives display text, the Resources
 * type and a SearchValue key used for its label.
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
    public enum RollTension
    {
        /// <summary>
        /// Only Default has an explicit value; Standard, High and Higher take 1, 2 and 3 by
        /// position, so inserting a member shifts the values after it.
        /// </summary>
        [QUARORIOLabel("Printer Default", ResourceType = typeof(Resources), SearchValue = "PrinterDefaultSettings")]
        Default = 0,

        [QUARORIOLabel("Standard", ResourceType = typeof(Resources), SearchValue = "RollTension_Standard")]
        Standard,

        [QUARORIOLabel("High", ResourceType = typeof(Resources), SearchValue = "RollTension_High")]
        High,

        [QUARORIOLabel("Higher", ResourceType = typeof(Resources), SearchValue = "RollTension_Higher")]
        Higher,
    }
}
