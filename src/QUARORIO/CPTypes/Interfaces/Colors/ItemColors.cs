/*
 * Holds shared nullable colors for item borders and interiors in the focus, selected, highlighted
 * and plain light or dark states. Each one is a public static field rather than a constant, so any
 * assignment changes the color for every reader in the process.
 */
namespace QUARORIO.CPTypes.Interfaces.Colors
{
    using global::System.Drawing;
    public static class ItemColors
    {
        public static Color? BorderFocus = Color.FromArgb(223, 233, 242);
        public static Color? InternLight = Color.White;
        public static Color? InternDark = Color.FromArgb(239, 239, 239);
        public static Color? BorderSelected = Color.FromArgb(0, 70, 185);
        public static Color? InternSelected = Color.FromArgb(223, 233, 242);
        public static Color? BorderHilite = Color.FromArgb(223, 233, 242);
        public static Color? InternHilite = Color.FromArgb(243, 246, 251);
    }
}
