using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Frame around a row of <see cref="QUARORIOTabButton"/>s on a tab tool bar. Buttons added
    /// with <see cref="AddButton"/> are placed side by side from the left; the frame is drawn in
    /// <see cref="FrameColor"/>, with an inner shadow and a light outer shadow in the padding.
    /// </summary>
    public class QuarorioButtonGroup : Panel
    {
        private Color _frameColor = Color.FromArgb(136, 155, 172);
        private Color _innerShadowColor = Color.FromArgb(124, 140, 156);
        private Color _outerShadowColor = Color.FromArgb(224, 233, 242);

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioButtonGroup"/> class.
        /// </summary>
        public QuarorioButtonGroup()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        /// <summary>Gets or sets the colour of the frame.</summary>
        public Color FrameColor { get { return _frameColor; } set { _frameColor = value; Invalidate(); } }

        /// <summary>Gets or sets the colour of the shadow inside the frame.</summary>
        public Color InnerShadowColor { get { return _innerShadowColor; } set { _innerShadowColor = value; Invalidate(); } }

        /// <summary>Gets or sets the colour of the shadow outside the frame (in the padding).</summary>
        public Color OuterShadowColor { get { return _outerShadowColor; } set { _outerShadowColor = value; Invalidate(); } }

        /// <summary>
        /// Adds a button right of the buttons added before.
        /// </summary>
        /// <param name="button">The button.</param>
        public void AddButton(QUARORIOTabButton button)
        {
            int left = 0;
            foreach (Control control in Controls)
            {
                if (control is QUARORIOTabButton)
                    left = Math.Max(left, control.Right);
            }

            button.Location = new Point(left, 0);
            Controls.Add(button);
            if (AutoSize)
                PerformLayout();
            Invalidate();
        }

        /// <summary>
        /// The buttons side by side, with the padding.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            int width = 0, height = 0;
            foreach (Control control in Controls)
            {
                width = Math.Max(width, control.Right);
                height = Math.Max(height, control.Bottom);
            }
            return new Size(width + Padding.Horizontal, height + Padding.Vertical);
        }

        /// <summary>
        /// Draws the frame and the shadows.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            Rectangle frame = new Rectangle(0, 0, Width - Padding.Right - 1, Height - Padding.Bottom - 1);
            if (frame.Width <= 0 || frame.Height <= 0)
                return;

            using (Pen pen = new Pen(_innerShadowColor))
            {
                g.DrawLine(pen, frame.Left + 1, frame.Top + 1, frame.Right - 1, frame.Top + 1);
                g.DrawLine(pen, frame.Left + 1, frame.Top + 1, frame.Left + 1, frame.Bottom - 1);
            }
            using (Pen pen = new Pen(_outerShadowColor))
            {
                if (Padding.Bottom > 0)
                    g.DrawLine(pen, frame.Left + 1, frame.Bottom + 1, frame.Right + 1, frame.Bottom + 1);
                if (Padding.Right > 0)
                    g.DrawLine(pen, frame.Right + 1, frame.Top + 1, frame.Right + 1, frame.Bottom + 1);
            }
            using (Pen pen = new Pen(_frameColor))
                g.DrawRectangle(pen, frame);
        }

        /// <summary>
        /// The frame is drawn over the buttons' edges again after they were painted.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.Paint += ButtonPainted;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            e.Control.Paint -= ButtonPainted;
            base.OnControlRemoved(e);
        }

        private void ButtonPainted(object sender, PaintEventArgs e)
        {
            Control button = (Control)sender;
            Rectangle frame = new Rectangle(-button.Left, -button.Top, Width - Padding.Right - 1, Height - Padding.Bottom - 1);
            using (Pen pen = new Pen(_frameColor))
                e.Graphics.DrawRectangle(pen, frame);
        }
    }
}
