/*
 * Holds Win32 message numbers and WM_ACTIVATE state codes as int fields, for comparing against the
 * message value that a window procedure or message filter receives. The values match the Windows
 * headers, so changing one stops that message from being matched.
 */
namespace QUARORIO.CP.Dialogs
{
    class WindowMessages
    {
        internal static int WM_NCACTIVATE = 0x86;
        internal static int WM_LBUTTONDOWN = 0x0201;
        internal static int WM_LBUTTONUP = 0x0202;
        /// <summary>
        /// The WM_CTLCOLOR* values run from 0x0132 to 0x0138. Windows sends them to a parent window
        /// to ask for the colours of a child control of each kind.
        /// </summary>
        internal static int WM_CTLCOLORMSGBOX = 0x0132;
        internal static int WM_CTLCOLOREDIT = 0x0133;
        internal static int WM_CTLCOLORLISTBOX = 0x0134;
        internal static int WM_CTLCOLORBTN = 0x0135;
        internal static int WM_CTLCOLORDLG = 0x0136;
        internal static int WM_CTLCOLORSCROLLBAR = 0x0137;
        internal static int WM_CTLCOLORSTATIC = 0x0138;
        internal static int MN_GETHMENU = 0x01E1;
        /// <summary>
        /// WM_MOUSEFIRST equals WM_MOUSEMOVE, and WM_MOUSELAST equals WM_MBUTTONDBLCLK. A check
        /// such as 0x0200 &lt;= msg &lt;= 0x0209 therefore covers every mouse message listed here;
        /// for example, 0x0204 (right button down) passes.
        /// </summary>
        internal static int WM_MOUSEFIRST = 0x0200;
        internal static int WM_MOUSEMOVE = 0x0200;
        internal static int WM_LBUTTONDBLCLK = 0x0203;
        internal static int WM_RBUTTONDOWN = 0x0204;
        internal static int WM_RBUTTONUP = 0x0205;
        internal static int WM_RBUTTONDBLCLK = 0x0206;
        internal static int WM_MBUTTONDOWN = 0x0207;
        internal static int WM_MBUTTONUP = 0x0208;
        internal static int WM_MBUTTONDBLCLK = 0x0209;
        internal static int WM_MOUSELAST = 0x0209;
        internal static int WM_SETFOCUS = 0x0007;
        internal static int WM_NCHITTEST = 0x0084;
        internal static int WM_NCPAINT = 0x0085;
        internal static int WM_ACTIVATE = 0x0006;
        internal static int WM_MOUSEACTIVATE = 0x0021;
        internal static int WM_DESTROY = 0x0002;
        internal static int WM_MOVE = 0x0003;
        internal static int WM_SIZE = 0x0005;
        /// <summary>
        /// WA_* are not messages but values of the low word of the WM_ACTIVATE wParam: 0 means
        /// deactivated, 1 means activated other than by a click, and 2 means activated by a mouse
        /// click.
        /// </summary>
        internal static int WA_INACTIVE = 0;
        internal static int WA_ACTIVE = 1;
        internal static int WA_CLICKACTIVE = 2;
        internal static int WM_KILLFOCUS = 0x0008;
        internal static int WM_ENABLE = 0x000A;
        internal static int WM_SETREDRAW = 0x000B;
        internal static int WM_SETTEXT = 0x000C;
        internal static int WM_GETTEXT = 0x000D;
        internal static int WM_GETTEXTLENGTH = 0x000E;
        internal static int WM_PAINT = 0x000F;
        internal static int WM_CLOSE = 0x0010;
        /// <summary>
        /// WM_ENTERSIZEMOVE arrives once as a move or resize loop starts. During a drag, WM_SIZING
        /// reports the proposed rectangle before WM_SIZE reports the result.
        /// </summary>
        internal static int WM_ENTERSIZEMOVE = 0x0231;
        internal static int WM_SIZING = 0x0214;
    }
}
