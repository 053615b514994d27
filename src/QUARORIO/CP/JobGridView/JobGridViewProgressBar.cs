using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QUARORIO.CP.JobGridView
{
    /// <summary>
    /// Progress bar of the job grid: a frame filled from the left, in a gradient from
    /// <see cref="StartColor"/> to <see cref="EndColor"/>, by <see cref="Value"/> percent. The grid
    /// rows paint it into their own graphics (<see cref="ForcePaintProgressBar"/>) at
    /// <see cref="ClientRectangle"/>; with <see cref="DisableSelfPaint"/> unset it also paints
    /// itself as a control.
    /// </summary>
    public class JobGridViewProgressBar : Control
    {
        private int _value;
        private Rectangle _clientRectangle = Rectangle.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobGridViewProgressBar"/> class.
        /// </summary>
        public JobGridViewProgressBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            StartColor = Color.FromArgb(0, 211, 40);
            EndColor = Color.Green;
        }

        /// <summary>Gets or sets whether the control does not paint itself.</summary>
        [DefaultValue(false)]
        public bool DisableSelfPaint { get; set; }

        /// <summary>Gets or sets the colour at the left end of the bar.</summary>
        public Color StartColor { get; set; }

        /// <summary>Gets or sets the colour at the right end of the bar.</summary>
        public Color EndColor { get; set; }

        /// <summary>
        /// Gets or sets the progress in percent (0 to 100).
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                _value = Math.Max(0, Math.Min(100, value));
                if (!DisableSelfPaint)
                    Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the rectangle the bar is drawn into; empty means the control's own client
        /// area.
        /// </summary>
        public new Rectangle ClientRectangle
        {
            get { return _clientRectangle.IsEmpty ? base.ClientRectangle : _clientRectangle; }
            set { _clientRectangle = value; }
        }

        /// <summary>
        /// Draws the bar into the given graphics at <see cref="ClientRectangle"/>.
        /// </summary>
        /// <param name="graphics">The graphics to draw into.</param>
        public void ForcePaintProgressBar(Graphics graphics)
        {
            Rectangle bounds = ClientRectangle;
            if (bounds.Width < 3 || bounds.Height < 3)
                return;

            using (Brush background = new SolidBrush(Color.White))
                graphics.FillRectangle(background, bounds);

            int filled = (bounds.Width - 2) * _value / 100;
            if (filled > 0)
            {
                Rectangle bar = new Rectangle(bounds.X + 1, bounds.Y + 1, filled, bounds.Height - 2);
                Rectangle gradient = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 2, bounds.Height - 2);
                using (Brush brush = new LinearGradientBrush(gradient, StartColor, EndColor, LinearGradientMode.Horizontal))
                    graphics.FillRectangle(brush, bar);
            }

            using (Pen frame = new Pen(EndColor))
                graphics.DrawRectangle(frame, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
        }

        /// <summary>
        /// Paints the bar as a control unless <see cref="DisableSelfPaint"/> is set.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!DisableSelfPaint)
                ForcePaintProgressBar(e.Graphics);
        }
    }
}
