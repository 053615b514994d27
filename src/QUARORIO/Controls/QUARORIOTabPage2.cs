using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Framed page panel: a frame in <see cref="FrameColor"/>, <see cref="FrameMargin"/> pixels
    /// inside the edges, with the content a further <see cref="PageMargin"/> pixels inside the
    /// frame. A <see cref="FuncPanel"/> given to it fills the framed area.
    /// </summary>
    public class QUARORIOTabPage2 : Panel
    {
        private Color _frameColor = Color.FromArgb(181, 203, 224);
        private int _frameMargin = 5;
        private int _pageMargin = 5;
        private Panel _funcPanel;

        /// <summary>
        /// Initializes a new instance of the <see cref="QUARORIOTabPage2"/> class.
        /// </summary>
        public QUARORIOTabPage2()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            UpdatePadding();
        }

        /// <summary>Gets or sets the colour of the frame.</summary>
        public Color FrameColor
        {
            get { return _frameColor; }
            set { _frameColor = value; Invalidate(); }
        }

        /// <summary>Gets or sets the distance of the frame from the edges.</summary>
        [DefaultValue(5)]
        public int FrameMargin
        {
            get { return _frameMargin; }
            set { _frameMargin = value; UpdatePadding(); }
        }

        /// <summary>Gets or sets the distance of the content from the frame.</summary>
        [DefaultValue(5)]
        public int PageMargin
        {
            get { return _pageMargin; }
            set { _pageMargin = value; UpdatePadding(); }
        }

        /// <summary>
        /// Gets or sets the panel shown in the framed area; null for none.
        /// </summary>
        [DefaultValue(null)]
        public Panel FuncPanel
        {
            get { return _funcPanel; }
            set
            {
                if (_funcPanel == value)
                    return;
                if (_funcPanel != null)
                    Controls.Remove(_funcPanel);
                _funcPanel = value;
                if (_funcPanel != null)
                {
                    _funcPanel.Dock = DockStyle.Fill;
                    Controls.Add(_funcPanel);
                }
            }
        }

        private void UpdatePadding()
        {
            Padding = new Padding(_frameMargin + 1 + _pageMargin);
            Invalidate();
        }

        /// <summary>
        /// Draws the frame.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle frame = new Rectangle(_frameMargin, _frameMargin, Width - 2 * _frameMargin - 1, Height - 2 * _frameMargin - 1);
            if (frame.Width <= 0 || frame.Height <= 0)
                return;
            using (Pen pen = new Pen(_frameColor))
                e.Graphics.DrawRectangle(pen, frame);
        }
    }
}
