using System;
using System.Windows.Forms;
using System.Drawing;
using BasicTools;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Class that represents a tool tip window.
    /// </summary>
    public class ToolTipWindow : Control
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolTipWindow"/> class.
        /// </summary>
        public ToolTipWindow()
        {
            this.BackColor = SystemColors.Info;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Shows the tool tip window.
        /// </summary>
        public void Show()
        {
            // Reading Handle creates the handle when it is missing, so this check does not see
            // IntPtr.Zero and CreateControl is effectively never reached.
            if (this.Handle.Equals(IntPtr.Zero))
                this.CreateControl();

            // Make this window a top level window and show it
            IntPtr hWnd = Handle;

            // Detaching from any parent is done only while hidden, so a tooltip already on screen
            // is not re-parented on every Show.
            if (!Visible)
                NativeOSCalls.SetParent(hWnd, IntPtr.Zero);

            // 1 is the show command passed to ShowWindow; the window is shown without the Form
            // activation path, so focus stays where it was.
            NativeOSCalls.ShowWindow(hWnd, 1);

            // Update our content
            this.Invalidate();
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets the required creation parameters when the control handle is created.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                // This getter runs every time a handle is created, so these styles apply again
                // after any handle recreation.
                CreateParams param = base.CreateParams;

                // Trick window into not focusing/activating when displayed
                param.ExStyle |= 0x00000080 | 0x00000008 | 0x08000000;  // WS_EX_TOOLWINDOW | WS_EX_TOPMOST | WS_EX_NOACTIVATE;

                // Make it a top level window
                param.Parent = IntPtr.Zero;

                return param;
            }
        }

        #endregion Properties

        #region Overrided methods

        /// <summary>
        /// Called when the control is repainted.
        /// </summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The border is drawn only when there is text, so an empty tooltip shows just its
            // background.
            base.OnPaint(e);

            // Empty text, nothing to do here
            if (string.IsNullOrEmpty(this.Text))
                return;

            // Draw the text
            using (Brush textBrush = new SolidBrush(this.ForeColor))
            {
                // The text is clipped to the client area and wraps inside it; the window size is
                // not adjusted to fit the text.
                e.Graphics.DrawString(this.Text, this.Font, textBrush, this.ClientRectangle);

                // Draw a one-pixel-wide border around the tooltip (in the MS style)
                e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, 0, 0,
                    this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
            }
        }

        #endregion Overrided methods
    }
}
