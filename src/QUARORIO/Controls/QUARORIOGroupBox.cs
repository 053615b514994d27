using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Group box that can be collapsed to its title line. The title line shows an open/close
    /// glyph, the <see cref="Title"/> and a line to the right edge; a click on it opens or closes
    /// the group. Open, the group is <see cref="FullHeight"/> high.
    /// </summary>
    public class QUARORIOGroupBox : Panel
    {
        #region Constants

        /// <summary>
        /// Height of the title line, which is all that stays visible of a closed group.
        /// </summary>
        private const int HeaderHeight = 22;

        /// <summary>
        /// Left edge of the title text, right of the glyph.
        /// </summary>
        private const int TitleLeft = 20;

        #endregion Constants

        #region Fields

        private string _title = string.Empty;
        private Color _titleColor = Color.FromArgb(0, 70, 185);
        private Color _lineColor = Color.FromArgb(181, 203, 224);
        private Image _openImage;
        private Image _closeImage;
        private bool _open = true;
        private int _fullHeight;
        private bool _changingHeight;

        #endregion Fields

        #region Events

        /// <summary>
        /// Raised when the group was opened or closed.
        /// </summary>
        public event EventHandler<EventArgs> ShowHideChanged;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QUARORIOGroupBox"/> class.
        /// </summary>
        public QUARORIOGroupBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            _fullHeight = Height;
            // The title line's place: callers stack added rows below the group's last child.
            Controls.Add(new Control { Visible = false, Height = 0 });
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the title shown in the title line.
        /// </summary>
        [DefaultValue("")]
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value ?? string.Empty;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the colour of the title.
        /// </summary>
        public Color TitleColor
        {
            get { return _titleColor; }
            set
            {
                _titleColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the colour of the line right of the title.
        /// </summary>
        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                _lineColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the glyph shown while the group is open; a drawn arrow without one.
        /// </summary>
        [DefaultValue(null)]
        public Image OpenImage
        {
            get { return _openImage; }
            set
            {
                _openImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the glyph shown while the group is closed; a drawn arrow without one.
        /// </summary>
        [DefaultValue(null)]
        public Image CloseImage
        {
            get { return _closeImage; }
            set
            {
                _closeImage = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the height of the open group.
        /// </summary>
        public int FullHeight
        {
            get { return _fullHeight; }
            set
            {
                _fullHeight = value;
                if (_open)
                    SetHeight(_fullHeight);
            }
        }

        /// <summary>
        /// Gets or sets whether the group is open (its content visible) or closed to the title line.
        /// </summary>
        [DefaultValue(true)]
        public bool Open
        {
            get { return _open; }
            set
            {
                if (_open == value)
                    return;

                _open = value;
                SetHeight(_open ? _fullHeight : HeaderHeight);
                if (_open)
                    PerformLayout();
                Invalidate();

                if (ShowHideChanged != null)
                    ShowHideChanged(this, EventArgs.Empty);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets the height without taking it as the new <see cref="FullHeight"/>.
        /// </summary>
        private void SetHeight(int height)
        {
            _changingHeight = true;
            try
            {
                Height = height;
            }
            finally
            {
                _changingHeight = false;
            }
        }

        /// <summary>
        /// Rectangle of the open/close glyph.
        /// </summary>
        private Rectangle GlyphBounds
        {
            get
            {
                Image image = _open ? _openImage : _closeImage;
                Size size = image != null ? image.Size : new Size(9, 9);
                return new Rectangle(2 + Math.Max(0, (TitleLeft - 4 - size.Width) / 2), (HeaderHeight - size.Height) / 2, size.Width, size.Height);
            }
        }

        #endregion Methods

        #region Overrides

        /// <summary>
        /// A height set from outside while the group is open becomes its <see cref="FullHeight"/>.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (_open && !_changingHeight)
                _fullHeight = Height;
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// The content is not laid out while the group is closed, so anchored controls keep their
        /// size for the next opening.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (_open)
                base.OnLayout(levent);
        }

        /// <summary>
        /// A click on the title line opens or closes the group.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left && e.Y < HeaderHeight)
                Open = !_open;
        }

        /// <summary>
        /// Draws the title line.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            Rectangle glyph = GlyphBounds;
            Image image = _open ? _openImage : _closeImage;
            if (image != null)
            {
                g.DrawImage(image, glyph);
            }
            else
            {
                Point[] arrow = _open
                    ? new[] { new Point(glyph.Left, glyph.Top + 2), new Point(glyph.Right, glyph.Top + 2), new Point(glyph.Left + glyph.Width / 2, glyph.Bottom - 2) }
                    : new[] { new Point(glyph.Left + 2, glyph.Top), new Point(glyph.Left + 2, glyph.Bottom), new Point(glyph.Right - 2, glyph.Top + glyph.Height / 2) };
                using (Brush brush = new SolidBrush(Enabled ? _titleColor : SystemColors.GrayText))
                    g.FillPolygon(brush, arrow);
            }

            Size titleSize = TextRenderer.MeasureText(g, _title, Font);
            Rectangle titleBounds = new Rectangle(TitleLeft, (HeaderHeight - titleSize.Height) / 2, titleSize.Width, titleSize.Height);
            TextRenderer.DrawText(g, _title, Font, titleBounds, Enabled ? _titleColor : SystemColors.GrayText,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);

            int lineLeft = _title.Length > 0 ? titleBounds.Right + 4 : TitleLeft;
            if (lineLeft < Width - 2)
            {
                using (Pen pen = new Pen(_lineColor))
                    g.DrawLine(pen, lineLeft, HeaderHeight / 2, Width - 2, HeaderHeight / 2);
            }
        }

        #endregion Overrides
    }
}
