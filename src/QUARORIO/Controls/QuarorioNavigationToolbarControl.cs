/*
 * Stacks child navigation buttons vertically inside configurable margins and paints the toolbar
 * around them: background, an optional shared shadow, a highlight beside the active button, an
 * outer frame and a centred title. Adding or removing a navigation button, moving or resizing a
 * laid-out button, changing a layout property or resizing the toolbar all lead to SetButtons,
 * which marshals to the UI thread and recomputes each button's bounds. A left click on a button,
 * or a button reporting IsActive true, makes it the selected button, which sets the rectangles
 * OnPaintBackground fills for the context scope and tab effect. With StickButtons and OuterFrame
 * both on, the frame is drawn in two parts: the top edge on the toolbar and the other edges from
 * each button's Paint event, using points computed during layout. A designer class limits
 * design-time children to navigation buttons.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using PropertyChangedEventArgs = QUARORIO.Controls.ImageLayout.PropertyChangedEventArgs;

namespace QUARORIO.Controls
{
    /// <summary>
    /// The designer lets only navigation buttons be dropped in as children; see
    /// QuarorioNavigationToolbarControlDesigner.
    /// </summary>
    [Designer(typeof(QuarorioNavigationToolbarControlDesigner))]
    public class QuarorioNavigationToolbarControl : QuarorioBaseControl, INavigationToolbarControl
    {
         #region private Properties

        private bool _isActive;
        /// <summary>
        /// Navigation button children in Controls order; rebuilt on each ControlAdded and used for
        /// layout, selection and the group shadow.
        /// </summary>
        private Collection<QuarorioNavigationButtonControl> _navigationButtonList;
        /// <summary>
        /// Lets SetButtons queue the layout pass onto the control's UI thread through BeginInvoke.
        /// </summary>
        private delegate void SetButtonsDelegate();
        private Color _backActiveColor;
        private Color _backIdleColor;
        /// <summary>
        /// The four margins shrink the area the buttons are stacked in, each measured inward from
        /// its own edge of the toolbar.
        /// </summary>
        private int _buttonListTop;
        private int _buttonListBottom;
        private int _buttonListLeft;
        private int _buttonListRight;
        /// <summary>
        /// True makes each button taller by the shadow width so it overlaps the next and the stack
        /// looks joined; false gives each button an equal slice with no overlap.
        /// </summary>
        private bool _stickButtons;
        /// <summary>
        /// True strips each button's own shadow and lets DrawGroupShadow paint one shadow for the
        /// whole stack.
        /// </summary>
        private bool _ShadowGroup;
        private int _shadowWidth;
        private bool _ShowContextScope;
        private Color _ContextScopeLeftColor;
        private Color _ContextScopeRightColor;
        private bool _outerFrame;
        private Color _outerFrameActiveColor;
        private Color _outerFrameIdleColor;
        private string _title;
        private Font _titleActiveFont;
        private Font _titleIdleFont;
        private Color _titleActiveColor;
        private Color _titleIdleColor;
        private int _titleDistTop;
        /// <summary>
        /// Frame line end points in each button's own client coordinates, set in SetButtonsCall and
        /// drawn by DrawOuterFrame from the buttons' Paint events.
        /// </summary>
        private PointF _outerFrameRightLine1;
        private PointF _outerFrameRightLine2;
        private PointF _outerFrameLowerLine1;
        /// <summary>
        /// Horizontal offset that centres the title; it goes negative when the title is wider than
        /// the control, and DrawTitle then skips the title.
        /// </summary>
        private int _titleDistLeft;
        private SizeF _titleSize;
        private Image _titleArrow;
        private bool _drawButtons;
        /// <summary>
        /// The button whose row the tab effect rectangle is built from; set by a left click or by a
        /// button reporting IsActive true.
        /// </summary>
        private QuarorioNavigationButtonControl _selectedButton;
        private bool _tabEffect;
        /// <summary>
        /// Area filled in _tabEffectColor from the selected button to the toolbar's right edge;
        /// Rectangle.Empty when nothing is selected or TabEffect is off.
        /// </summary>
        private Rectangle _tabEffectRect;
        private Color _tabEffectColor;
        /// <summary>
        /// Flat painting: no outer frame or group shadow, and a plain WhiteSmoke context scope
        /// instead of a gradient.
        /// </summary>
        private bool _flatMode;
        #endregion

        #region public properties interface properties

        public bool IsActive
        {
            get { return _isActive; }

            // Only repaints; background, frame and title colour and the title font are chosen from
            // this flag at paint time.
            set { _isActive = value; Invalidate(); }
        }
        public Color BackActiveColor // getter and setter
        {
            get { return _backActiveColor; }
            set { _backActiveColor = value; Invalidate(); }
        }
        public Color BackIdleColor // getter and setter
        {
            get { return _backIdleColor; }
            set { _backIdleColor = value; Invalidate(); }
        }
        /// <summary>
        /// Any margin change re-runs layout: button width is Width minus the left and right
        /// margins, and the stacking area is Height minus the top and bottom margins.
        /// </summary>
        public int ButtonListTop // getter and setter
        {
            get { return _buttonListTop; }
            set { _buttonListTop = value; SetButtons(); Invalidate(); }
        }
        public int ButtonListBottom
        {
            get { return _buttonListBottom; }
            set { _buttonListBottom = value; SetButtons(); Invalidate(); }
        }
        public int ButtonListLeft
        {
            get { return _buttonListLeft; }
            set { _buttonListLeft = value; SetButtons(); Invalidate(); }
        }
        public int ButtonListRight
        {
            get { return _buttonListRight; }
            set { _buttonListRight = value; SetButtons(); Invalidate(); }
        }
        public bool StickButtons
        {
            get { return _stickButtons; }
            set { _stickButtons = value; SetButtons(); Invalidate(); }
        }
        /// <summary>
        /// Layout and the context scope treat a negative width as zero, while DrawGroupShadow draws
        /// only when the stored value is positive.
        /// </summary>
        public int ShadowWidth
        {
            get { return _shadowWidth; }
            set { _shadowWidth = value; SetButtons(); Invalidate();
            }
        }
        public bool ShadowGroup
        {
            get { return _ShadowGroup; }
            set
            {
                // Comparing first means assigning the current value causes neither relayout nor
                // repaint.
                if (_ShadowGroup != value)
                {
                    _ShadowGroup = value;
                    SetButtons();
                    Invalidate();
                }
            }
        }
        public bool ShowContextScope
        {
            get { return _ShowContextScope; }
            set
            {
                if (_ShowContextScope != value)
                {
                    _ShowContextScope = value;
                    Invalidate();
                }
            }
        }
        public Color ContextScopeLeftColor // getter and setter
        {
            get { return _ContextScopeLeftColor; }
            set
            {
                if (_ContextScopeLeftColor != value)
                {
                    _ContextScopeLeftColor = value;
                    Invalidate();
                }
            }
        }
        public Color ContextScopeRightColor // getter and setter
        {
            get { return _ContextScopeRightColor; }
            set
            {
                if (_ContextScopeRightColor != value)
                {
                    _ContextScopeRightColor = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Needs a relayout because the frame takes one pixel from the stacking area and moves
        /// every button down by one.
        /// </summary>
        public bool OuterFrame
        {
            get { return _outerFrame; }
            set { _outerFrame = value; SetButtons(); Invalidate(); }
        }
        public Color OuterFrameActiveColor // getter and setter
        {
            get { return _outerFrameActiveColor; }
            set { _outerFrameActiveColor = value; Invalidate(); }
        }
        public Color OuterFrameIdleColor // getter and setter
        {
            get { return _outerFrameIdleColor; }
            set { _outerFrameIdleColor = value; Invalidate(); }
        }
        public string Title
        {
            get { return _title; }
            // The title is re-measured and re-centred whenever its text, either font or its top
            // distance changes.
            set { _title = value; SetTitleSize(); SetTitleDistance(); Invalidate(); }
        }
        public Font TitleActiveFont // getter and setter
        {
            get { return _titleActiveFont; }
            set { _titleActiveFont = value; SetTitleSize(); SetTitleDistance(); Invalidate(); }
        }
        public Font TitleIdleFont // getter and setter
        {
            get { return _titleIdleFont; }
            set { _titleIdleFont = value; SetTitleSize(); SetTitleDistance(); Invalidate(); }
        }
        public Color TitleActiveColor
        {
            get { return _titleActiveColor; }
            set { _titleActiveColor = value; Invalidate(); }
        }
        public Color TitleIdleColor
        {
            get { return _titleIdleColor; }
            set { _titleIdleColor = value; Invalidate(); }
        }
        public int TitleDistTop // getter and setter
        {
            get { return _titleDistTop; }
            set { _titleDistTop = value; SetTitleSize(); SetTitleDistance(); Invalidate(); }
        }

        public bool TabEffect
        {
            get { return _tabEffect; }
            // Only repaints; the rectangle is recomputed when a button is selected, so switching
            // this on shows the effect from the next selection.
            set { _tabEffect = value; Invalidate(); }
        }

        public Color TabEffectColor
        {
            get { return _tabEffectColor; }
            set { _tabEffectColor = value; Invalidate(); }
        }
        #endregion

        #region methods

        #region methods implementations in interfaces

        /// <summary>
        /// These explicit members forward to the Control bounds, so setting them moves or resizes
        /// the toolbar and a size change raises Resize and relayout.
        /// </summary>
        int INavigationToolbarControl.Width
        {
            get
            {
                return Width;
            }
            set { Width = value; }
        }

        int INavigationToolbarControl.Height
        {
            get { return Height; }
            set { Height = value; }
        }

        int INavigationToolbarControl.Top
        {
            get { return Top; }
            set { Top = value; }
        }

        int INavigationToolbarControl.Left
        {
            get { return Left; }
            set { Left = value; }
        }

        #endregion methods implementations in interfaces
        #region private methods

        private void InitData()
        {
            // The control paints everything itself, with background and foreground in one
            // double-buffered WM_PAINT pass to avoid flicker.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            _isActive = false;
            _navigationButtonList = new Collection<QuarorioNavigationButtonControl>();
            _backActiveColor = QuarorioControlConstants.NavigationToolbarBackActiveColor;
            _backIdleColor = QuarorioControlConstants.NavigationToolbarBackIdleColor;
            _outerFrameActiveColor = QuarorioControlConstants.NavigationToolbarOuterFrameActiveColor;
            _outerFrameIdleColor = QuarorioControlConstants.NavigationToolbarOuterFrameIdleColor;
            _titleActiveColor = QuarorioControlConstants.NavigationToolbarTitleActiveColor;
            _titleIdleColor = QuarorioControlConstants.NavigationToolbarTitleIdleColor;
            _titleActiveFont = QuarorioControlConstants.NavigationToolbarTitleActiveFont;
            _titleIdleFont = QuarorioControlConstants.NavigationToolbarTitleIdleFont;
            _titleArrow = QuarorioControlResources.titlearrow;
            _tabEffectColor = Color.White;
            _ContextScopeLeftColor = QuarorioControlConstants.NavigationButtonShadowOpacColor;
            _ContextScopeRightColor = Color.White;

            // Keeps _navigationButtonList in step with the child controls, including children
            // added by designer code.
            ControlAdded += QuarorioNavigationToolbarControl_ControlAdded;
            ControlRemoved += QuarorioNavigationToolbarControl_ControlRemoved;
        }

        #endregion private methods

        public QuarorioNavigationToolbarControl()
        {
            // InitData must come first: it creates the button list and hooks ControlAdded, which
            // every later child addition relies on.
            InitData();
            InitializeComponent();
        }

        public void SetButtons()
        {
            // Layout may be requested from any thread; off the UI thread it is queued with
            // BeginInvoke, so bounds are not yet updated when SetButtons returns.
            if (InvokeRequired)
            {
                BeginInvoke(new SetButtonsDelegate(SetButtonsCall));
            }
            else
            {
                SetButtonsCall();
            }
        }

        /// <summary>
        /// Computes every button's bounds from the toolbar size and margins. Example with
        /// StickButtons and OuterFrame: Height 200, top and bottom margins 10, three buttons and
        /// shadow 4 give an area of 179, a pitch of (179 - 4) / 3 = 58, tops 11, 69 and 127 and
        /// heights 62, so each button overlaps the next by the shadow width.
        /// </summary>
        private void SetButtonsCall()
        {
            int buttonCount = _navigationButtonList.Count;
            int buttonWidth = Width - _buttonListLeft - _buttonListRight;
            int shadowWidth = Math.Max(0, _shadowWidth);
            int buttonAreaHeight = Height - _buttonListTop - _buttonListBottom;
            // The frame's top line takes one pixel; the buttons make room for it by starting one
            // pixel lower.
            if (_stickButtons && _outerFrame)
                buttonAreaHeight -= 1;
            // Integer division makes this false whenever the area is smaller than the button
            // count, and the short circuit keeps a zero count out of the division; when false the
            // buttons keep their previous bounds.
            _drawButtons = buttonCount > 0 && buttonWidth > 0 && buttonAreaHeight / buttonCount > 0;
            if (_drawButtons)
            {
                if (_stickButtons)
                {
                    // The area minus one shadow width is shared out, then each button is made
                    // shadowWidth taller so its shadow lies under the top of the next button.
                    int buttonHeight = (buttonAreaHeight - shadowWidth) / buttonCount;
                    if (_outerFrame)
                    {
                        // In button coordinates: a vertical line just left of the shadow strip,
                        // from y 0 down to the pitch, and a bottom line from x 0 to that line's
                        // foot.
                        _outerFrameRightLine1 = new PointF(buttonWidth - shadowWidth - 1, 0);
                        _outerFrameRightLine2 = new PointF(_outerFrameRightLine1.X, buttonHeight);
                        _outerFrameLowerLine1 = new PointF(0, _outerFrameRightLine2.Y);
                    }
                    // Each handler is removed before it is added, so repeated layout passes do not
                    // stack subscriptions on the same button.
                    for (int i = buttonCount - 1; i >= 0; i--)
                    {
                        _navigationButtonList[i].Paint -= QuarorioNavigationButtonControl_Paint;
                        _navigationButtonList[i].Paint += QuarorioNavigationButtonControl_Paint;
                        _navigationButtonList[i].MouseDown -= QuarorioNavigationButtonControl_MouseDown;
                        _navigationButtonList[i].MouseDown += QuarorioNavigationButtonControl_MouseDown;

                        QuarorioNavigationButtonControl currentButton = _navigationButtonList[i];
                        // The size and location handlers call SetButtons, so they are detached
                        // while bounds are set to keep each assignment from re-entering layout.
                        currentButton.SizeChanged -= button_SizeChanged;
                        currentButton.LocationChanged -= button_LocationChanged;
                        // Every button except the top one (index 0) fills its upper-right shadow
                        // corner, where the button above overlaps it.
                        currentButton.ShadowUpperRightFill = i != 0;
                        // With a group shadow the buttons draw none of their own; DrawGroupShadow
                        // paints it for the whole stack.
                        if (!ShadowGroup)
                        {
                            currentButton.ShadowWidth = shadowWidth;
                        }
                        else
                        {
                            currentButton.ShadowWidth = 0;
                        }
                        currentButton.Left = _buttonListLeft;
                        currentButton.Width = buttonWidth;
                        currentButton.Top = _buttonListTop + i * buttonHeight;
                        currentButton.Height = buttonHeight + shadowWidth;
                        if (_outerFrame)
                            currentButton.Top += 1;
                        // The toolbar's font is pushed to every button on each layout pass.
                        _navigationButtonList[i].Font = Font;
                        currentButton.SizeChanged += button_SizeChanged;
                        currentButton.LocationChanged += button_LocationChanged;
                    }
                }
                else
                {
                    // Without sticking, the area is split evenly with no shadow allowance. For
                    // example, 180 pixels over 3 buttons gives tops at the margin plus 0, 60 and
                    // 120, each 60 high; pixels left over by the division stay empty at the
                    // bottom.
                    buttonAreaHeight /= buttonCount;
                    for (int i = buttonCount - 1; i >= 0; i--)
                    {
                        _navigationButtonList[i].Paint -= QuarorioNavigationButtonControl_Paint;
                        _navigationButtonList[i].Paint += QuarorioNavigationButtonControl_Paint;
                        _navigationButtonList[i].MouseDown -= QuarorioNavigationButtonControl_MouseDown;
                        _navigationButtonList[i].MouseDown += QuarorioNavigationButtonControl_MouseDown;

                        QuarorioNavigationButtonControl currentButton = _navigationButtonList[i];
                        currentButton.SizeChanged -= button_SizeChanged;
                        currentButton.LocationChanged -= button_LocationChanged;
                        // Buttons do not overlap here, so none fills its upper-right shadow
                        // corner.
                        currentButton.ShadowUpperRightFill = false;
                        if (!ShadowGroup)
                        {
                            currentButton.ShadowWidth = shadowWidth;
                        }
                        else
                        {
                            currentButton.ShadowWidth = 0;
                        }
                        currentButton.Left = _buttonListLeft;
                        currentButton.Width = buttonWidth;
                        currentButton.Top = _buttonListTop + i * buttonAreaHeight;
                        currentButton.Height = buttonAreaHeight;
                        _navigationButtonList[i].Font = Font;
                        currentButton.SizeChanged += button_SizeChanged;
                        currentButton.LocationChanged += button_LocationChanged;
                    }
                }
            }
        }

        private void SetTitleDistance()
        {
            // For Width 150 and a title measured 60.4 wide, the width rounds to 60 and the offset
            // is (150 - 60) / 2 = 45.
            _titleDistLeft = (Width - Convert.ToInt32(Math.Round((double)_titleSize.Width, 0))) / 2;
        }

        private void SetTitleSize()
        {
            // Measuring needs a Graphics from a sized control; with no size, no title or a null
            // font, the previous _titleSize is kept.
            if (Width > 0 && Height > 0 && !String.IsNullOrEmpty((_title)))
            {
                using (Graphics g = CreateGraphics())
                {
                    // Measures with the font DrawTitle uses for the active state in force at the
                    // time of the call.
                    Font font = _isActive ? _titleActiveFont : _titleIdleFont;
                    if (font != null)
                    {
                        _titleSize = g.MeasureString(_title, font);
                    }
                }
            }
        }

        private void SetTabEfectArea()
        {
            _tabEffectRect = Rectangle.Empty;
            if (_tabEffect)
            {
                if (_selectedButton != null)
                {
                    // Spans from the selected button's right edge minus the shadow to the
                    // toolbar's right edge, with the shadow taken off the bottom. Example: button
                    // Right 120, Top 11, Height 62, shadow 4 and Width 200 give (116, 11, 84, 58).
                    _tabEffectRect = new Rectangle(_selectedButton.Right - _shadowWidth, _selectedButton.Top, Width - _selectedButton.Right + _shadowWidth, _selectedButton.Height - _shadowWidth);
                }
            }
        }

        /// <summary>
        /// Makes the given button the only active one; if it is not in the list, every button is
        /// deactivated and _selectedButton keeps its old value.
        /// </summary>
        public void SetActiveButton(QuarorioNavigationButtonControl button)
        {
            foreach (QuarorioNavigationButtonControl navButton in _navigationButtonList)
            {
                if (!navButton.Equals(button))
                {
                    navButton.IsActive = false;
                }
                else
                {
                    navButton.IsActive = true;
                    _selectedButton = button;
                    SetTabEfectArea();
                    if (_tabEffect)
                    {
                        Invalidate();
                    }
                }
            }
            // Repaints in every case so the background and title follow the new state.
            Invalidate();
        }

        /// <summary>
        /// Called from each button's Paint event, so the lines use that button's Graphics and the
        /// points from SetButtonsCall: right edge, bottom edge, then the left edge at x 0.
        /// </summary>
        private void DrawOuterFrame(Graphics g)
        {
            if (_stickButtons && _outerFrame)
            {
                Color borderColor = _outerFrameIdleColor;
                if (_isActive)
                    borderColor = _outerFrameActiveColor;
                using (Pen p = new Pen(borderColor))
                {
                    g.DrawLine(p, _outerFrameRightLine1, _outerFrameRightLine2);
                    g.DrawLine(p, _outerFrameLowerLine1, _outerFrameRightLine2);
                    g.DrawLine(p, 0, 0, _outerFrameLowerLine1.X, _outerFrameLowerLine1.Y);
                }
            }
        }

        /// <summary>
        /// Paints one shadow to the right of and below the whole stack, fading from the top
        /// button's ShadowOpacColor to transparent over _shadowWidth pixels.
        /// </summary>
        private void DrawGroupShadow(Graphics g)
        {
            if (_ShadowGroup && _navigationButtonList != null && _navigationButtonList.Count > 0)
            {
                Color shadowColor = _navigationButtonList[0].ShadowOpacColor;
                if (Width > 0 && Height > 0 && _shadowWidth > 0 && !(shadowColor.IsEmpty))
                {
                    SizeF shadowSize = new SizeF(_shadowWidth, _shadowWidth);
                    // upperPoint is the top button's upper-right corner; lowerPoint is at the top
                    // button's left x, on the last button's bottom row. For a stack at x 10, 100
                    // wide, from y 10 to 189, with shadow 4, they are (110, 10) and (10, 189), and
                    // the right strip is (110, 10), (110, 189), (114, 193), (114, 14).
                    PointF upperPoint = new PointF(_navigationButtonList[0].Location.X + _navigationButtonList[0].Width, _navigationButtonList[0].Location.Y);
                    PointF lowerPoint = new PointF(_navigationButtonList[0].Location.X, _navigationButtonList[_navigationButtonList.Count - 1].Location.Y + _navigationButtonList[_navigationButtonList.Count - 1].Height - 1);
                    PointF lowerCornerPoint = new PointF(upperPoint.X, lowerPoint.Y);

                    PointF[] upperShadowTrapezoid = new PointF[] { upperPoint, lowerCornerPoint, PointF.Add(lowerCornerPoint, shadowSize), PointF.Add(upperPoint, shadowSize) };
                    PointF[] lowerShadowTrapezoid = new PointF[] { lowerPoint, lowerCornerPoint, PointF.Add(lowerCornerPoint, shadowSize), PointF.Add(lowerPoint, shadowSize) };

                    // The right strip fades horizontally and the bottom strip vertically, each
                    // away from the stack; the two meet in the corner square.
                    using (var upperBrush = new System.Drawing.Drawing2D.LinearGradientBrush(upperPoint, PointF.Add(upperPoint, new SizeF(_shadowWidth, 0)), shadowColor, Color.Transparent))
                    {
                        upperBrush.GammaCorrection = true;
                        g.FillPolygon(upperBrush, upperShadowTrapezoid);
                    }
                    using (var lowerBrush = new System.Drawing.Drawing2D.LinearGradientBrush(lowerPoint, PointF.Add(lowerPoint, new SizeF(0, _shadowWidth)), shadowColor, Color.Transparent))
                    {
                        lowerBrush.GammaCorrection = true;
                        g.FillPolygon(lowerBrush, lowerShadowTrapezoid);
                    }
                }
            }
        }

        private void DrawContextScope(Graphics g)
        {
            // Highlights the area right of the first button whose IsActive is true, up to the
            // toolbar's right edge and as tall as that button.
            if (_ShowContextScope && _navigationButtonList != null)
            {
                QuarorioNavigationButtonControl button = null;
                foreach (QuarorioNavigationButtonControl buttonControl in _navigationButtonList)
                {
                    if (buttonControl.IsActive)
                    {
                        button = buttonControl;
                        break;
                    }
                }
                if (button != null)
                {
                    if (_flatMode)
                    {
                        PointF scopePoint = new PointF(button.Location.X + button.Width + 1, button.Location.Y);
                        SizeF scopeSize = new SizeF(Width - scopePoint.X, button.Height);
                        RectangleF scopeRectangle = new RectangleF(scopePoint, scopeSize);
                        using (var brush = new SolidBrush(Color.WhiteSmoke))
                        {
                            g.FillRectangle(brush, scopeRectangle);
                        }
                    }
                    else
                    {
                        // Starts shadowWidth pixels further left so the gradient also covers the
                        // active button's shadow strip; a button at x 10, 100 wide, with shadow 4
                        // gives a scope starting at x 107.
                        int shadowWidth = Math.Max(0, _shadowWidth);
                        PointF scopePoint = new PointF(button.Location.X + button.Width + 1 - shadowWidth, button.Location.Y);
                        SizeF scopeSize = new SizeF(Width - scopePoint.X, button.Height);
                        RectangleF scopeRectangle = new RectangleF(scopePoint, scopeSize);
                        using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(scopeRectangle, _ContextScopeLeftColor, _ContextScopeRightColor, System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
                        {
                            g.FillRectangle(brush, scopeRectangle);
                        }
                    }
                }
            }
        }

        private void DrawOuterFrameUpperLine(Graphics g)
        {
            if (_stickButtons && _outerFrame)
            {
                Color borderColor = _outerFrameIdleColor;
                if (_isActive)
                    borderColor = _outerFrameActiveColor;
                using (Pen p = new Pen(borderColor))
                {
                    // The frame's top edge in toolbar coordinates at the top margin; its length is
                    // the right line's x, and since buttons start at the left margin the two lines
                    // meet.
                    g.DrawLine(p, _buttonListLeft, _buttonListTop, _buttonListLeft + _outerFrameRightLine1.X, _buttonListTop);
                }
            }
        }

        private void DrawTitle(Graphics g)
        {
            // Skipped when the title is empty, when it is wider than the control (negative left
            // offset) or when TitleDistTop is negative.
            if (_titleDistLeft >= 0 && _titleDistTop >= 0 && !String.IsNullOrEmpty((_title)))
            {
                Color brushColor = _titleIdleColor;
                Font titleFont = _titleIdleFont;
                if (_isActive)
                {
                    brushColor = _titleActiveColor;
                    titleFont = _titleActiveFont;

                    // When active, the arrow image sits 3 pixels right of the measured title text.
                    PointF imagePoint = new PointF(_titleDistLeft + _titleSize.Width + 3, _titleDistTop);
                    g.DrawImage(_titleArrow, imagePoint);
                }

                // Catches a title set before the control had a size; the left offset is brought up
                // to date by the next Resize or title change.
                if (_titleSize.IsEmpty)
                    SetTitleSize();

                using (var brush = new SolidBrush(brushColor))
                {
                    g.DrawString(_title, titleFont, brush, _titleDistLeft, _titleDistTop);
                }
            }
        }

        private void QuarorioNavigationToolbarControl_Resize(object sender, EventArgs e)
        {
            // The title size does not depend on the control size, so only layout and centring are
            // redone.
            SetButtons();
            SetTitleDistance();
        }

        private void QuarorioNavigationButtonControl_Paint(object sender, PaintEventArgs e)
        {
            // Wired to each button by SetButtonsCall; draws that button's share of the outer frame
            // into its own Graphics.
            if (!_flatMode)
            {
                DrawOuterFrame(e.Graphics);
            }
        }

        private void QuarorioNavigationToolbarControl_Paint(object sender, PaintEventArgs e)
        {
            // Draws over the background already painted by OnPaintBackground.
            if (!_flatMode)
            {
                DrawOuterFrameUpperLine(e.Graphics);
            }
            DrawTitle(e.Graphics);
        }

        private void QuarorioNavigationButtonControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Any button press clears the selection first; only a left click then selects the
            // pressed button, and other buttons leave active states unchanged.
            _selectedButton = null;
            if (e.Button == MouseButtons.Left)
            {
                QuarorioNavigationButtonControl button = sender as QuarorioNavigationButtonControl;
                SetActiveButton(button);
            }
        }

        /// <summary>
        /// Paints the toolbar surface under the child buttons, so shadow, scope and tab effect show
        /// only where no button covers them.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            Color brushColor = _backIdleColor;
            if (_isActive)
                brushColor = _backActiveColor;
            using (SolidBrush brush = new SolidBrush(brushColor))
            {
                pevent.Graphics.FillRectangle(brush, pevent.ClipRectangle);
            }
            if (!_flatMode)
            {
                DrawGroupShadow(pevent.Graphics);
                DrawContextScope(pevent.Graphics);

                // The tab effect goes last so it covers the context scope on the selected button's
                // row.
                if (_tabEffect && !_tabEffectRect.IsEmpty)
                {
                    using (SolidBrush brush = new SolidBrush(_tabEffectColor))
                    {
                        pevent.Graphics.FillRectangle(brush, _tabEffectRect);
                    }
                }
            }
            else
            {
                DrawContextScope(pevent.Graphics);

                // In flat mode the tab rectangle is filled with WhiteSmoke whatever TabEffect
                // says; an empty rectangle fills nothing.
                using (SolidBrush brush = new SolidBrush(Color.WhiteSmoke))
                {
                    pevent.Graphics.FillRectangle(brush, _tabEffectRect);
                }
            }
        }

        private void QuarorioNavigationToolbarControl_ControlAdded(object sender, ControlEventArgs e)
        {
            // Rebuilds the list in Controls order instead of appending e.Control, so a button's
            // list index, and with it its vertical slot, follows the child order.
            _navigationButtonList.Clear();
            foreach (Control control in Controls)
            {
                QuarorioNavigationButtonControl button = control as QuarorioNavigationButtonControl;
                if (button != null)
                {
                    _navigationButtonList.Add(button);
                    button.PropertyChanged += QuarorioNavigationButtonControl_PropertyChanged;
                }
            }
            SetButtons();
        }

        private void QuarorioNavigationToolbarControl_ControlRemoved(object sender, ControlEventArgs e)
        {
            // Only a navigation button that was in the list triggers a relayout; the remaining
            // buttons then share the freed space.
            QuarorioNavigationButtonControl button = e.Control as QuarorioNavigationButtonControl;
            if (button != null)
            {
                if (_navigationButtonList.Contains(button))
                {
                    _navigationButtonList.Remove(button);
                    SetButtons();
                }
            }
        }

        private void QuarorioNavigationButtonControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Responds to a button becoming active by any route, not only a click; NewValue is
            // unboxed as bool, and a button turning inactive is ignored.
            if (e.PropertyName == "IsActive" && ((bool)e.NewValue))
            {
                _selectedButton = (QuarorioNavigationButtonControl)sender;
                SetTabEfectArea();
                if (_tabEffect)
                {
                    Invalidate();
                }
            }
        }

        void button_LocationChanged(object sender, EventArgs e)
        {
            // A button moved or resized from outside is put back by a new layout pass;
            // SetButtonsCall detaches this handler while it sets bounds itself.
            SetButtons();
        }

        void button_SizeChanged(object sender, EventArgs e)
        {
            SetButtons();
        }
        #endregion methods

        #region Windows Forms Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // QuarorioNavigationToolbarControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "QuarorioNavigationToolbarControl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.QuarorioNavigationToolbarControl_Paint);
            this.Resize += new System.EventHandler(this.QuarorioNavigationToolbarControl_Resize);
            this.ResumeLayout(false);

        }
        #endregion     
        #endregion
    }

    public class QuarorioNavigationToolbarControlDesigner : ParentControlDesigner
    {
        public override bool CanParent(Control control)
        {
          // Only navigation buttons may be dropped in at design time, since they are the only
          // children the toolbar lays out.
          return control is QuarorioNavigationButtonControl;
        }

        /// <summary>
        /// Lets the designer set a dropped control's child index, and the toolbar orders its
        /// buttons by child index.
        /// </summary>
        protected override bool AllowSetChildIndexOnDrop
        {
            get
            {
                return true;
            }
        }
    }
}
