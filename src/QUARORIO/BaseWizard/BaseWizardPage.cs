/*
 * Draws a panel frame with a bold title in a strip at the top and a rectangle around the area
 * below it. Its Padding keeps docked children inside that frame, so every property that changes
 * the strip height or the frame width recalculates the padding. The title text, alignment and
 * frame colour only trigger a repaint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.BaseWizard
{
    /// <summary>
    /// The frame of a wizard page: a title line on top and a border round the content.
    /// </summary>
    public class BaseWizardPage : Panel
    {
        private string _title = string.Empty;
        private ContentAlignment _titleAlign = ContentAlignment.MiddleLeft;
        private int _titleHeight = 30;
        private Color _frameColor = SystemColors.ControlDark;
        private int _frameWidth = 1;

        public BaseWizardPage()
        {
            // ResizeRedraw is needed because the frame and title are laid out from the current
            // size.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            UpdatePadding();
        }

        public string Title
        {
            get { return _title; }
            set { _title = value ?? string.Empty; Invalidate(); }
        }

        public ContentAlignment TitleAlign
        {
            get { return _titleAlign; }
            set { _titleAlign = value; Invalidate(); }
        }

        public int TitleHeight
        {
            get { return _titleHeight; }
            set { _titleHeight = value; UpdatePadding(); }
        }

        public Color FrameColor
        {
            get { return _frameColor; }
            set { _frameColor = value; Invalidate(); }
        }

        public int FrameWidth
        {
            get { return _frameWidth; }
            set { _frameWidth = value; UpdatePadding(); }
        }

        private void UpdatePadding()
        {
            // The top padding covers both the title strip and the frame: with the defaults of 30
            // and 1, this gives Padding(1, 31, 1, 1).
            Padding = new Padding(_frameWidth, _titleHeight + _frameWidth, _frameWidth, _frameWidth);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The title is inset 4 pixels inside the frame on each side: a 300-pixel page with a
            // frame of 1 gets an area starting at x 5 that is 290 wide.
            Rectangle titleArea = new Rectangle(_frameWidth + 4, 0, Width - 2 * _frameWidth - 8, _titleHeight);
            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | ToTextFormat(_titleAlign);
            TextRenderer.DrawText(e.Graphics, _title, new Font(Font, FontStyle.Bold), titleArea, ForeColor, flags);
            if (_frameWidth > 0)
            {
                using (Pen pen = new Pen(_frameColor, _frameWidth))
                {
                    // Inset alignment keeps a wide pen inside the rectangle, which starts at the
                    // bottom of the title strip.
                    pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                    e.Graphics.DrawRectangle(pen, new Rectangle(0, _titleHeight, Width - 1, Height - _titleHeight - 1));
                }
            }
        }

        private static TextFormatFlags ToTextFormat(ContentAlignment align)
        {
            // Only the horizontal part of the alignment is used: the title is always centred
            // vertically, and left alignments add no flag.
            TextFormatFlags flags = TextFormatFlags.VerticalCenter;
            switch (align)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Right;
                    break;
            }
            return flags;
        }
    }
}
