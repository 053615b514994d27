/*
 * Forwards mouse-wheel messages to one panel while the cursor is over it and none of its innermost
 * child controls has focus, so the panel can scroll without being clicked first. The constructor
 * hooks focus events on those innermost controls; their handlers keep the panelHasFocus flag that
 * PreFilterMessage reads before redirecting a wheel message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BasicTools;

namespace QUARORIO.CP.GUIElements
{
    public class ScrollControlMessageFilter : IMessageFilter 
    {
        private Control panel;
        /// <summary>
        /// Set by any hooked control's GotFocus and cleared by any LostFocus, so it reflects the
        /// most recent focus event only.
        /// </summary>
        private bool panelHasFocus = false;
        private int WM_MOUSEWHEEL = 0x020A;
        private bool _enabled = true;
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public ScrollControlMessageFilter(Control panel)
        {
            this.panel = panel;
            AddFocusEvent(panel);
        }

        /// <summary>
        /// Only controls without children get handlers, and containers are recursed into; controls
        /// added after construction get no handlers.
        /// </summary>
        private void AddFocusEvent(Control parentControl)
        {
            foreach (Control control in parentControl.Controls)
            {
                if (control.Controls.Count == 0)
                {
                    control.GotFocus += control_GotFocus;
                    control.LostFocus += control_LostFocus;
                }
                else
                {
                    AddFocusEvent(control);
                }
            }
        }
      
        private void control_GotFocus(object sender, EventArgs e)
        {
            panelHasFocus = true;
        }

        private void control_LostFocus(object sender, EventArgs e)
        {
            panelHasFocus = false;
        }

        /// <summary>
        /// Returning true drops the original message after a copy was sent to the panel; false lets
        /// it continue normally.
        /// </summary>
        public bool PreFilterMessage(ref Message m) 
        {
            if (_enabled)
            {
                if (m.Msg == WM_MOUSEWHEEL && panel.CanFocus && !panelHasFocus)
                {

                    Rectangle screenRectangle = panel.RectangleToScreen(panel.ClientRectangle);
                    // Mouse cursor on control
                    Point p = Cursor.Position;

                    // Strict comparisons leave out the edge pixels: with X=100 and Width=200, only
                    // cursor X values 101 to 299 count as inside.
                    if (p.X > screenRectangle.X && p.X < screenRectangle.X + screenRectangle.Width &&
                       p.Y > screenRectangle.Y && p.Y < screenRectangle.Y + screenRectangle.Height)
                    {

                        // User scrolling with the mouse       
                        NativeOSCalls.SendMessage(panel.Handle, m.Msg, unchecked((int)m.WParam.ToInt64()), unchecked((int)m.LParam.ToInt64()));
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
