/*
 * Draws a navigation button whose whole look is rendered into an off-screen bitmap, which is
 * copied to the screen on each paint. Property setters and mouse handlers update state fields and
 * pick the gradient colors, font and text color for the Up, Over or Active state. They then call
 * PropertyChangedInvalidating, which marks the bitmap as stale and invalidates. The Paint handler
 * rebuilds the bitmap through SetBackImage only when that mark is set. SetBackImage layers shadow,
 * gradient, edges, picture and text, or draws a flat fill with picture and text in flat mode.
 * While blinking is on, a timer swaps the caption with a red toggle text every 800 ms.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PropertyChangedEventArgs = QUARORIO.Controls.ImageLayout.PropertyChangedEventArgs;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Makes MouseDown the event the Windows Forms designer wires up when the control is
    /// double-clicked. The INavigationButtonControl members are implemented explicitly at the end
    /// of the class.
    /// </summary>
    [System.ComponentModel.DefaultEvent("MouseDown")]
    public class QuarorioNavigationButtonControl : QuarorioBaseControl, INavigationButtonControl
    {
        #region Private Fields

        //variable for multi line text
        bool mMultiLineText = false;

        /// <summary>
        /// True while the button shows the Active look. It is set by IsActive and by a left
        /// MouseDown, and the mouse handlers read it to decide whether hover and leave may change
        /// the look.
        /// </summary>
        private bool _isActive;
        /// <summary>
        /// State last passed to SetTextDesign. The setters for per-state fonts and colors re-apply
        /// it, so the current font and color follow the edit.
        /// </summary>
        private QuarorioControlConstants.ButtonState _buttonState;
        /// <summary>
        /// State last passed to SetOpacity, which the opacity color setters re-apply. It is kept
        /// apart from _buttonState, although every handler here sets both together.
        /// </summary>
        private QuarorioControlConstants.ButtonState _opacityState;

        /// <summary>
        /// Optional image drawn unscaled by DrawPicture. In multi-line mode its right edge also
        /// pushes the text box to the right.
        /// </summary>
        private Bitmap _picture;
        /// <summary>
        /// Custom position, used only for the axes that the centering mode does not compute; see
        /// CalculateObjectLocation.
        /// </summary>
        private Point _pictureLocation;
        private QuarorioControlConstants.Centering _pictureCentering;

        private string _buttonText;
        /// <summary>
        /// Base font assigned through TextFont. It seeds _currentFont until a state change replaces
        /// that with one of the per-state fonts.
        /// </summary>
        private Font _textFont;
        /// <summary>
        /// SetTextDesign copies one of these per-state fonts and colors into _currentFont and
        /// _textColor. If the font for the current state was never assigned, _currentFont becomes
        /// null and DrawText draws nothing.
        /// </summary>
        private Font _textUpFont;
        private Font _textActiveFont;
        private Font _textOverFont;
        /// <summary>
        /// Color normally used for drawing text. SetTextDesign overwrites it on every state change.
        /// </summary>
        private Color _textColor;
        private Color _textUpColor;
        private Color _textActiveColor;
        private Color _textOverColor;
        private Point _textLocation;
        private QuarorioControlConstants.Centering _textCentering;

        private string _tooltip;
        private ToolTip _tooltipControl;

        /// <summary>
        /// Stored and returned only; none of the drawing or event code here reads it.
        /// </summary>
        private UserControl _content;

        private Color _backColor;
        private Color _edgeColorTop;
        private Color _edgeColorBottom;
        /// <summary>
        /// Gradient color pairs for each state. SetOpacity copies one pair into _opacityColorFirst
        /// and _opacityColorSecond, which are the colors DrawOpacity paints with.
        /// </summary>
        private Color _opacityColorUpFirst;
        private Color _opacityColorUpSecond;
        private Color _opacityColorActiveFirst;
        private Color _opacityColorActiveSecond;
        private Color _opacityColorOverFirst;
        private Color _opacityColorOverSecond;

        private Color _opacityColorFirst;
        private Color _opacityColorSecond;
        /// <summary>
        /// Percentage of the face width over which the gradient blends in from each side.
        /// DrawOpacity draws no gradient for values outside 0 to 100.
        /// </summary>
        private double _opacityWidth;
        /// <summary>
        /// Thickness in pixels of the shadow strips on the right and bottom. It also shrinks the
        /// area used for the gradient, the edges and centering.
        /// </summary>
        private int _shadowWidth;
        private Color _shadowOpacColor;
        /// <summary>
        /// When true, the right shadow strip starts square at the top instead of with a diagonal
        /// corner.
        /// </summary>
        private bool _shadowUpperRightFill;

        /// <summary>
        /// Dirty mark, set by PropertyChangedInvalidating and cleared in the Paint handler after
        /// the cached bitmap has been rebuilt.
        /// </summary>
        private bool _propertyChanged = false;
        /// <summary>
        /// Cached rendering of the whole button, sized to the control and rebuilt by SetBackImage,
        /// which disposes the previous bitmap first.
        /// </summary>
        private Bitmap _backImage;
        /// <summary>
        /// Buttons of type Normal keep reacting to hover and leave even while active. Other types
        /// hold the Active look while _isActive is true.
        /// </summary>
        private QuarorioControlConstants.ButtonType _buttonType;
        /// <summary>
        /// Font that DrawText uses; null means no text is drawn.
        /// </summary>
        private Font _currentFont;

        /// <summary>
        /// Backing value of BlinkControl; the timer runs while it is true.
        /// </summary>
        private bool _blinkControl = false;

        /// <summary>
        /// Text shown in red in place of the caption on alternate timer ticks. The setter ignores
        /// null or empty values.
        /// </summary>
        private string _toggleText = "Add Printer";

        /// <summary>
        /// Flips on each timer tick. When true, DrawText draws _toggleText in red.
        /// </summary>
        private bool _toggle = false;

        /// <summary>
        /// When true, SetBackImage draws a solid fill plus picture and text instead of shadow,
        /// gradient and edges, and DrawText uses black.
        /// </summary>
        private bool _flatmode = false;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Blink timer with an 800 ms interval. It is created inside components, so it is disposed
        /// together with them.
        /// </summary>
        private System.Windows.Forms.Timer timer1;

        #endregion

        /// <summary>
        /// Creates the timer and hooks the event handlers first, then sets defaults, then renders
        /// the first bitmap. InitData must run before SetBackImage because drawing reads the colors
        /// and widths it sets.
        /// </summary>
        public QuarorioNavigationButtonControl() : base()
        {
            InitializeComponent();

            InitData();

            SetBackImage();
        }

        private void InitData()
        {
            // User painting with double buffering avoids flicker while the cached image is copied.
            // Support for transparent back colors lets the default Transparent BackColor be used.
            SetStyle(ControlStyles.UserPaint |
                 ControlStyles.SupportsTransparentBackColor |
                 ControlStyles.AllPaintingInWmPaint |
                 ControlStyles.DoubleBuffer, true);

            _backColor = Color.Transparent;
            _isActive = false;
            _opacityState = QuarorioControlConstants.ButtonState.Up;
            _buttonState = QuarorioControlConstants.ButtonState.Up;
            
            _edgeColorTop = QuarorioControlConstants.NavigationButtonEdgeColorTop;
            _edgeColorBottom = QuarorioControlConstants.NavigationButtonEdgeColorBottom;
            // Starts with the Up pair, matching the Up state set above.
            _opacityColorFirst = QuarorioControlConstants.NavigationButtonOpacityColorUpFirst;
            _opacityColorSecond = QuarorioControlConstants.NavigationButtonOpacityColorUpSecond;
            _opacityColorUpFirst = QuarorioControlConstants.NavigationButtonOpacityColorUpFirst;
            _opacityColorUpSecond = QuarorioControlConstants.NavigationButtonOpacityColorUpSecond;
            _opacityColorActiveFirst = QuarorioControlConstants.NavigationButtonOpacityColorActiveFirst;
            _opacityColorActiveSecond = QuarorioControlConstants.NavigationButtonOpacityColorActiveSecond;
            _opacityColorOverFirst = QuarorioControlConstants.NavigationButtonOpacityColorOverFirst;
            _opacityColorOverSecond = QuarorioControlConstants.NavigationButtonOpacityColorOverSecond;
            // With 18 percent the blend positions become 0, 0.18, 0.82 and 1, so the second color
            // reaches full strength 18 percent in from each side.
            _opacityWidth = 18f;

            _pictureLocation = new Point(0, 0);
            _pictureCentering = QuarorioControlConstants.Centering.Center;

            _shadowOpacColor = QuarorioControlConstants.NavigationButtonShadowOpacColor;
            _shadowWidth = 6;
            _shadowUpperRightFill = false;
            _textLocation = new Point(0, 0);
            _textCentering = QuarorioControlConstants.Centering.Center;
            _textColor = QuarorioControlConstants.NavigationButtonTextColor;
            // Assigned through the property so _currentFont is set as well and the cached bitmap
            // is marked stale.
            TextFont = QuarorioControlConstants.CreateNavigationButtonTextFont();
            _tooltip = null;
            // Created here rather than in InitializeComponent, so it is not part of components and
            // PrivateDispose is what releases it.
            _tooltipControl = new ToolTip();
            _content = null;
        }

        #region Private Methods

        /// <summary>
        /// Draw shadow in current graphics surface
        /// </summary>
        /// <param name="g">Graphics</param>
        private void DrawShadow(Graphics g)
        {
            // Draws nothing when the control has no area, the shadow width is zero or negative, or
            // no shadow color is set.
            if (this.Width > 0 &&
                this.Height > 0 &&
                _shadowWidth > 0 &&
                !_shadowOpacColor.IsEmpty)
            {

                SizeF cornerSize = new SizeF(_shadowWidth, _shadowWidth);
                // Example: Width 200, Height 50 and shadow 6 give topRight (193, 0), botLeft (0,
                // 43) and botRight (193, 43).
                PointF topRight = new PointF(this.Width - _shadowWidth - 1, 0);
                PointF botLeft = new PointF(0, this.Height - _shadowWidth - 1);
                PointF botRight = new PointF(topRight.X, botLeft.Y);

                PointF[] targetFilledTRightShadowPoints = null;

                // With the example numbers the right strip is (193,0), (193,43), (199,49), then
                // (199,0) for a square top here or (199,6) for a slanted top below.
                if (_shadowUpperRightFill == true)
                {
                    targetFilledTRightShadowPoints = new PointF[]{topRight,
                                                            botRight, 
                                                            PointF.Add(botRight,cornerSize),
                                                            PointF.Add(topRight, new SizeF(_shadowWidth, 0))};
                }
                else
                {
                    targetFilledTRightShadowPoints = new PointF[]{topRight, 
                                                            botRight, 
                                                            PointF.Add(botRight,cornerSize),
                                                            PointF.Add(topRight, cornerSize)};
                }

                // Bottom strip: (0,43), (193,43), (199,49), (6,49). Both strips share the diagonal
                // edge at the bottom right corner.
                PointF[] targetFilledBotShadowPoints = new PointF[]{botLeft,
                                                            botRight, 
                                                            PointF.Add(botRight,cornerSize),
                                                            PointF.Add(botLeft, cornerSize)};

                // Horizontal fade from the shadow color at the strip's inner edge to transparent,
                // shadowWidth pixels to the right.
                using (LinearGradientBrush brush = new LinearGradientBrush(topRight,
                                                 PointF.Add(topRight, new SizeF(_shadowWidth, 0)),
                                                 _shadowOpacColor,
                                                 Color.Transparent))
                {
                    brush.GammaCorrection = true;
                    g.FillPolygon(brush, targetFilledTRightShadowPoints);
                }

                // Same fade, but vertical, running downwards from the bottom edge of the face.
                using (LinearGradientBrush brush = new LinearGradientBrush(botLeft,
                                                 PointF.Add(botLeft, new SizeF(0, _shadowWidth)),
                                                 _shadowOpacColor,
                                                 Color.Transparent))
                {
                    brush.GammaCorrection = true;
                    g.FillPolygon(brush, targetFilledBotShadowPoints);
                }
            }
        }

        /// <summary>
        /// Draw smooth Opacity in current graphics surface
        /// </summary>
        /// <param name="g">Graphics</param>
        private void DrawOpacity(Graphics g)
        {
            // Requires the control to be larger than the shadow in both directions, the width
            // percentage to lie within 0 to 100, and both gradient colors to be set.
            if (this.Width > 0 &&
                this.Height > 0 &&
                this.Width > _shadowWidth &&
                this.Height > _shadowWidth &&
                _opacityWidth <= 100d &&
                _opacityWidth >= 0d &&
                !_opacityColorFirst.IsEmpty &&
                !_opacityColorSecond.IsEmpty)
            {
                // Covers the face only and leaves the shadow strips untouched; a 200 by 50 control
                // with shadow 6 gives a 194 by 44 area.
                RectangleF opacityBounds = new RectangleF(0, 0,this.Width - _shadowWidth, this.Height - _shadowWidth);
                // Angle 0 makes the gradient horizontal, running from the first color on the left
                // to the second on the right before the blend is applied.
                using (LinearGradientBrush brush = new LinearGradientBrush(opacityBounds,
                                                _opacityColorFirst,
                                                _opacityColorSecond,
                                                0f,
                                                false))
                {
                    Blend blend = new Blend();
                    // Factors 0, 1, 1, 0 turn the two-color gradient into the first color at both
                    // sides and the second color across the middle. With width 18, the middle band
                    // runs from 18 to 82 percent of the face.
                    blend.Positions = new float[] { 0.0f, (float)(_opacityWidth / 100d), (float)(1d - (_opacityWidth / 100d)), 1.0f };
                    blend.Factors = new float[] { 0.0f, 1.0f, 1.0f, 0.0f };
                    brush.Blend = blend;
                    g.FillRectangle(brush, opacityBounds);
                }
            }
        }

        /// <summary>
        /// Draw Edges in current graphics surface
        /// </summary>
        /// <param name="g">Graphics</param>
        private void DrawEdges(Graphics g)
        {
            if (this.Width > 0 && 
                this.Height >0 && 
                !_edgeColorTop.IsEmpty &&
                !_edgeColorBottom.IsEmpty)
            {
                // The edges end at the face's right edge. With 200 by 50 and shadow 6, the top
                // line runs from (0,0) to (193,0) and the bottom line lies at y 43.
                float bottom = this.Height - _shadowWidth - 1;
                float right = this.Width - _shadowWidth - 1;

                using (Pen penTop = new Pen(_edgeColorTop, 1))
                {
                    g.DrawLine(penTop, new PointF(0, 0), new PointF(right, 0));
                }

                using (Pen penBottom = new Pen(_edgeColorBottom, 1))
                {
                    g.DrawLine(penBottom, new PointF(0, bottom), new PointF(right, bottom));
                }
            }
        }

        /// <summary>
        /// Draw picture in current graphics surface
        /// </summary>
        /// <param name="g">Graphics</param>
        private void DrawPicture(Graphics g)
        {
            if (_picture != null)
            {
                // Position comes from the centering rules. DrawImageUnscaled keeps the bitmap at
                // its own size, so parts beyond the cached image are cut off.
                Point pictureLocation = CalculateObjectLocation(_picture.Width,
                                                            _picture.Height,
                                                            _pictureLocation,
                                                            _pictureCentering);

                g.DrawImageUnscaled(_picture, pictureLocation);
            }
        }

        /// <summary>
        /// Draw text in current graphics surface
        /// </summary>
        /// <param name="g">Graphics</param>
        private void DrawText(Graphics g)
        {
            // Chooses what to draw: the caption in the state color, black in flat mode, or, on
            // blinking ticks, the toggle text in red, which wins over both.
            string text = _buttonText;
            Color textColor = _textColor;
            if (_flatmode)
                textColor = Color.Black;
            if (_toggle == true)
            {
                text = _toggleText;
                textColor = Color.Red;
            }
            SizeF textSize = SizeF.Empty;

            // Measures only when there is text, a current font and a set _textColor. If the size
            // stays empty, nothing is drawn.
            if (!string.IsNullOrEmpty(text) && 
                _currentFont != null &&
                !_textColor.IsEmpty)
            {
                textSize = g.MeasureString(text, _currentFont);
            }

            if (!textSize.IsEmpty)
            {
                // Truncates the measured size to whole pixels before centering.
                Size textSizeToSize = textSize.ToSize();

                Point textLocation = CalculateObjectLocation(textSizeToSize.Width,
                                                            textSizeToSize.Height,
                                                            _textLocation,
                                                            _textCentering);
                PointF targetTextLocation = new PointF(textLocation.X,
                                                       textLocation.Y);

                using (SolidBrush brush = new SolidBrush(textColor))
                {
                    // 28.09.2012 Recalculated TextLocation and TextSize if Multiline option 
                    // is enabled by some properties
                    if (this.mMultiLineText == true)
                    {
                        // Multi-line mode ignores TextLocation and TextCentering and lays the text
                        // into a box to the right of the picture, wrapping within that box.
                        float x = 0;
                        
                        if (this._picture != null)
                        {
                            Point pictureLocation = CalculateObjectLocation(
                                this._picture.Width, this._picture.Height,
                                    this._pictureLocation, this._pictureCentering);
                            PointF pictureTargetLocation = new PointF(pictureLocation.X, pictureLocation.Y);
                            
                            // Text starts 5 pixels after the picture's right edge; a 32 pixel
                            // picture at x 81 gives x 118.
                            x = pictureTargetLocation.X + this._picture.Width + 5;
                        }

                        float y = 5;
                        // The box fills the rest of the face, minus 5 pixel margins. For a 200 by
                        // 50 control with shadow 6 and x 118, it is 71 wide and 34 high, starting
                        // at y 5.
                        float width = this.Width - x - this.ShadowWidth - 5;
                        float height = this.Height - this.ShadowWidth - 10;

                        RectangleF mlsLocation = new RectangleF(x, y, width, height);

                        using (StringFormat stringFormat = new StringFormat())
                        {
                            // Left-aligned and centered vertically in the box; DrawString with a
                            // rectangle wraps lines to the box width.
                            stringFormat.Alignment = StringAlignment.Near;
                            stringFormat.LineAlignment = StringAlignment.Center;
                            g.DrawString(text, _currentFont, brush, mlsLocation, stringFormat);
                        } // using
                    } // mMultiLineText is enabled
                    else
                    {
                        // Single-line mode draws at the computed point without wrapping; real line
                        // breaks produced by FormatResourceString still start new lines.
                        g.DrawString(text, _currentFont, brush, targetTextLocation.X, targetTextLocation.Y);
                    }
                }
            }
        }  

        /// <summary>
        /// Set the new background image
        /// </summary>
        private void SetBackImage()
        {
            // With zero width or height nothing is rebuilt, and any existing bitmap is kept as it
            // is.
            if (this.Width > 0 && this.Height > 0)
            {
                if (_backImage != null)
                {
                    _backImage.Dispose();
                }

                // A new bitmap starts fully transparent, so anything not drawn below stays
                // transparent in the cached image.
                _backImage = new Bitmap(this.Width, this.Height);

                using (Graphics g = Graphics.FromImage(_backImage))
                {
                    // Layer order matters: shadow first, then the gradient over the face, edges on
                    // top of the gradient, and picture and text last so nothing covers them.
                    if( ! _flatmode )
                    {
                        DrawShadow(g);
                        DrawOpacity(g);
                        DrawEdges(g);
                        DrawPicture(g);
                        DrawText(g);

                        // A disabled button gets a light gray wash with alpha 150 over everything,
                        // including the text already drawn.
                        if (!Enabled)
                        {
                            using (SolidBrush filler = new SolidBrush(Color.FromArgb(150, Color.LightGray)))
                            {
                                g.FillRectangle(filler, this.ClientRectangle);
                            }
                        }
                    }
                    else
                    {
                        // Flat mode uses an opaque fill, WhiteSmoke when active and LightGray
                        // otherwise, followed only by picture and text.
                        if( _isActive )
                        {
                            using (SolidBrush filler = new SolidBrush(Color.FromArgb(Color.WhiteSmoke.R, Color.WhiteSmoke.G, Color.WhiteSmoke.B)))
                            {
                                g.FillRectangle(filler, this.ClientRectangle);
                            }
                        }
                        else
                        {
                            using (SolidBrush filler = new SolidBrush(Color.FromArgb(Color.LightGray.R, Color.LightGray.G, Color.LightGray.B)))
                            {
                                g.FillRectangle(filler, this.ClientRectangle);
                            }
                        }
                        DrawPicture(g);
                        DrawText(g);
                    }
                }
            }
        }

        /// <summary>
        /// Calculate a object location
        /// </summary>
        /// <param name="width">object width</param>
        /// <param name="height">object height</param>
        /// <param name="customLocation">object custom location</param>
        /// <param name="centering">object centering</param>
        /// <returns>object location</returns>
        private Point CalculateObjectLocation(int width,
                                                int height,
                                                Point customLocation,
                                                QuarorioControlConstants.Centering centering)
        {
            //The target object point
            Point targetLocation = Point.Empty;

            //The user/auto object location
            Point objectPoint = Point.Empty;

            //The non calculable x value (width - shadowWidth - objectWidth) / 2
            int refXValue = (this.Width - _shadowWidth - width) / 2;

            //The non calculable y value (height - shadowWidth - objectHeight) / 2
            int refYValue = (this.Height - _shadowWidth - height) / 2;

            //Calculale the object location
            switch (centering)
            {
                // Centers within the face, not the whole control. Width 200, Height 50, shadow 6
                // and a 32 by 32 object give (81, 6); an object larger than the face gets negative
                // values.
                case QuarorioControlConstants.Centering.Center:
                    //used to calculate the exactly center for the current x and y value (divided by 2)
                    objectPoint = new Point(refXValue, refYValue);
                    break;
                // Centers horizontally and takes Y from the custom location, or 0 when that
                // location is (0,0).
                case QuarorioControlConstants.Centering.Horizontal:
                    //used to calculate the exactly center for x value
                    int yValue = customLocation.IsEmpty ? 0 : customLocation.Y;
                    objectPoint = new Point(refXValue, yValue);
                    break;
                // Centers vertically and takes X from the custom location, or 0 when that location
                // is (0,0).
                case QuarorioControlConstants.Centering.Vertical:
                    //used to calculate the exactly center for y value
                    int xValue = customLocation.IsEmpty ? 0 : customLocation.X;
                    objectPoint = new Point(xValue, refYValue); ;
                    break;
                // Without centering, the custom location is used exactly as given.
                case QuarorioControlConstants.Centering.None:
                default:
                    objectPoint = customLocation;
                    break;
            }

            if (!objectPoint.IsEmpty)
            {
                targetLocation = objectPoint;
            }

            return targetLocation;
        }
        
        /// <summary>
        /// Set opacity control
        /// </summary>
        /// <param name="state">
        /// Button State
        /// </param>
        private void SetOpacity(QuarorioControlConstants.ButtonState state)
        {
            // Only records the state and selects colors. The caller still has to call
            // PropertyChangedInvalidating for the change to be drawn.
            _opacityState = state;

            // Any state value other than these three leaves the current colors as they are.
            switch (_opacityState)
            {
                case QuarorioControlConstants.ButtonState.Up:
                    _opacityColorFirst = _opacityColorUpFirst;
                    _opacityColorSecond = _opacityColorUpSecond;
                    break;
                case QuarorioControlConstants.ButtonState.Active:
                    _opacityColorFirst = _opacityColorActiveFirst;
                    _opacityColorSecond = _opacityColorActiveSecond;
                    break;
                case QuarorioControlConstants.ButtonState.Over:
                    _opacityColorFirst = _opacityColorOverFirst;
                    _opacityColorSecond = _opacityColorOverSecond;
                    break;
            }
        }

        /// <summary>
        /// Set text design
        /// </summary>
        /// <param name="state">
        /// Button State
        /// </param>
        private void SetTextDesign(QuarorioControlConstants.ButtonState state)
        {
            _buttonState = state;

            // The Enabled check happens here, when the state changes. OnEnabledChanged only
            // redraws, so font and color chosen earlier stay until the next call of this method.
            if (this.Enabled)
            {
                switch (_buttonState)
                {
                    case QuarorioControlConstants.ButtonState.Up:
                        _currentFont = _textUpFont;
                        _textColor = _textUpColor;
                        break;
                    case QuarorioControlConstants.ButtonState.Active:
                        _currentFont = _textActiveFont;
                        _textColor = _textActiveColor;
                        break;
                    case QuarorioControlConstants.ButtonState.Over:
                        _currentFont = _textOverFont;
                        _textColor = _textOverColor;
                        break;
                }
            }
            else
            {
                _currentFont = _textUpFont;
                _textColor = Color.Gray;
            }
        }

        #endregion

        #region Public Properties

        public bool BlinkControl
        {
            get
            {
                return _blinkControl;
            }
            // Turning blinking on starts the timer, whose ticks do the redrawing. Turning it off
            // stops the timer, clears the toggle so the caption shows again, and redraws at once.
            set
            {
                _blinkControl = value;
                if (_blinkControl == true)
                {
                    timer1.Start();
                }
                else
                {
                    timer1.Stop();
                    _toggle = false;
                    SetBackImage();
                    Invalidate(); //OnPaint() is also called
                }
            }
        }

        public string ToggleText
        {
            get
            {
                return _toggleText;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _toggleText = value;
                    PropertyChangedInvalidating();
                }
            }
        }

        /// <summary>
        /// Gets or sets indication if button is in active state. In active state 
        /// button displayes down state and has own hover. 
        /// Used for different approach to usual button.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // Always re-applies the look and redraws, even if the value is unchanged.
                // PropertyChanged fires only on a real change and carries the old and new value.
                bool oldValue = _isActive;
                _isActive = value;

                if (_isActive)
                {
                    SetOpacity(QuarorioControlConstants.ButtonState.Active);
                    SetTextDesign(QuarorioControlConstants.ButtonState.Active);
                }
                else
                {
                    SetOpacity(QuarorioControlConstants.ButtonState.Up);
                    SetTextDesign(QuarorioControlConstants.ButtonState.Up);
                }

                if (oldValue != value)
                {
                    OnPropertyChanged(new PropertyChangedEventArgs("IsActive", oldValue, value));
                }

                PropertyChangedInvalidating();
            }
        }

        public Bitmap Picture
        {
            get
            {
                return _picture;
            }
            set
            {
                _picture = value;

                PropertyChangedInvalidating();
            }
        }

        public Point PictureLocation
        {
            get
            {
                return _pictureLocation;
            }
            set
            {
                _pictureLocation = value;

                PropertyChangedInvalidating();
            }
        }

        public QuarorioControlConstants.Centering PictureCentering
        {
            get
            {
                return _pictureCentering;
            }
            set
            {
                _pictureCentering = value;

                PropertyChangedInvalidating();
            }
        }

        public string ButtonText
        {
            get
            {
                return _buttonText;
            }
            set
            {
                // Null or empty values are stored unchanged. For other values, a backslash
                // followed by n or r becomes a real line feed or carriage return.
                _buttonText = value;

                if (!String.IsNullOrEmpty(value))
                {
                    _buttonText = FormatResourceString(value);
                }

                PropertyChangedInvalidating();
            }
        }

        public Font TextFont
        {
            get
            {
                return _textFont;
            }
            set
            {
                // Also makes this font the current one right away. Assigning a different font
                // disposes the old one, so the control owns every font it is given, and that font
                // should not be used elsewhere afterwards. Assigning the same font again does
                // nothing.
                if (_currentFont != value)
                {
                    _currentFont = value;
                }

                if (_textFont != value)
                {
                    if (_textFont != null)
                    {
                        _textFont.Dispose();
                    }

                    _textFont = value;

                    PropertyChangedInvalidating();
                }
            }
        }

        public Font TextUpFont
        {
            get
            {
                return _textUpFont;
            }
            set
            {
                // Same ownership rule as TextFont. The current state is re-applied, so a change to
                // the font in use shows at once.
                if (_textUpFont != value)
                {
                    if (_textUpFont != null)
                    {
                        _textUpFont.Dispose();
                    }

                    _textUpFont = value;

                    SetTextDesign(_buttonState);

                    PropertyChangedInvalidating();
                }
            }
        }

        public Font TextActiveFont
        {
            get
            {
                return _textActiveFont;
            }
            set
            {
                // Same ownership and re-apply rules as TextUpFont, for the Active state.
                if (_textActiveFont != value)
                {
                    if (_textActiveFont != null)
                    {
                        _textActiveFont.Dispose();
                    }

                    _textActiveFont = value;

                    SetTextDesign(_buttonState);

                    PropertyChangedInvalidating();
                }
            }
        }

        public Font TextOverFont
        {
            get
            {
                return _textOverFont;
            }
            set
            {
                // Same ownership and re-apply rules as TextUpFont, for the Over state.
                if (_textOverFont != value)
                {
                    if (_textOverFont != null)
                    {
                        _textOverFont.Dispose();
                    }

                    _textOverFont = value;

                    SetTextDesign(_buttonState);

                    PropertyChangedInvalidating();
                }
            }
        }

        public Color TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                // Affects the drawn color only until the next hover, press or leave, because
                // SetTextDesign then replaces _textColor.
                _textColor = value;

                PropertyChangedInvalidating();
            }
        }

        public Color TextUpColor
        {
            get
            {
                return _textUpColor;
            }
            set
            {
                _textUpColor = value;

                // Re-applies the current state, so the edit is visible at once if the Up state is
                // showing.
                SetTextDesign(_buttonState);

                PropertyChangedInvalidating();
            }
        }

        public Color TextActiveColor
        {
            get
            {
                return _textActiveColor;
            }
            set
            {
                _textActiveColor = value;

                // Re-applies the current state, so the edit is visible at once if the Active state
                // is showing.
                SetTextDesign(_buttonState);

                PropertyChangedInvalidating();
            }
        }

        public Color TextOverColor
        {
            get
            {
                return _textOverColor;
            }
            set
            {
                _textOverColor = value;

                // Re-applies the current state, so the edit is visible at once if the Over state
                // is showing.
                SetTextDesign(_buttonState);

                PropertyChangedInvalidating();
            }
        }

        public Point TextLocation
        {
            get
            {
                return _textLocation;
            }
            set
            {
                _textLocation = value;

                PropertyChangedInvalidating();
            }
        }

        public QuarorioControlConstants.Centering TextCentering
        {
            get
            {
                return _textCentering;
            }
            set
            {
                _textCentering = value;

                PropertyChangedInvalidating();
            }
        }

        public bool MultiLineText
        {
            get
            {
                return this.mMultiLineText;
            }
            set
            {
                // Switches DrawText between point placement and the wrapping box laid out beside
                // the picture.
                mMultiLineText = value;

                PropertyChangedInvalidating();
            }
        }

        public string Tooltip
        {
            get
            {
                return _tooltip;
            }
            // Null or empty values are stored but not passed to the ToolTip component, so text
            // registered earlier stays in place.
            set
            {
                _tooltip = value;

                if (!String.IsNullOrEmpty(value))
                {
                    _tooltip = FormatResourceString(value);
                    _tooltipControl.SetToolTip(this, _tooltip);
                }

                PropertyChangedInvalidating();
            }
        }

        /// <summary>
        /// Exposes the component so callers can adjust its settings. PrivateDispose disposes it
        /// together with this control.
        /// </summary>
        public ToolTip TooltipControl
        {
            get
            {
                return _tooltipControl;
            }
        }

        public UserControl Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;

                PropertyChangedInvalidating();
            }
        }

        /// <summary>
        /// Shown as read-only in the property grid. The value is kept in the field instead of being
        /// passed to the base control, and a redraw follows.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public override Color BackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                _backColor = value;
                PropertyChangedInvalidating();
            }
        }

        public Color EdgeColorTop
        {
            get
            {
                return _edgeColorTop;
            }
            set
            {
                _edgeColorTop = value;

                PropertyChangedInvalidating();
            }
        }

        public Color EdgeColorBottom
        {
            get
            {
                return _edgeColorBottom;
            }
            set
            {
                _edgeColorBottom = value;

                PropertyChangedInvalidating();
            }
        }

        public Color OpacityColorUpFirst
        {
            get
            {
                return _opacityColorUpFirst;
            }
            set
            {
                // Re-applies the state that is showing, so editing a pair for another state shows
                // only once that state is entered.
                _opacityColorUpFirst = value;

                SetOpacity(_opacityState);

                PropertyChangedInvalidating();
            }
        }

        public Color OpacityColorUpSecond
        {
            get
            {
                return _opacityColorUpSecond;
            }
            set
            {
                _opacityColorUpSecond = value;

                SetOpacity(_opacityState);

                PropertyChangedInvalidating();
            }
        }

        public Color OpacityColorActiveFirst
        {
            get
            {
                return _opacityColorActiveFirst;
            }
            set
            {
                _opacityColorActiveFirst = value;

                SetOpacity(_opacityState);

                PropertyChangedInvalidating();
            }
        }

        public Color OpacityColorActiveSecond
        {
            get
            {
                return _opacityColorActiveSecond;
            }
            set
            {
                _opacityColorActiveSecond = value;

                SetOpacity(_opacityState);

                PropertyChangedInvalidating();
            }
        }

        public Color OpacityColorOverFirst
        {
            get
            {
                return _opacityColorOverFirst;
            }
            set
            {
                _opacityColorOverFirst = value;

                SetOpacity(_opacityState);

                PropertyChangedInvalidating();
            }
        }

        public Color OpacityColorOverSecond
        {
            get
            {
                return _opacityColorOverSecond;
            }
            set
            {
                _opacityColorOverSecond = value;

                SetOpacity(_opacityState);

                PropertyChangedInvalidating();
            }
        }

        public double OpacityWidth
        {
            get
            {
                return _opacityWidth;
            }
            set
            {
                // Not range-checked here; DrawOpacity simply draws no gradient for values outside
                // 0 to 100.
                _opacityWidth = value;

                PropertyChangedInvalidating();
            }
        }

        public int ShadowWidth
        {
            get
            {
                return _shadowWidth;
            }
            set
            {
                // Changes the face size, the edge positions and the centering as well as the
                // shadow.
                _shadowWidth = value;

                PropertyChangedInvalidating();
            }
        }

        public Color ShadowOpacColor
        {
            get
            {
                return _shadowOpacColor;
            }
            set
            {
                _shadowOpacColor = value;

                PropertyChangedInvalidating();
            }
        }

        public bool ShadowUpperRightFill
        {
            get
            {
                return _shadowUpperRightFill;
            }
            set
            {
                // Picks between the square and slanted top of the right shadow strip in
                // DrawShadow.
                _shadowUpperRightFill = value;

                PropertyChangedInvalidating();
            }
        }

        public QuarorioControlConstants.ButtonType ButtonType
        {
            get
            {
                return _buttonType;
            }
            // Does not redraw, because it only affects how later mouse events are handled.
            set
            {
                _buttonType = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by IsActive when its value changes. MouseDown sets the field directly and does
        /// not raise it.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        private void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copies the delegate into a local first, so a handler removed between the check and
            // the call cannot leave a null delegate to invoke.
            EventHandler<PropertyChangedEventArgs> eventHandler = PropertyChanged;

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        /// <summary>
        /// The cached bitmap is sized to the control, so every resize must rebuild it.
        /// </summary>
        private void QuarorioNavigationButtonControl_Resize(object sender, EventArgs e)
        {
            PropertyChangedInvalidating();
        }

        private void QuarorioNavigationButtonControl_Paint(object sender, PaintEventArgs e)
        {
            // Rebuilds only when marked stale; plain repaints just copy the cached image.
            if (_propertyChanged)
            {
                SetBackImage();
                _propertyChanged = false;
            }
            e.Graphics.DrawImage(_backImage, 0, 0);
        }

        /// <summary>
        /// A left press switches to the Active look and sets _isActive; other buttons are ignored.
        /// </summary>
        private void QuarorioNavigationButtonControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _isActive = true;
                SetOpacity(QuarorioControlConstants.ButtonState.Active);
                SetTextDesign(QuarorioControlConstants.ButtonState.Active);

                PropertyChangedInvalidating();
            }
        }

        private void QuarorioNavigationButtonControl_MouseMove(object sender, MouseEventArgs e)
        {
            // && binds tighter than ||, so this reads as (not active and not already Over) or type
            // Normal. A Normal button re-applies Over and redraws on every mouse move, and an
            // active button of another type keeps its Active look.
            if (!_isActive &&
                _opacityState != QuarorioControlConstants.ButtonState.Over ||
                _buttonType == QuarorioControlConstants.ButtonType.Normal)
            {
                SetOpacity(QuarorioControlConstants.ButtonState.Over);
                SetTextDesign(QuarorioControlConstants.ButtonState.Over);

                PropertyChangedInvalidating();
            }
        }

        private void QuarorioNavigationButtonControl_MouseLeave(object sender, EventArgs e)
        {
            // Returns to Up unless the button is active and of a type other than Normal; such a
            // button keeps its Active look after the pointer leaves.
            if (_isActive == false || _buttonType == QuarorioControlConstants.ButtonType.Normal)
            {
                SetOpacity(QuarorioControlConstants.ButtonState.Up);
                SetTextDesign(QuarorioControlConstants.ButtonState.Up);

                PropertyChangedInvalidating();
            }
        }

        protected override  void OnClick(EventArgs e)
        {
            // Click is raised only while the control is enabled and visible. The tooltip component
            // is turned off and on before the base call.
            if (this.Enabled && this.Visible == true)
            {
                //Tooltip is reset in case of SODclick to support 
                //multiple target only computer
                _tooltipControl.Active = false;
                _tooltipControl.Active = true;

                base.OnClick(e);
            }
        }

        private void QuarorioNavigationButtonControl_MouseUp(object sender, MouseEventArgs e)
        {
            // A Normal button goes back to the Over look on left release, while _isActive stays
            // true.
            if (_buttonType == QuarorioControlConstants.ButtonType.Normal &&
                e.Button == MouseButtons.Left)
            {
                SetOpacity(QuarorioControlConstants.ButtonState.Over);
                SetTextDesign(QuarorioControlConstants.ButtonState.Over);

                PropertyChangedInvalidating();
            }
        }

        private void OnEnabledChanged(object sender, EventArgs e)
        {
            // The redraw picks up the disabled wash or removes it. Text font and color change only
            // through SetTextDesign.
            PropertyChangedInvalidating();
        }

        /// <summary>
        /// Set the property changed
        /// </summary>
        private void PropertyChangedInvalidating()
        {
            // Main way to request a redraw with a rebuilt bitmap. Invalidate only schedules a
            // paint, so several changes in a row lead to one rebuild.
            _propertyChanged = true;
            Invalidate();
        }
        /// <summary>
        /// Format a string with escape sequence
        /// </summary>
        /// <param name="resourceString">resource string</param>
        /// <returns>formatted string</returns>
        public static string FormatResourceString(string resourceString)
        {

            // Turns the two-character escapes backslash-r and backslash-n into a real carriage
            // return and line feed. The argument must not be null, which is why the callers check
            // for null or empty first.
            return resourceString.Replace("\\r", "\r").Replace("\\n", "\n");
        }

        /// <summary>
        /// Releases the tooltip component, the cached bitmap and each font the control holds. It is
        /// called from Dispose only when disposing is true.
        /// </summary>
        private void PrivateDispose()
        {
            if (_tooltipControl != null)
            {
                _tooltipControl.RemoveAll();
                _tooltipControl.Dispose();
            }

            if (_backImage != null)
            {
                _backImage.Dispose();
            }

            if (_textUpFont != null)
            {
                _textUpFont.Dispose();
            }

            if (_textActiveFont != null)
            {
                _textActiveFont.Dispose();
            }

            if (_textOverFont != null)
            {
                _textOverFont.Dispose();
            }
            if (_textFont != null)
            {
                _textFont.Dispose();   
            }
         }

        /// <summary>
        /// Each tick, 800 ms apart, flips between the caption and the red toggle text. It rebuilds
        /// the bitmap directly instead of going through the dirty mark.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            _toggle = !_toggle;
            SetBackImage();
            Invalidate();
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Dispose resources
        /// </summary>
        /// <param name="disposing">if set to true dispose [managed] resources</param>
        protected override  void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit Dispose, not during finalization.
            if (disposing)
            {
                //Dispose resources
                PrivateDispose();
                //Dispose windows components
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the timer inside components and wires every event handler this class relies on.
        /// AutoScaleMode None turns off automatic scaling of the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 800;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // QuarorioNavigationButtonControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "QuarorioNavigationButtonControl";
            this.EnabledChanged += new System.EventHandler(this.OnEnabledChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.QuarorioNavigationButtonControl_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.QuarorioNavigationButtonControl_MouseDown);
            this.MouseLeave += new System.EventHandler(this.QuarorioNavigationButtonControl_MouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.QuarorioNavigationButtonControl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.QuarorioNavigationButtonControl_MouseUp);
            this.Resize += new System.EventHandler(this.QuarorioNavigationButtonControl_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        #region INavigationButtonControl Members

        /// <summary>
        /// These explicit interface members forward to the Control position and size properties.
        /// Setting a size through them resizes the control, which triggers the Resize rebuild.
        /// </summary>
        int INavigationButtonControl.Width
        {
            get
            {
                return this.Width;
            }
            set
            {
                this.Width = value;
            }
        }

        int INavigationButtonControl.Height
        {
            get
            {
                return this.Height;
            }
            set
            {
                this.Height = value;
            }
        }

        int INavigationButtonControl.Top
        {
            get
            {
                return this.Top;
            }
            set
            {
                this.Top = value;
            }
        }

        int INavigationButtonControl.Left
        {
            get
            {
                return this.Left;
            }
            set
            {
                this.Left = value;
            }
        }

        #endregion
    }
}
