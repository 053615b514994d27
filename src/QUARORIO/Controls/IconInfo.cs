using System;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Icon or cursor information as used by the Windows API
    /// </summary>
    public struct IconInfo
    {
        /// <summary>
        /// true means an icon; false means a cursor, and then the hotspot fields apply.
        /// </summary>
        public bool fIcon;
        public int xHotspot;
        public int yHotspot;
        public IntPtr hbmMask;
        public IntPtr hbmColor;
    }
}
