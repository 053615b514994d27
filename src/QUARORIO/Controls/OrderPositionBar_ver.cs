/*
 * Builds a column of four flat buttons with hand-drawn arrows and turns each click into one of
 * four events. The host subscribes to the events and moves its list entries itself. The host also
 * enables each button as the selection allows, and the enabled state also sets the arrow colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Vertical bar with four buttons that move the selected entry of a list to the top, one up,
    /// one down or to the bottom. Each button raises its own event and can be enabled on its own.
    /// </summary>
    public class OrderPositionBar_ver : UserControl
    {
        #region Events

        /// <summary>
        /// Each event is raised with this control as sender and EventArgs.Empty.
        /// </summary>
        public event EventHandler<EventArgs> GoUpEndButtonEventHandler;
        public event EventHandler<EventArgs> GoUpButtonEventHandler;
        public event EventHandler<EventArgs> GoDownButtonEventHandler;
        public event EventHandler<EventArgs> GoDownEndButtonEventHandler;

        #endregion Events

        #region Fields

        private const int ButtonSize = 23;
        private const int ButtonGap = 2;

        private readonly Button _upEnd = new Button();
        private readonly Button _up = new Button();
        private readonly Button _down = new Button();
        private readonly Button _downEnd = new Button();

        #endregion Fields

        public OrderPositionBar_ver()
        {
            // The array order sets the order from the top: to top, up, down, to bottom.
            Button[] buttons = { _upEnd, _up, _down, _downEnd };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].FlatStyle = FlatStyle.Flat;
                buttons[i].FlatAppearance.BorderColor = Color.FromArgb(181, 203, 224);
                buttons[i].BackColor = Color.White;
                buttons[i].Size = new Size(ButtonSize, ButtonSize);
                // With a 23 pixel button and a 2 pixel gap the buttons sit at y = 0, 25, 50 and
                // 75.
                buttons[i].Location = new Point(0, i * (ButtonSize + ButtonGap));
                buttons[i].TabStop = false;
                buttons[i].Paint += new PaintEventHandler(ButtonPaint);
                buttons[i].Click += new EventHandler(ButtonClick);
                Controls.Add(buttons[i]);
            }
            // Height is 4 * 23 + 3 * 2 = 98 pixels, the bottom edge of the last button.
            Size = new Size(ButtonSize, 4 * ButtonSize + 3 * ButtonGap);
        }

        #region Properties

        public bool ButtonUpEndEnabled
        {
            get { return _upEnd.Enabled; }
            set { _upEnd.Enabled = value; }
        }

        public bool ButtonUpEnabled
        {
            get { return _up.Enabled; }
            set { _up.Enabled = value; }
        }

        public bool ButtonDownEnabled
        {
            get { return _down.Enabled; }
            set { _down.Enabled = value; }
        }

        public bool ButtonDownEndEnabled
        {
            get { return _downEnd.Enabled; }
            set { _downEnd.Enabled = value; }
        }

        /// <summary>
        /// Gets whether all four buttons are enabled; setting it enables or disables all four.
        /// </summary>
        public bool ButtonEnabled
        {
            // True only if all four are enabled; setting the property overwrites each button's own
            // state.
            get { return _upEnd.Enabled && _up.Enabled && _down.Enabled && _downEnd.Enabled; }
            set { _upEnd.Enabled = _up.Enabled = _down.Enabled = _downEnd.Enabled = value; }
        }

        #endregion Properties

        #region Event handlers

        private void ButtonClick(object sender, EventArgs e)
        {
            EventHandler<EventArgs> handler;
            // Matched by reference; any sender other than the first three is taken as the
            // to-bottom button.
            if (sender == _upEnd)
                handler = GoUpEndButtonEventHandler;
            else if (sender == _up)
                handler = GoUpButtonEventHandler;
            else if (sender == _down)
                handler = GoDownButtonEventHandler;
            else
                handler = GoDownEndButtonEventHandler;

            // With no subscriber a click does nothing.
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Draws the arrow of a button: one triangle for a step, a triangle with a bar for the end.
        /// </summary>
        private void ButtonPaint(object sender, PaintEventArgs e)
        {
            Button button = (Button)sender;
            bool up = button == _upEnd || button == _up;
            bool toEnd = button == _upEnd || button == _downEnd;

            int cx = button.ClientSize.Width / 2;
            int cy = button.ClientSize.Height / 2;
            const int half = 5;
            // With a 23 by 23 client area, cx = cy = 11 and half / 2 is 2 by integer division. Up
            // arrows get tip 8 and base 13; down arrows get tip 14 and base 9.
            int tip = up ? cy - half / 2 - 1 : cy + half / 2 + 1;
            int baseY = up ? tip + half : tip - half;
            Point[] triangle = { new Point(cx, tip), new Point(cx - half, baseY), new Point(cx + half, baseY) };

            // The arrow is blue when enabled and gray text colour when disabled.
            using (Brush brush = new SolidBrush(button.Enabled ? Color.FromArgb(0, 70, 185) : SystemColors.GrayText))
            {
                e.Graphics.FillPolygon(brush, triangle);
                if (toEnd)
                {
                    // The 2 pixel bar sits just past the tip: rows 5 to 6 for up with tip 8, rows
                    // 15 to 16 for down with tip 14. It is 11 pixels wide, from cx - 5 to cx + 5.
                    int barY = up ? tip - 3 : tip + 1;
                    e.Graphics.FillRectangle(brush, cx - half, barY, 2 * half + 1, 2);
                }
            }
        }

        #endregion Event handlers
    }
}
