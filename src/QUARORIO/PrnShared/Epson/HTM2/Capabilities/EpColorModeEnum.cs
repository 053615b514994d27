/*
 * Lists the colour modes as an enum. Each member carries a QUARORIOLabel attribute that pairs a
 * label key, looked up in Properties.Resources, with a SearchValue. No member has an explicit
 * number, so declaration order fixes the values: Color is 0, WhiteOnWhiteOnColor is 10, and the
 * last group runs from RaWM at 11 to CmykWMG at 17.
 */
using QUARORIO.Tools.Attributes;

namespace QUARORIO.PrnShared.Epson.HTM2.Capabilities
{
    /// <summary>
    /// Inserting or reordering members shifts the number of every member after the change, so any
    /// code that keeps or compares the integer values would read a different mode. Adding new
    /// members at the end keeps the existing numbers.
    /// </summary>
    public enum EpColorModeEnum
    {
        /// <summary>
        /// Each label key and SearchValue equal the member name; a new member needs a matching
        /// entry in Resources.
        /// </summary>
        [QUARORIOLabel("Color", ResourceType = typeof(Properties.Resources), SearchValue = "Color")]
        Color,
        [QUARORIOLabel("ColorWhite", ResourceType = typeof(Properties.Resources), SearchValue = "ColorWhite")]
        ColorWhite,
        [QUARORIOLabel("ColorMetallic", ResourceType = typeof(Properties.Resources), SearchValue = "ColorMetallic")]
        ColorMetallic,
        [QUARORIOLabel("ColorOnWhite", ResourceType = typeof(Properties.Resources), SearchValue = "ColorOnWhite")]
        ColorOnWhite,
        [QUARORIOLabel("ColorOnMetallic", ResourceType = typeof(Properties.Resources), SearchValue = "ColorOnMetallic")]
        ColorOnMetallic,
        [QUARORIOLabel("WhiteOnColor", ResourceType = typeof(Properties.Resources), SearchValue = "WhiteOnColor")]
        WhiteOnColor,
        [QUARORIOLabel("MetallicOnColor", ResourceType = typeof(Properties.Resources), SearchValue = "MetallicOnColor")]
        MetallicOnColor,
        [QUARORIOLabel("ColorOnWhiteOnColor", ResourceType = typeof(Properties.Resources), SearchValue = "ColorOnWhiteOnColor")]
        ColorOnWhiteOnColor,
        /// <summary>
        /// ColorOnWhiteOnColorReverse (8) has its own label key and SearchValue, separate from
        /// ColorOnWhiteOnColor (7), so each needs its own resource entry.
        /// </summary>
        [QUARORIOLabel("ColorOnWhiteOnColorReverse", ResourceType = typeof(Properties.Resources), SearchValue = "ColorOnWhiteOnColorReverse")]
        ColorOnWhiteOnColorReverse,
        [QUARORIOLabel("ColorOnWhiteOnWhite", ResourceType = typeof(Properties.Resources), SearchValue = "ColorOnWhiteOnWhite")]
        ColorOnWhiteOnWhite,
        /// <summary>
        /// Matches the pattern used above, only written without spaces around ResourceType.
        /// </summary>
        [QUARORIOLabel("WhiteOnWhiteOnColor",ResourceType=typeof(Properties.Resources), SearchValue = "WhiteOnWhiteOnColor")]
        WhiteOnWhiteOnColor,
        // Colour modes of the SC-S printers (EpHtm2).
        [QUARORIOLabel("RaWM", ResourceType = typeof(Properties.Resources), SearchValue = "RaWM")]
        RaWM,
        [QUARORIOLabel("XbWM", ResourceType = typeof(Properties.Resources), SearchValue = "XbWM")]
        XbWM,
        [QUARORIOLabel("CmyWM", ResourceType = typeof(Properties.Resources), SearchValue = "CmyWM")]
        CmyWM,
        /// <summary>
        /// Cmy (14) and CmyWM (13) are separate members with distinct keys, even though one name is
        /// a prefix of the other.
        /// </summary>
        [QUARORIOLabel("Cmy", ResourceType = typeof(Properties.Resources), SearchValue = "Cmy")]
        Cmy,
        [QUARORIOLabel("ColorfulWMG", ResourceType = typeof(Properties.Resources), SearchValue = "ColorfulWMG")]
        ColorfulWMG,
        [QUARORIOLabel("MonoWM", ResourceType = typeof(Properties.Resources), SearchValue = "MonoWM")]
        MonoWM,
        [QUARORIOLabel("CmykWMG", ResourceType = typeof(Properties.Resources), SearchValue = "CmykWMG")]
        CmykWMG
    }
}
