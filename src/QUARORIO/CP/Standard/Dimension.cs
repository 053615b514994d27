/*
 * Lists the color-space dimensions. Each value carries a label attribute with a display text, a
 * resource type and a search value.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CP.Standard
{
    /// <summary>
    /// The Guid attribute fixes the enum's COM identity for interop callers.
    /// </summary>
    [Guid("EB0C1796-47DC-4cc3-96B1-F74F883B59C9")]
    public enum Dimension
    {
        [QUARORIOLabelAttribute("Unknown", ResourceType = typeof(Resources), SearchValue = "Unknown")]
        Unknown = 0,
        [QUARORIOLabelAttribute("Grayscale", ResourceType = typeof(Resources), SearchValue = "Grayscale")]
        Gray = 1,
        [QUARORIOLabelAttribute("RGB Colors", ResourceType = typeof(Resources), SearchValue = "RgbColors")]
        RGB = 3,
        [QUARORIOLabelAttribute("CMYK Colors", ResourceType = typeof(Resources), SearchValue = "CmykColors")]
        CMYK = 4,
        [QUARORIOLabelAttribute("Multi-channel (CMYK + N)", ResourceType = typeof(Resources), SearchValue = "MultiChannel")]
        Multi = 5
    }
}
