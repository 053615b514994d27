/*
 * Hosts an interactive layout surface that holds wrapped layout previews and exposes colours,
 * magnet switches, line-break settings and zoom state that redraw the view when they change.
 * Construction runs InitializeComponent, then InitData, which creates the paper view, the lists,
 * the default colours and the cursors, then builds the scroll bars, the rulers and the validation
 * visualizer, in that order. Previews enter through Add: off the UI thread the call is re-posted,
 * and on it the wrapper is stored, the selection is reconciled with the preselected IDs, listeners
 * are notified, the layout is resized and the validation controller re-checks everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.Controls.ImageLayout
{
    [QUARORIOContextHelp("18")]
    public partial class ImageLayoutControl : UserControl, IImageLayoutControl, IPreviewItemAccess, IErrorPoolSubscriber, IUpdateValidationVisualization
    {
        private bool DEBUG_FCT_TRACE = false;
        private bool DEBUG_MOVE_TRACE = false;
        private bool DEBUG_MOUSE_TRACE = false;

        /// <summary>
        /// Stored only; nothing in this part of the class reads it back.
        /// </summary>
        private bool _readOnly;
        private bool _canUseHandMode;
        /// <summary>
        /// Rectangle of the rubber-band selection, kept between mouse events.
        /// </summary>
        private System.Drawing.Rectangle _selectLaso;
        private bool _lineBreakPaperOnly = true;
        /// <summary>
        /// Seeded from ImageLayoutConstants.PaperOffset in InitData.
        /// </summary>
        private float _paperOffset;
        /// <summary>
        /// Kept as decimal but exposed as float through ImageDistance; the default is 10.
        /// </summary>
        private decimal _imageDistance;
        private bool _useMagnetOnUserLines;
        private bool _useMagnetOnImages;
        private bool _useMagnetOnTop;
        private bool _useMagnetOnLeft;
        private bool _useMagnetOnRight;
        private bool _useMagnetOnBottom;
        private bool _useMagnetOnMiddleCenter;
        private bool _useMagnetOnMargines;
        private bool _useMagnetOnTopMargin;
        private bool _useMagnetOnLeftMargin;
        private bool _useMagnetOnRightMargin;
        private bool _useMagnetOnBottomMargin;
        private bool _useMagnetOnMiddleCenterMargin;
        /// <summary>
        /// Pixel thresholds, both 5 by default.
        /// </summary>
        private int _minMouseDistanceXInPix = 5;
        private int _minMouseDistanceYInPix = 5;
        private IPaperView _paperView = null;
        /// <summary>
        /// Each entry wraps one ILayoutPreview; callers get the wrapped objects back through
        /// DbValue in GetLayoutPreviewCollection.
        /// </summary>
        private List<QuarorioLayoutPreviewWrapper> _layoutPreviews;
        /// <summary>
        /// Every line in this list takes its colour from MagnetLineColor when that property is set.
        /// </summary>
        private List<MagnetLine> _magnetLines = null;
        /// <summary>
        /// Per-orientation magnet and margin lines and point pairs, all created empty in InitData.
        /// </summary>
        private List<MagnetLine> _magneticDrawMagnetLinesHorizontal = null;
        private List<MagnetLine> _magneticDrawMagnetLinesVertical = null;

        private List<MarginLine> _magneticDrawMarginLinesHorizontal = null;
        private List<MarginLine> _magneticDrawMarginLinesVertical = null;
        private List<PointPair> _magneticDrawLayoutPointsVertical = null;
        private List<PointPair> _magneticDrawLayoutPointsHorizontal = null;
        private float _preferredWidth;
        private float _preferredHeight;
        private decimal _magnetisePixel;
        private float _zoomIndex;
        private float _zoomStep;
        private float _zoomIndexMin;
        private float _zoomIndexMax;
        private ImageLayoutHScrollBar _hBar;
        private ImageLayoutVScrollBar _vBar;
        private Panel _barPanel;
        private float _scrollStepX;
        private float _scrollStepY;
        private RulerControl _hRuler;
        private RulerControl _vRuler;
        private Panel _rulerPanel;
        /// <summary>
        /// Objects of the current drag or edit, together with the start point, the layout
        /// coordinates and the action stored next to them.
        /// </summary>
        private List<object> _processingObjects;
        private System.Drawing.Point _processingStartPoint;
        private System.Drawing.Point _moveSimulationStartPoint;
        private decimal _processingLayoutPointX;
        private decimal _processingLayoutPointY;
        private ImageLayoutConstants.ProcessingAction _processingAction;
        private Bitmap _processingBackground = null;
        private Bitmap _overlapBackground = null;
        private float _pixelsPerUnit;
        /// <summary>
        /// Static, so one set of cursors is shared by all instances and is loaded only by the first
        /// InitData that finds it null or empty.
        /// </summary>
        private static Dictionary<ImageLayoutConstants.CustomCursors, Cursor> _customCursors = null;
        private ImageLayoutConstants.LayoutImageView _imageView;
        private bool _inIdleMove = false;
        private Color _overlapColor;
        private Color _rulerColor;
        private Color _magnetLineColor;
        private Color _marginLineColor;
        private Color _selectionColor;
        private Color _hoverColor;
        private Color _rulingLineColor;
        private ToolTip _toolTip;
        private float _selectedImageBorderThickness;
        private float _hoveredImageBorderThickness;
        private float _lineBreakPosition = 0;
        private float _lineBreakThickness;
        private Color _lineBreakColor;
        private DashStyle _lineBreakDashStyle;
        private bool _showLineBreak = false;
        /// <summary>
        /// The CurrentWorkMode setter copies the old value into _previousWorkMode before it
        /// overwrites it.
        /// </summary>
        private ImageLayoutConstants.WorkMode _currentWorkMode;
        private ImageLayoutConstants.WorkMode _previousWorkMode;
        /// <summary>
        /// Mouse position of the previous event.
        /// </summary>
        private Point _previousMousePosition = new Point();
        private bool _inHandmode = false;
        private bool _showCropLine = false;
        private Color _cropLineColor;
        private Point _cursorPosition;
        private bool _isMouseDown = false;
        private bool _zoomWithLaso = false;
        private bool _escPressed = false;
        private bool _altKeyPressed = false;
        private bool _supportToolKeyPressed = false;
        private IUnitPool _unitPool = null;
        private ImagePlacement _imagePlacement = null;
        private Point _mouseDownPoint = new Point();

        private QuarorioToolStripSeparator _menuItemSeparator = null;
        private List<ToolStripItem> _menuItemsForSelection = null;
        private List<ToolStripItem> _menuItemsForNoSelection = null;

        /// <summary>
        /// Nullable: null means no scroll direction is active.
        /// </summary>
        private ScrollOrientation? _mouseOverScrollDirection = null;
        /// <summary>
        /// WinForms timer with a 100 ms interval, created disabled in InitData; its Tick goes to
        /// OnClickTimerExpire.
        /// </summary>
        private Timer _onClickTimer = null;
        private Point _contextMenuPosition;
        private bool _isScaleMode = false;
        /// <summary>
        /// The list object is created once in InitData and only refilled by the PreselectedImageId
        /// setter, never replaced.
        /// </summary>
        private List<Guid> _preselectedImageId = null;
        /// <summary>
        /// Becomes true once AddLayout selects a preview whose ID is in _preselectedImageId; while
        /// it is true, later adds keep the existing selection.
        /// </summary>
        private bool _preselectedImageIsSet;
        /// <summary>
        /// When true, each interactive add clears _preselectedImageIsSet first, so the selection is
        /// rebuilt for every add.
        /// </summary>
        private bool _mjmAddRemoveImage;
        private Color _mediaColour;
        private bool _previewInitialized;

        /// <summary>
        /// The preview error controller is used for validation purpose
        /// </summary>
        private IErrorPoolSubscriber _validationVisualizerController = null;
        private bool _userdefinedZoom;
        private IContainer components;
        private ContextMenuStrip _imageContextMenu;
        private ToolTip toolTipPreview;
        /// <summary>
        /// Raised by AddLayout after an interactive preview is added, with the selected previews,
        /// or null when none are selected.
        /// </summary>
        public event EventHandler<SelectedLayoutPreviewChangedEventArgs> OnSelectedLayoutPreviewChanged;

        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
            }
        }

        public Color MediaColour
        {
            get 
            { 
                return _mediaColour;
            }
            set
            {
                _mediaColour = value;
                // The colour is pushed into the current paper as well as stored, so the paper
                // object and this control report the same value.
                this._paperView.Paper.Color = value;
                this.Invalidate();
            }
        }

        public bool MjmAddRemoveImage
        {
            get { return _mjmAddRemoveImage; }
            set
            {
                _mjmAddRemoveImage = value;
            }
        }

        public List<Guid> PreselectedImageId
        {
            get { return _preselectedImageId; }
            set 
            {
                // An empty list leaves the stored IDs unchanged; a non-empty one replaces their
                // content element by element, so the caller's list is not kept.
                if (value.Count > 0)
                {
                    _preselectedImageId.Clear();
                    for (int i = 0; i < value.Count; i++)
                    {
                        _preselectedImageId.Add(value[i]);
                    }
                }
            }
        }

        /// <summary>
        /// To determine whether the LayoutControl is 
        /// in the scale mode.
        /// </summary>
        [ReadOnly(true)]
        public bool IsScaleMode
        {
            get { return _isScaleMode; }
            set { _isScaleMode = value; }
        }

        [ReadOnly(true)]
        public Point ContextMenuPosition
        {
            get { return _contextMenuPosition; }
        }

        /// <summary>
        /// State info that are shown in the context menu of the image layout.
        /// </summary>
        [ReadOnly(true)]
        public Dictionary<Guid, IStateInfoDescription> StateInfo
        {
            get
            {
                Dictionary<Guid, IStateInfoDescription> result = null;
                // Without a controller the result is null rather than an empty dictionary.
                if (_validationVisualizerController != null)
                {
                    result = _validationVisualizerController.StateInfo;
                }
                return result;
            }
        }

        /// <summary>
        /// ReadOnly(true) only hides editing in the designer property grid; code can still use
        /// these setters.
        /// </summary>
        [ReadOnly(true)]
        public bool ShowCropLine
        {
            get { return _showCropLine; }
            set { _showCropLine = value; }
        }

        [ReadOnly(true)]
        public Color CropLineColor
        {
            get { return _cropLineColor; }
            set { _cropLineColor = value; }
        }

        [ReadOnly(true)]
        public ImageLayoutConstants.WorkMode CurrentWorkMode
        {
            get { return _currentWorkMode; }
            set
            {
                // The old mode is saved before the new one is stored, so _previousWorkMode always
                // holds the mode that was active just before this set; the cursor and the key
                // state are then refreshed for the new mode.
                _previousWorkMode = _currentWorkMode;
                _currentWorkMode = value;
                SetWorkModeCursor();
                this.ProcessKey();
            }
        }

        public bool PreviewInitialized
        {
            get { return _previewInitialized; }
            set { _previewInitialized = value; }
        }

        [ReadOnly(true)]
        public Color OverlapColor
        {
            get { return _overlapColor; }
            set 
            { 
                _overlapColor = value;
                this.Invalidate();
            }
        }

        [ReadOnly(true)]
        public Color RulingLineColor
        {
            get { return _rulingLineColor; }
            set
            {
                _rulingLineColor = value;
                this.Invalidate();
            }
        }

        [ReadOnly(true)]
        public Color MagnetLineColor
        {
            get { return _magnetLineColor; }
            set
            {
                _magnetLineColor = value;
                // The colour is copied into each existing magnet line, because every line draws
                // with its own LineColor.
                for (int i = 0; i < _magnetLines.Count; i++)
                {
                    _magnetLines[i].LineColor = _magnetLineColor;
                }
                this.Invalidate();
            }
        }

        [ReadOnly(true)]
        public Color MarginLineColor
        {
            get { return _marginLineColor; }
            set
            {
                _marginLineColor = value;
                // The paper view's margins keep their own colour, so each one is updated in turn
                // before the redraw.
                for (int i = 0; i < _paperView.Margins.Count; i++)
                {
                    _paperView.Margins[i].LineColor = _marginLineColor;
                }
                this.Invalidate();
            }
        }

        public Color RulerColor
        {
            get { return _rulerColor; }
            set
            {
                _rulerColor = value;
                // Both rulers and the panel behind them share one background colour.
                _vRuler.BackColor = _rulerColor;
                _hRuler.BackColor = _rulerColor;
                _rulerPanel.BackColor = _rulerColor;
                this.Invalidate();
            }
        }
        
        [ReadOnly(true)]
        public Color SelectionColor
        {
            get { return _selectionColor; }
            set
            {
                _selectionColor = value;
                this.Invalidate();
            }
        }

        [ReadOnly(true)]
        public Color HoverColor
        {
            get { return _hoverColor; }
            set
            {
                _hoverColor = value;
                this.Invalidate();
            }
        }

        [ReadOnly(true)]
        public float ImageDistance
        {
            // Convert.ToDecimal throws OverflowException for NaN, infinity or values outside the
            // decimal range, so such a float is not stored.
            get { return (float)_imageDistance; }
            set { _imageDistance = Convert.ToDecimal(value); }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnUserLines
        {
            get { return _useMagnetOnUserLines; }
            set { _useMagnetOnUserLines = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnImages
        {
            get { return _useMagnetOnImages; }
            set { _useMagnetOnImages = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnTop
        {
            get { return _useMagnetOnTop; }
            set { _useMagnetOnTop = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnLeft
        {
            get { return _useMagnetOnLeft; }
            set { _useMagnetOnLeft = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnRight
        {
            get { return _useMagnetOnRight; }
            set { _useMagnetOnRight = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnBottom
        {
            get { return _useMagnetOnBottom; }
            set { _useMagnetOnBottom = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnMiddleCenter
        {
            get { return _useMagnetOnMiddleCenter; }
            set { _useMagnetOnMiddleCenter = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnMargines
        {
            get { return _useMagnetOnMargines; }
            set { _useMagnetOnMargines = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnTopMargin
        {
            get { return _useMagnetOnTopMargin; }
            set { _useMagnetOnTopMargin = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnLeftMargin
        {
            get { return _useMagnetOnLeftMargin; }
            set { _useMagnetOnLeftMargin = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnRightMargin
        {
            get { return _useMagnetOnRightMargin; }
            set { _useMagnetOnRightMargin = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnBottomMargin
        {
            get { return _useMagnetOnBottomMargin; }
            set { _useMagnetOnBottomMargin = value; }
        }

        [ReadOnly(true)]
        public bool UseMagnetOnMiddleCenterMargin
        {
            get { return _useMagnetOnMiddleCenterMargin; }
            set { _useMagnetOnMiddleCenterMargin = value; }
        }

        [ReadOnly(true)]
        public EventHandler<LayoutPreviewEventArgs> LayoutPreviewChange
        {
            // A new delegate is built on every get, but delegates with the same target and method
            // compare equal, so unsubscribing with a second get still removes the handler.
            get { return new EventHandler<LayoutPreviewEventArgs>(LayoutPreviewChangeDelegate); }
        }

        [ReadOnly(true)]
        public IPaperView PaperView
        {
            get
            {
                return _paperView;
            }
            set
            {
                // Handlers are moved from the old view to the new one; removing a handler that was
                // never attached does nothing in C#, so the first replacement is harmless even
                // though InitData hooks only the paper's event.
                if (_paperView != null)
                {
                    _paperView.Paper.OnPropertyChanged -= new EventHandler<PropertyChangedEventArgs>(Paper_OnPropertyChanged);
                    _paperView.OnPropertyChanged -= new EventHandler<PropertyChangedEventArgs>(_paperView_OnPropertyChanged);
                }
                _paperView = value;
                _paperView.Paper.OnPropertyChanged += new EventHandler<PropertyChangedEventArgs>(Paper_OnPropertyChanged);
                _paperView.OnPropertyChanged += new EventHandler<PropertyChangedEventArgs>(_paperView_OnPropertyChanged);
            }
        }

        [ReadOnly(true)]
        public ImageLayoutConstants.LayoutImageView ImageView
        {
            get { return _imageView; }
            set 
            { 
                _imageView = value;
                this.Invalidate();
            }
        }

        [ReadOnly(true)]
        public float SelectedImageBorderThickness
        {
            get { return _selectedImageBorderThickness; }
            set
            {
                _selectedImageBorderThickness = value;
                this.Invalidate();
            }
        }

        [ReadOnly(true)]
        public float HoveredImageBorderThickness
        {
            get { return _hoveredImageBorderThickness; }
            set
            {
                _hoveredImageBorderThickness = value;
                this.Invalidate();
            }
        }

        public float LineBreakPosition
        {
            get { return _lineBreakPosition; }
            set
            {
                // Setting the same value again skips the refit. Any other value refits the view,
                // because JobHeight uses this position on roll paper.
                if (_lineBreakPosition != value)
                {
                    _lineBreakPosition = value;
                    FitToJobSize();
                    this.Invalidate();
                }
            }
        }

        [ReadOnly(true)]
        public float LineBreakThickness
        {
            get { return _lineBreakThickness; }
            set 
            { 
                _lineBreakThickness = value;
                this.Invalidate();
            }
        }

        [ReadOnly(true)]
        public Color LineBreakColor
        {
            get { return _lineBreakColor; }
            set 
            { 
                _lineBreakColor = value;
                this.Invalidate();
            }
        }

        [ReadOnly(true)]
        public DashStyle LineBreakDashStyle
        {
            get { return _lineBreakDashStyle; }
            set 
            { 
                _lineBreakDashStyle = value;
                this.Invalidate();
            }
        }

        [ReadOnly(true)]
        public bool ShowLineBreak
        {
            get { return _showLineBreak; }
            set 
            {
                _showLineBreak = value;
                this.Invalidate();
            }
        }

        [ReadOnly(true)]
        public bool LineBreakPaperOnly
        {
            get { return _lineBreakPaperOnly; }
            set 
            {
                _lineBreakPaperOnly = value;
                this.Invalidate();
            }
        }

        public IUnitPool UnitPool
        {
            set
            {
                this._unitPool = value;
                // The zoom range is worked out again every time a unit pool is assigned.
                this.SetZoomRange(); 
            }
        }

        public ImagePlacement ImagePlacement
        {
            set
            {
                _imagePlacement = value;
            }
        }

        public ContextMenuStrip ImageContextMenu
        {
            set
            {
                // The Opening handler moves with the menu, so a replaced menu no longer calls
                // ImageContextMenu_Opening; assigning null just detaches it.
                if (_imageContextMenu != null)
                {
                    this._imageContextMenu.Opening -=new CancelEventHandler(this.ImageContextMenu_Opening);
                }

                _imageContextMenu = value;

                if (_imageContextMenu != null)
                {
                    this._imageContextMenu.Opening += new CancelEventHandler(this.ImageContextMenu_Opening);
                }
            }
        }

        /// <summary>
        /// Returns the live list; items a caller adds become part of the control's own list.
        /// </summary>
        public List<ToolStripItem> MenuItemsForSelection
        {
            get { return _menuItemsForSelection; }
        }

        public List<ToolStripItem> MenuItemsForNoSelection
        {
            get { return _menuItemsForNoSelection; }
        }

        private float JobWidth
        {
            get { return _paperView.Paper.Width; }
        }

        private float JobHeight
        {
            get
            {
                var result = _paperView.Paper.Height;
                // On roll paper the job ends at the line break, not at the paper height; for
                // example, with the default position of 200, a roll job is 200 units high whatever
                // Paper.Height says.
                if (_paperView.Paper.PaperType == PaperType.Roll)
                {
                    result = _lineBreakPosition;
                }
                return result;
            }
        }

        /// <summary>
        /// Initialize the image layout control
        /// </summary>
        public ImageLayoutControl()
        {
            // InitData must come before the scroll bars and rulers because it creates the paper
            // view and the lists. The validation visualizer is created last, once the control is
            // set up to be passed to it.
            this.InitializeComponent();
            this.InitData();
            this.SetScrollBars(true);
            this.SetRulers();
            this.InitValidationVisualizer();
        }

        /// <summary>
        /// The double cast throws InvalidCastException if the controller is some other
        /// IErrorPoolSubscriber than ValidationVisualizer.
        /// </summary>
        public void SetImageListControlToValidationVisualizer(QUARORIO.Controls.ImageList.ImageListControl control)
        {
            ((ValidationVisualizer)(object)this._validationVisualizerController).ImageListControl = control;
        }

        private void InitValidationVisualizer()
        {
            this._validationVisualizerController = ValidationVisualizer.Create(this, (IPreviewItemAccess)this, (IUpdateValidationVisualization)this);
            // Failing here at construction means other code, such as AddLayout calling Validate,
            // can use the controller without a null check.
            if (this._validationVisualizerController == null)
            {
                throw new NullReferenceException();
            }
        }

        private void InitData()
        {
            // Each instance adds its own handler to this process-wide event.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // With these styles all painting goes through OnPaint into a back buffer, which avoids
            // flicker while dragging and zooming.
            this.SetStyle(ControlStyles.UserPaint |
                          ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.DoubleBuffer, true);
            _preselectedImageId = new List<Guid>();
            _paperView = new PaperView();
            _paperView.Paper.OnPropertyChanged += new EventHandler<PropertyChangedEventArgs>(Paper_OnPropertyChanged);
            _layoutPreviews = new List<QuarorioLayoutPreviewWrapper>();
            _magnetLines = new List<MagnetLine>();
            _processingObjects = new List<object>();

            _magneticDrawMagnetLinesVertical = new List<MagnetLine>();
            _magneticDrawMagnetLinesHorizontal = new List<MagnetLine>();
            _magneticDrawMarginLinesVertical = new List<MarginLine>();
            _magneticDrawMarginLinesHorizontal = new List<MarginLine>();
            _magneticDrawLayoutPointsHorizontal = new List<PointPair>();
            _magneticDrawLayoutPointsVertical = new List<PointPair>();

            // The zoom starts at 1 and the scroll offsets at 0; the magnet distance and the image
            // spacing both default to 10.
            this._zoomIndex = 1;
            this._scrollStepX = 0;
            this._scrollStepY = 0;
            this._magnetisePixel = 10;
            this._imageDistance = 10;
            this._paperOffset = ImageLayoutConstants.PaperOffset;
            this._imageView = ImageLayoutConstants.LayoutImageView.FullView;

            // These run after the paper view and the lists are created above, so they find those
            // objects in place.
            this.SetPixelsPerUnit();
            this.SetZoomRange();

            this._useMagnetOnTop = true;
            this._useMagnetOnLeft = true;
            this._useMagnetOnRight = true;
            this._useMagnetOnBottom = true;
            this._useMagnetOnMiddleCenter = true;
            this._useMagnetOnUserLines = true;
            this._useMagnetOnMargines = true;
            this._useMagnetOnTopMargin = true;
            this._useMagnetOnLeftMargin = true;
            this._useMagnetOnRightMargin = true;
            this._useMagnetOnBottomMargin = true;
            this._useMagnetOnMiddleCenterMargin = true;

            this._selectionColor = Color.FromArgb(0, 70, 185);
            this._hoverColor = Color.CornflowerBlue;
            this._rulingLineColor = Color.Pink;
            this._overlapColor = Color.Red;
            this._rulerColor = Color.Beige;
            this._magnetLineColor = Color.FromArgb(255, 0, 100, 255);
            this._marginLineColor = Color.BlueViolet;

            this._selectedImageBorderThickness = 3f;
            this._hoveredImageBorderThickness = 3f;

            this._lineBreakColor = Color.Black;
            this._lineBreakDashStyle = DashStyle.Dot;
            this._lineBreakPosition = 200;
            this._lineBreakThickness = 1;
            this._showLineBreak = false;

            // The size and the background bitmaps are prepared once the defaults above are set.
            this.SetPreferredSize();

            this.GetProcessingBackground();
            this.GetOverlapBackground();

            // Loading Custom Cursors
            if (_customCursors == null || _customCursors.Count == 0)
            {
                // Each icon resource is turned into a cursor and stored under its CustomCursors
                // key.
                _customCursors = new Dictionary<ImageLayoutConstants.CustomCursors, Cursor>();

                Cursor RotateUpperLeftCursor = IconToCursor(ImageLayoutControlResource.rotateul);
                _customCursors.Add(ImageLayoutConstants.CustomCursors.RotateUpperLeft, RotateUpperLeftCursor);

                Cursor RotateUpperRightCursor = IconToCursor(ImageLayoutControlResource.rotateur);
                _customCursors.Add(ImageLayoutConstants.CustomCursors.RotateUpperRight, RotateUpperRightCursor);

                Cursor RotateLowerLeftCursor = IconToCursor(ImageLayoutControlResource.rotatell);
                _customCursors.Add(ImageLayoutConstants.CustomCursors.RotateLowerLeft, RotateLowerLeftCursor);

                Cursor RotateLowerRightCursor = IconToCursor(ImageLayoutControlResource.rotatelr);
                _customCursors.Add(ImageLayoutConstants.CustomCursors.RotateLowerRight, RotateLowerRightCursor);

                Cursor HandPassiveCursor = IconToCursor(ImageLayoutControlResource.HandPassive);
                _customCursors.Add(ImageLayoutConstants.CustomCursors.HandPassive, HandPassiveCursor);

                Cursor HandActiveCursor = IconToCursor(ImageLayoutControlResource.HandActive);
                _customCursors.Add(ImageLayoutConstants.CustomCursors.HandActive, HandActiveCursor);

                Cursor ZoomInCursor = IconToCursor(ImageLayoutControlResource.zoomIn);
                _customCursors.Add(ImageLayoutConstants.CustomCursors.ZoomIn, ZoomInCursor);

                Cursor ZoomOutCursor = IconToCursor(ImageLayoutControlResource.zoomOut);
                _customCursors.Add(ImageLayoutConstants.CustomCursors.ZoomOut, ZoomOutCursor);

                Cursor ZoomDisableCursor = IconToCursor(ImageLayoutControlResource.zoomDisable);
                _customCursors.Add(ImageLayoutConstants.CustomCursors.ZoomDisable, ZoomDisableCursor);
            }

            this._cropLineColor = Color.CornflowerBlue;
            this._showCropLine = true;

            this._toolTip = new ToolTip();

            this._escPressed = false;

            // Both menu item lists start empty; the properties hand them out as live lists.
            _menuItemsForSelection = new List<ToolStripItem>();
            _menuItemsForNoSelection = new List<ToolStripItem>();

            _menuItemSeparator = new QuarorioToolStripSeparator();

            // The wheel handler is attached in code, next to the other runtime subscriptions.
            this.MouseWheel += new MouseEventHandler(ImageLayoutControl_MouseWheel);

            _onClickTimer = new Timer();
            _onClickTimer.Enabled = false;
            _onClickTimer.Interval = 100;
            _onClickTimer.Tick += new EventHandler(OnClickTimerExpire);
        }

        /// <summary>
        /// The cursor is built from an HICON made from the icon's bitmap; the icon and the bitmap
        /// are disposed when the using blocks end, while the cursor is returned to the caller.
        /// </summary>
        private static Cursor IconToCursor(Icon icon)
        {
            using (icon)
            using (Bitmap bitmap = icon.ToBitmap())
            {
                return new Cursor(bitmap.GetHicon());
            }
        }

        /// <summary>
        /// Clears the mouse-down state, then lets ProcessKey recompute the key-driven mode.
        /// </summary>
        private void ResetFlags()
        {
            _isMouseDown = false;
            ProcessKey();
        }

        #region Validation Visualizer
        bool IErrorPoolSubscriber.Subscribe(IErrorObserver errorObserver, IErrorList errorList)
        {
            // Returns true only when the call was passed on; without a controller nothing
            // subscribes.
            if (this._validationVisualizerController != null)
            {
                this._validationVisualizerController.Subscribe(errorObserver, errorList);
                return true;
            }
            return false;
        }

        void IErrorPoolSubscriber.Validate()
        {
            // we do not have anything to validate so let this empty
            // but the interface requires us to give the implementation
        }

        /// <summary>
        /// Force live invocation of Draw method.
        /// </summary>
        /// <param name="hasJobLayouError">label determining if the job has layouts that overlap</param>
        void IUpdateValidationVisualization.Draw(bool hasJobLayouError)
        {
            // BeginInvoke posts the redraw to the UI thread and returns without waiting for it.
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateValidationVisualizationDrawInvokedDelegate(UpdateValidationVisualizationDrawInvoked), new object[] { hasJobLayouError });
            }
        }

        /// <summary>
        /// Updates the validation visualization and invalidates the screen.
        /// </summary>
        private void UpdateValidationVisualizationDrawInvoked(bool hasJobLayouError)
        {
            // The processing background is always rebuilt; the overlap background is rebuilt only
            // when an overlap error is reported, and the view is then repainted.
            GetProcessingBackground();
            if (hasJobLayouError)
                GetOverlapBackground(hasJobLayouError);
            Invalidate();
        }
        #endregion

        public IList<ILayoutPreview> GetLayoutPreviewCollection()
        {
            // The check returns three states: null (control disposed or without a handle), true
            // (wrong thread) or false (UI thread).
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort((Control)this);
            // returns an empty list if the refenced control is disposed or does not have a handle
            if (invokeRequired == null)
                return new List<ILayoutPreview>(0);

            // Invoke blocks until the UI thread has built the list, so the caller still gets a
            // finished result.
            if (invokeRequired == true)
            {
                return (IList<ILayoutPreview>)Invoke(new GetLayoutPreviewCollectionDelegate(((IPreviewItemAccess)this).GetLayoutPreviewCollection));
            }
            else
            {
                // A new list of the unwrapped DbValue objects is returned, so callers cannot
                // change _layoutPreviews through it.
                List<ILayoutPreview> result = new List<ILayoutPreview>();
                for (int i = 0; i < _layoutPreviews.Count; i++)
                {
                    result.Add(_layoutPreviews[i].DbValue);
                }
                return result;
            }
        }

        public IList<ILayoutPreview> GetLayoutPreviewWrapperCollection()
        {
            // Unlike GetLayoutPreviewCollection, this returns the wrapper objects themselves and
            // builds the copy while holding a lock on the list.
            lock (_layoutPreviews)
            {
                List<ILayoutPreview> result = new List<ILayoutPreview>();
                for (int i = 0; i < _layoutPreviews.Count; i++)
                {
                    result.Add(_layoutPreviews[i]);
                }
                return result;
            }
        }

        /// <summary>
        /// Adding the same preview twice stores it only once.
        /// </summary>
        public bool Add(ILayoutPreview layoutPreview)
        {
            return AddLayout(layoutPreview);
        }
		
		private bool AddLayout(ILayoutPreview layoutPreview)
        {
            bool result = false;

            // Off the UI thread the add is posted back through Add and true is returned at once,
            // before the preview is actually stored.
            if (InvokeCheck.InvokeRequiredShort((Control)this) == true)
            {
                this.BeginInvoke(new AddRemoveItemsDelegate(((IPreviewItemAccess)this).Add), layoutPreview);
                result = true;
            }
            else
            {
                try
                {
                    // Duplicates are found by reference: the == operator on the interface type
                    // compares object identity.
                    bool isFound = false;
                    for (int i = 0; i < _layoutPreviews.Count; i++)
                    {
                        if (_layoutPreviews[i].DbValue == layoutPreview)
                        {
                            isFound = true;
                            break;
                        }
                    }

                    if (!isFound)
                    {
                        // The wrapper is stored before the selection logic runs, so the clearing
                        // loop below also deselects the new wrapper.
                        QuarorioLayoutPreviewWrapper quarorioLayoutPreview = new QuarorioLayoutPreviewWrapper(layoutPreview);
                        _layoutPreviews.Add(quarorioLayoutPreview);
                        // Only interactive previews change the selection or raise the event.
                        if (layoutPreview.IsInteractive)
                        {
                            // With MjmAddRemoveImage set, an earlier preselection match is
                            // forgotten, so every add clears the selection again.
                            if (_mjmAddRemoveImage && _preselectedImageIsSet)
                            {
                                _preselectedImageIsSet = false;
                            }
                            // Example: with preselected IDs {A, B}, adding A clears all, selects A
                            // and sets the flag; adding B keeps A and also selects B; adding C
                            // selects nothing new. With MjmAddRemoveImage on, adding B would leave
                            // only B selected.
                            if (!_preselectedImageIsSet)
                            {
                                for (int i = 0; i < _layoutPreviews.Count; i++)
                                {
                                    _layoutPreviews[i].IsSelected = false;
                                }
                            }
                            // Without preselected IDs, the newest interactive preview becomes the
                            // only selected one.
                            if (_preselectedImageId.Count == 0)
                            {
                                quarorioLayoutPreview.IsSelected = true;
                            }
                            else
                            {
                                // The stored preview must also be an IElement to read its ID; any
                                // other type throws here, and the catch makes Add return false.
                                Guid currentLayoutPreviewId = ((IElement)quarorioLayoutPreview.DbValue).ID;
                                if (_preselectedImageId.Count > 0 && _preselectedImageId.Contains(currentLayoutPreviewId))
                                {
                                    quarorioLayoutPreview.IsSelected = true;
                                    _preselectedImageIsSet = true;
                                }
                            }
                            // An empty selection is reported as null, not as an empty list.
                            if (OnSelectedLayoutPreviewChanged != null)
                            {
                                List<ILayoutPreview> selectedPreviews = this.GetSelectedPreviews();
                                if (selectedPreviews.Count > 0)
                                {
                                    OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(selectedPreviews));
                                }
                                else
                                {
                                    OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(null));
                                }
                            }
                            
                        }
                    }

                    // The size and the scroll bars are updated even when the preview was already
                    // present.
                    this.SetPreferredSize();
                    this.SetScrollBars(true);
                    result = true;
                }
                catch
                {
                    // Any exception ends the add with false and skips the validation below.
                    return false;
                }

                // Adding the image also cause the image to be checked
                _validationVisualizerController.Validate();
            }
            return result;
        }

        /// <summary>
        /// Public entry point for removal, paired with Add.
        /// </summary>
        public bool Remove(ILayoutPreview layoutPreview)
        {
            return RemoveLayout(layoutPreview);
        }
    }
}
