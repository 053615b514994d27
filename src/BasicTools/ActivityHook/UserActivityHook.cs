using System;
using System.Windows.Forms;

namespace BasicTools.ActivityHook
{
    /// <summary>
    /// Reports the user's mouse activity in the program's windows: every button press, release,
    /// double click and wheel turn raises OnMouseActivity with the pressed button and the mouse
    /// position in screen coordinates. It listens through an application message filter, so it
    /// sees the messages of this program's UI thread only (no system-wide hook). Only the mouse
    /// is watched; the keyboard flags of Start and Stop have nothing to install.
    /// </summary>
    public class UserActivityHook : IMessageFilter
    {
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;
        private const int WM_RBUTTONDBLCLK = 0x0206;
        private const int WM_MBUTTONDOWN = 0x0207;
        private const int WM_MBUTTONUP = 0x0208;
        private const int WM_MBUTTONDBLCLK = 0x0209;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_NCRBUTTONDOWN = 0x00A4;

        private bool _mouseHookInstalled;

        public event MouseEventHandler OnMouseActivity;

        public void Start(bool installMouseHook, bool installKeyboardHook)
        {
            if (installMouseHook && !_mouseHookInstalled)
            {
                Application.AddMessageFilter(this);
                _mouseHookInstalled = true;
            }
        }

        public void Stop(bool uninstallMouseHook, bool uninstallKeyboardHook, bool throwExceptions)
        {
            if (uninstallMouseHook && _mouseHookInstalled)
            {
                Application.RemoveMessageFilter(this);
                _mouseHookInstalled = false;
            }
        }

        public bool PreFilterMessage(ref Message m)
        {
            MouseButtons button;
            int clicks = 1;
            int delta = 0;
            switch (m.Msg)
            {
                case WM_LBUTTONDOWN:
                case WM_LBUTTONUP:
                case WM_NCLBUTTONDOWN:
                    button = MouseButtons.Left;
                    break;
                case WM_LBUTTONDBLCLK:
                    button = MouseButtons.Left;
                    clicks = 2;
                    break;
                case WM_RBUTTONDOWN:
                case WM_RBUTTONUP:
                case WM_NCRBUTTONDOWN:
                    button = MouseButtons.Right;
                    break;
                case WM_RBUTTONDBLCLK:
                    button = MouseButtons.Right;
                    clicks = 2;
                    break;
                case WM_MBUTTONDOWN:
                case WM_MBUTTONUP:
                    button = MouseButtons.Middle;
                    break;
                case WM_MBUTTONDBLCLK:
                    button = MouseButtons.Middle;
                    clicks = 2;
                    break;
                case WM_MOUSEWHEEL:
                    button = MouseButtons.None;
                    clicks = 0;
                    delta = (short)((m.WParam.ToInt64() >> 16) & 0xFFFF);
                    break;
                default:
                    return false;
            }

            MouseEventHandler handler = OnMouseActivity;
            if (handler != null)
            {
                System.Drawing.Point position = Control.MousePosition;
                handler(this, new MouseEventArgs(button, clicks, position.X, position.Y, delta));
            }
            // The message always goes on to its window.
            return false;
        }
    }
}
