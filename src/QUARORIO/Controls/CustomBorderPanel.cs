using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Panel that draws a border on the chosen sides (<see cref="Borders"/>), in
    /// <see cref="BorderColor"/> and <see cref="BorderWidth"/>.
    /// </summary>
    public class CustomBorderPanel : Panel
    {
        private Color _borderColor = SystemColors.ControlDark;
        private Borders _borders = Borders.Top | Borders.Bottom | Borders.Left | Borders.Right;
        private int _borderWidth = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomBorderPanel"/> class.
        /// </summary>
        public CustomBorderPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        /// <summary>Gets or sets the colour of the border.</summary>
        public Color BorderColor { get { return _borderColor; } set { _borderColor = value; Invalidate(); } }

        /// <summary>Gets or sets the sides with a border.</summary>
        public Borders Borders { get { return _borders; } set { _borders = value; Invalidate(); } }

        /// <summary>Gets or sets the width of the border.</summary>
        [DefaultValue(1)]
        public int BorderWidth { get { return _borderWidth; } set { _borderWidth = value < 0 ? 0 : value; Invalidate(); } }

        /// <summary>
        /// Draws the border.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_borderWidth == 0)
                return;

            using (Brush brush = new SolidBrush(_borderColor))
            {
                if ((_borders & Borders.Top) == Borders.Top)
                    e.Graphics.FillRectangle(brush, 0, 0, Width, _borderWidth);
                if ((_borders & Borders.Bottom) == Borders.Bottom)
                    e.Graphics.FillRectangle(brush, 0, Height - _borderWidth, Width, _borderWidth);
                if ((_borders & Borders.Left) == Borders.Left)
                    e.Graphics.FillRectangle(brush, 0, 0, _borderWidth, Height);
                if ((_borders & Borders.Right) == Borders.Right)
                    e.Graphics.FillRectangle(brush, Width - _borderWidth, 0, _borderWidth, Height);
            }
        }
    }
}
