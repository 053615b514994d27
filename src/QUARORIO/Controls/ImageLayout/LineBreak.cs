/*
 * Draws a horizontal dashed marker line across the layout view at a vertical position given in
 * paper units. The position, color, thickness and dash style are plain settable state, with
 * defaults set by the constructor. Draw turns the position into a screen y, and DrawLine builds a
 * pen from the current settings on every call.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QUARORIO.Controls.ImageLayout {
    public class LineBreak {
        private float _position;
        private Color _lineColor;
        private float _lineThickness;
        private DashStyle _dashStyle;

        public float Position {
            get { return _position; }
            set { _position = value; }
        }
        public Color LineColor {
            get { return _lineColor; }
            set { _lineColor = value; }
        }
        public float LineThickness {
            get { return _lineThickness; }
            set { _lineThickness = value; }
        }
        public DashStyle DashStyle {
            get { return _dashStyle; }
            set { _dashStyle = value; }
        }
        
        public LineBreak() {
            InitData();
        }

        private void InitData() {
            _lineColor = Color.FromArgb(255, 0, 100, 255);
            _lineThickness = 1;
            _dashStyle = DashStyle.DashDotDot;
        }

        /// <summary>
        /// Maps the paper-unit position to screen y the same way PaperView places the paper's top
        /// edge (paperOffset - scrollStepY), so the line stays fixed on the paper while scrolling
        /// and zooming. For example, position 100, zoom 1.5, 2 pixels per unit, scroll 50 and
        /// offset 20 give 100 * 1.5 * 2 - 50 + 20 = 270. The x-coordinates ignore horizontal
        /// scroll, and length is used directly as the end x, not as a distance from the start.
        /// </summary>
        public void Draw(Graphics g, float zoomIndex, float scrollStepY, float length, float paperOffset, float pixelPerUnit, bool lineBreakPaperOnly) {
            float y = _position * zoomIndex * pixelPerUnit - scrollStepY + paperOffset;
            float x = 0;
            if (lineBreakPaperOnly) { 
                x = ImageLayoutConstants.PaperOffset;
            }
            else {
                x = 25;
            }
            DrawLine(g, x, y, length, y);
        }

        /// <summary>
        /// Draw a line with the configured color, thickness and dash style.
        /// </summary>
        /// <param name="g">Graphics object.</param>
        /// <param name="x1">First x-coordinate.</param>
        /// <param name="y1">First y-coordinate.</param>
        /// <param name="x2">Second x-coordinate.</param>
        /// <param name="y2">Second y-coordinate.</param>
        private void DrawLine(Graphics g, float x1, float y1, float x2, float y2)
        {
            // The brush and pen are created and disposed on each call, so a change to the color,
            // thickness or dash style shows on the next draw.
            using (SolidBrush sb = new SolidBrush(_lineColor)) {
                using (Pen blackPen = new Pen(sb)) {
                    blackPen.Width = _lineThickness;
                    blackPen.DashStyle = _dashStyle;
                    g.DrawLine(blackPen, x1, y1, x2, y2);
                }
            }
        }
    }
}
