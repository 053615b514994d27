using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Flat tool bar button of the tab tool bars. It shows an image and/or a text (see
    /// <see cref="Type"/>), is highlighted while the mouse is over it, drawn pressed while it is
    /// <see cref="Checked"/>, and reports a click to the <see cref="TabActionHandler"/> it was
    /// created with, together with its description and command id.
    /// </summary>
    public class QUARORIOTabButton : Control
    {
        #region Fields

        private readonly TabActionHandler _action;
        private readonly string _id;
        private Image _image;
        private string _description;
        private bool _checked;
        private bool _hover;
        private bool _pressed;
        private bool _isImageTextLeftAligned;
        private ButtonTypeTabCtrl _type = ButtonTypeTabCtrl.CommandButton;
        private TabAlignment _alignment = TabAlignment.Top;
        private readonly ToolTip _toolTip = new ToolTip();

        private Color _activeColorA = Color.FromArgb(131, 150, 166);
        private Color _activeColorB = Color.FromArgb(181, 203, 224);
        private Color _hoverColorA = Color.FromArgb(236, 242, 247);
        private Color _hoverColorB = Color.FromArgb(192, 192, 192);
        private Color _insensitiveColor = Color.LightGray;
        private Color _lineColorA = Color.FromArgb(224, 233, 242);
        private Color _lineColorB = Color.FromArgb(124, 140, 156);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QUARORIOTabButton"/> class.
        /// </summary>
        /// <param name="image">The image of the button, or null.</param>
        /// <param name="description">The description, shown as tool-tip.</param>
        /// <param name="action">Called when the button is clicked.</param>
        public QUARORIOTabButton(Image image, string description, TabActionHandler action)
            : this(image, description, action, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QUARORIOTabButton"/> class.
        /// </summary>
        /// <param name="image">The image of the button, or null.</param>
        /// <param name="description">The description, shown as tool-tip.</param>
        /// <param name="action">Called when the button is clicked.</param>
        /// <param name="id">The command id passed to <paramref name="action"/>.</param>
        public QUARORIOTabButton(Image image, string description, TabActionHandler action, string id)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            // A tool bar button leaves the focus where it is, as the command it runs may work on
            // the selection of the focused list.
            SetStyle(ControlStyles.Selectable, false);
            _image = image;
            _action = action;
            _id = id ?? string.Empty;
            Description = description;
            Size = new Size(25, 25);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the description, shown as tool-tip and passed to the click handler.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                _toolTip.SetToolTip(this, value);
            }
        }

        /// <summary>
        /// Gets or sets the image of the button.
        /// </summary>
        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the button is drawn pressed.
        /// </summary>
        [DefaultValue(false)]
        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets how the button shows its image and text.
        /// </summary>
        public ButtonTypeTabCtrl Type
        {
            get { return _type; }
            set
            {
                _type = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the side of the tool bar the button belongs to; a bottom button has its
        /// light edge at the bottom.
        /// </summary>
        public TabAlignment Alignment
        {
            get { return _alignment; }
            set
            {
                _alignment = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether image and text start at the left edge instead of being centred.
        /// </summary>
        [DefaultValue(false)]
        public bool IsImageTextLeftAligned
        {
            get { return _isImageTextLeftAligned; }
            set
            {
                _isImageTextLeftAligned = value;
                Invalidate();
            }
        }

        /// <summary>Gets or sets the top colour of a pressed button.</summary>
        public Color ActiveColorA { get { return _activeColorA; } set { _activeColorA = value; Invalidate(); } }

        /// <summary>Gets or sets the bottom colour of a pressed button.</summary>
        public Color ActiveColorB { get { return _activeColorB; } set { _activeColorB = value; Invalidate(); } }

        /// <summary>Gets or sets the top colour of a button under the mouse.</summary>
        public Color HoverColorA { get { return _hoverColorA; } set { _hoverColorA = value; Invalidate(); } }

        /// <summary>Gets or sets the bottom colour of a button under the mouse.</summary>
        public Color HoverColorB { get { return _hoverColorB; } set { _hoverColorB = value; Invalidate(); } }

        /// <summary>Gets or sets the text colour of a disabled button.</summary>
        public Color InsensitiveColor { get { return _insensitiveColor; } set { _insensitiveColor = value; Invalidate(); } }

        /// <summary>Gets or sets the colour of the light edge.</summary>
        public Color LineColorA { get { return _lineColorA; } set { _lineColorA = value; Invalidate(); } }

        /// <summary>Gets or sets the colour of the dark edge.</summary>
        public Color LineColorB { get { return _lineColorB; } set { _lineColorB = value; Invalidate(); } }

        /// <summary>
        /// Gets or sets the page this button shows in a <see cref="QUARORIOTabCtrl"/>.
        /// </summary>
        [Browsable(false)]
        public QUARORIOTabPage2 Page { get; set; }

        #endregion Properties

        #region Tab activation

        /// <summary>
        /// Raised when the page of this button is shown or hidden by its tab control.
        /// </summary>
        public event EventHandler<ActivationEventArgs> TabActivated;

        /// <summary>
        /// Gets the description of the button.
        /// </summary>
        public string GetDescr()
        {
            return _description;
        }

        /// <summary>
        /// Shows the button pressed (or not) and reports the activation of its page.
        /// </summary>
        internal void SetActive(bool active)
        {
            Checked = active;
            if (TabActivated != null)
                TabActivated(this, new ActivationEventArgs(active));
        }

        #endregion Tab activation

        #region Overrides

        /// <summary>
        /// Reports the click to the handler the button was created with.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (_action != null)
                _action(this, _description, _id);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hover = false;
            _pressed = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _pressed = true;
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            _hover = _pressed = false;
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            Invalidate();
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Draws background, edges, image and text.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            Rectangle bounds = ClientRectangle;
            if (bounds.Width <= 0 || bounds.Height <= 0)
                return;

            bool active = Enabled && (_checked || _pressed);
            bool hover = Enabled && _hover && !active;
            if (active || hover)
            {
                using (Brush brush = new LinearGradientBrush(bounds, active ? _activeColorA : _hoverColorA, active ? _activeColorB : _hoverColorB, LinearGradientMode.Vertical))
                    g.FillRectangle(brush, bounds);

                Color light = active ? _lineColorB : _lineColorA;
                Color dark = active ? _lineColorA : _lineColorB;
                int lightY = _alignment == TabAlignment.Bottom ? bounds.Bottom - 1 : bounds.Top;
                int darkY = _alignment == TabAlignment.Bottom ? bounds.Top : bounds.Bottom - 1;
                using (Pen pen = new Pen(light))
                {
                    g.DrawLine(pen, bounds.Left, lightY, bounds.Right - 1, lightY);
                    g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
                }
                using (Pen pen = new Pen(dark))
                {
                    g.DrawLine(pen, bounds.Left, darkY, bounds.Right - 1, darkY);
                    g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
                }
            }

            Rectangle content = Rectangle.Inflate(bounds, -2, -2);
            if (_type == ButtonTypeTabCtrl.DropDown && !string.IsNullOrEmpty(Text))
            {
                DrawDropDownArrow(g, new Rectangle(content.Right - 8, content.Top, 8, content.Height));
                content.Width -= 10;
            }

            bool showText = _type != ButtonTypeTabCtrl.IconOnly && _type != ButtonTypeTabCtrl.ImageButton && !string.IsNullOrEmpty(Text);
            Color textColor = Enabled ? ForeColor : _insensitiveColor;

            if (_image != null)
            {
                Size imageSize = _type == ButtonTypeTabCtrl.ImageButton ? content.Size : FitInto(_image.Size, content.Size);
                Size textSize = showText ? TextRenderer.MeasureText(g, Text, Font) : Size.Empty;
                Rectangle imageBounds;
                if (showText && _type == ButtonTypeTabCtrl.Print)
                {
                    int top = content.Top + Math.Max(0, (content.Height - imageSize.Height - textSize.Height) / 2);
                    imageBounds = new Rectangle(content.Left + (content.Width - imageSize.Width) / 2, top, imageSize.Width, imageSize.Height);
                    DrawText(g, new Rectangle(content.Left, imageBounds.Bottom, content.Width, content.Bottom - imageBounds.Bottom), textColor, false);
                }
                else
                {
                    int width = imageSize.Width + (showText ? 4 + textSize.Width : 0);
                    int left = _isImageTextLeftAligned ? content.Left : content.Left + Math.Max(0, (content.Width - width) / 2);
                    imageBounds = new Rectangle(left, content.Top + (content.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
                    if (showText)
                        DrawText(g, new Rectangle(imageBounds.Right + 4, content.Top, content.Right - imageBounds.Right - 4, content.Height), textColor, true);
                }

                if (Enabled)
                    g.DrawImage(_image, imageBounds);
                else
                    ControlPaint.DrawImageDisabled(g, _image, imageBounds.X, imageBounds.Y, BackColor);
            }
            else if (showText)
            {
                DrawText(g, content, textColor, _isImageTextLeftAligned);
            }
        }

        #endregion Overrides

        #region Methods

        private void DrawText(Graphics g, Rectangle bounds, Color color, bool left)
        {
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix
                | (left ? TextFormatFlags.Left : TextFormatFlags.HorizontalCenter);
            TextRenderer.DrawText(g, Text, Font, bounds, color, flags);
        }

        private void DrawDropDownArrow(Graphics g, Rectangle bounds)
        {
            int midX = bounds.Left + bounds.Width / 2;
            int midY = bounds.Top + bounds.Height / 2;
            Point[] arrow = { new Point(midX - 3, midY - 1), new Point(midX + 4, midY - 1), new Point(midX, midY + 3) };
            using (Brush brush = new SolidBrush(Enabled ? ForeColor : _insensitiveColor))
                g.FillPolygon(brush, arrow);
        }

        /// <summary>
        /// The image size, scaled down (keeping its proportions) where it is larger than the room.
        /// </summary>
        private static Size FitInto(Size size, Size room)
        {
            if (size.Width <= room.Width && size.Height <= room.Height)
                return size;
            if (room.Width <= 0 || room.Height <= 0)
                return Size.Empty;
            double scale = Math.Min((double)room.Width / size.Width, (double)room.Height / size.Height);
            return new Size(Math.Max(1, (int)(size.Width * scale)), Math.Max(1, (int)(size.Height * scale)));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _toolTip.Dispose();
            base.Dispose(disposing);
        }

        #endregion Methods
    }
}
