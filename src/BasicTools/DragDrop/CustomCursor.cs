using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BasicTools.DragDrop
{
    /// <summary>
    /// Builds a cursor from a bitmap (the drag picture of a job tile) with the given hot spot.
    /// </summary>
    public static class CustomCursor
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct IconInfo
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo pIconInfo);

        [DllImport("user32.dll")]
        private static extern IntPtr CreateIconIndirect(ref IconInfo icon);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr handle);

        /// <summary>
        /// The bitmap is copied into the cursor, so the caller may dispose it afterwards.
        /// </summary>
        public static Cursor CreateCursor(Bitmap bitmap, int hotSpotX, int hotSpotY)
        {
            IntPtr hIcon = bitmap.GetHicon();
            try
            {
                IconInfo info = new IconInfo();
                GetIconInfo(hIcon, ref info);
                info.xHotspot = hotSpotX;
                info.yHotspot = hotSpotY;
                info.fIcon = false;
                IntPtr hCursor = CreateIconIndirect(ref info);
                DeleteObject(info.hbmMask);
                DeleteObject(info.hbmColor);
                return new Cursor(hCursor);
            }
            catch (DllNotFoundException)
            {
                // Without user32 (Mono) the hot spot cannot be set; the picture itself is kept.
                return new Cursor(hIcon);
            }
            catch (EntryPointNotFoundException)
            {
                return new Cursor(hIcon);
            }
        }
    }
}
