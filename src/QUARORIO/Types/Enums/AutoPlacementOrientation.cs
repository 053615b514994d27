/*
 * Enumerates placement orientation choices; the first five carry a QUARORIOLabel giving a default
 * English text plus a resource key looked up in Resources.
 */
using QUARORIO.CPTypes.Properties;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Types.Enums
{
    public enum AutoPlacementOrientation
    {
        [QUARORIOLabel("Original", ResourceType = typeof(Resources), SearchValue = "AutoPlacementOrientation_Original")]
        Original,
        [QUARORIOLabel("Keep Current", ResourceType = typeof(Resources), SearchValue = "AutoPlacementOrientation_KeepCurrent")]
        KeepCurrent,
        [QUARORIOLabel("Automatic", ResourceType = typeof(Resources), SearchValue = "AutoPlacementOrientation_Automatic")]
        Automatic,
        [QUARORIOLabel("Portrait", ResourceType = typeof(Resources), SearchValue = "AutoPlacementOrientation_Portrait")]
        Portrait,
        [QUARORIOLabel("Landscape", ResourceType = typeof(Resources), SearchValue = "AutoPlacementOrientation_Landscape")]
        Landscape,
        /// <summary>
        /// From here on there is no QUARORIOLabel, and implicit numbering continues, so TopLeft is
        /// 5 and TopCenter is 9.
        /// </summary>
        TopLeft,
        BottomCenter,
        BottomRight,
        MidCenter,
        TopCenter,
    }
}
