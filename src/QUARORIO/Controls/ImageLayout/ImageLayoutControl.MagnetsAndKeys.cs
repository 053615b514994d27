/*
 * Handles the layout previews, magnet guides and keyboard input of the image layout control.
 * Selection methods mark preview wrappers in _layoutPreviews as selected and report the selected
 * objects through OnSelectedLayoutPreviewChanged. Margin and magnet lines that match a crop
 * direction are gathered into the lists the control draws, with a snap coordinate passed from one
 * line to the next. Magnet lines are created from a ruler click, and the pointer position decides
 * the crop or scale action. Key overrides track Alt, Escape and Space in shared fields, switch
 * between hand and zoom modes, and scroll with the arrow keys when nothing is selected.
 * StateInfoDescription pairs an image status with a message.
 */
#region system usings

using System; 

using System.Collections; 
using System.ComponentModel; 
using System.Collections.Generic;

using System.Drawing; 
using System.Drawing.Printing; 

using System.Windows.Forms; 
using System.Security.Permissions; 
using System.Runtime.CompilerServices;

using System.Windows.Forms.VisualStyles; 
using System.Drawing.Drawing2D; 

#endregion

#region QUARORIO usings

using QUARORIO.Caching.Controller.Preview;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.Dialog;


using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.States;



using QUARORIO.Tools;
using BasicTools;
using BasicTools.Help;









using QUARORIO.Tools.Attributes;


#endregion

namespace QUARORIO.Controls.ImageLayout
{
    public partial class ImageLayoutControl : UserControl, IImageLayoutControl, IPreviewItemAccess, IErrorPoolSubscriber, IUpdateValidationVisualization
    {
        /// <summary>
        /// Bundles a Start and an End point into one value type, so a copy of a PointPair is
        /// independent of the original.
        /// </summary>
        private struct PointPair
        {
            public PointF Start;
            public PointF End;

            public PointPair(PointF start, PointF end)
            {
                Start = start;
                End = end;
            }
        }

        #region Delegates

        /// <summary>
        /// Delegate signatures for passing the control's own methods as values; any target method
        /// must match these return and parameter types exactly.
        /// </summary>
        private delegate System.Collections.Generic.IList<ILayoutPreview> GetLayoutPreviewCollectionDelegate();
        private delegate bool AddRemoveItemsDelegate(ILayoutPreview layoutPreview);
        private delegate void FitToWindowDelegate();
        private delegate void FitToHeightDelegate();
        private delegate void FitToWidthDelegate();
        private delegate void SetScrollBarsDelegate();
        private delegate void SetWorkModeCursorDelegate();
        private delegate void UpdateValidationVisualizationDrawInvokedDelegate(bool hasJobLayouError);

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks _layoutPreviews in order and returns the DbValue of each selected wrapper, so
        /// callers get the underlying previews and not the wrappers. When nothing is selected the
        /// result is a new empty list, never null.
        /// </summary>
        private List<ILayoutPreview> GetSelectedPreviews()
        {
            List<ILayoutPreview> selectedLayoutPreviews = new List<ILayoutPreview>();

            for (int i = 0; i < _layoutPreviews.Count; i++)
            {
                if (_layoutPreviews[i].IsSelected)
                {
                    selectedLayoutPreviews.Add(_layoutPreviews[i].DbValue);
                }
            }

            return selectedLayoutPreviews;
        }

        /// <summary>
        /// Same walk as GetSelectedPreviews, but it returns the wrappers themselves; ProcessCmdKey
        /// uses the count to decide whether arrow keys scroll or go to the base handler.
        /// </summary>
        private List<QuarorioLayoutPreviewWrapper> GetSelectedPreviewWrappers()
        {
            List<QuarorioLayoutPreviewWrapper> selectedLayoutPreviews = new List<QuarorioLayoutPreviewWrapper>();

            for (int i = 0; i < _layoutPreviews.Count; i++)
            {
                if (_layoutPreviews[i].IsSelected)
                {
                    selectedLayoutPreviews.Add(_layoutPreviews[i]);
                }
            }

            return selectedLayoutPreviews;
        }

        /// <summary>
        /// Sets IsSelected on every non-null interactive wrapper and never clears a selection, so
        /// non-interactive previews keep whatever state they had.
        /// </summary>
        public void SelectAllLayoutPreviews()
        {
            for (int i = 0; i < _layoutPreviews.Count; i++)
            {
                QuarorioLayoutPreviewWrapper quarorioLayoutPreview = _layoutPreviews[i];
                if (quarorioLayoutPreview != null && quarorioLayoutPreview.IsInteractive)
                {
                    quarorioLayoutPreview.IsSelected = true;
                }
            }

            // The event is raised only when someone has subscribed. An empty selection is reported
            // with null instead of an empty list, so handlers must test for null.
            if (OnSelectedLayoutPreviewChanged != null)
            {
                List<ILayoutPreview> previews = GetSelectedPreviews();

                if (previews.Count > 0)
                {
                    OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(previews));
                }
                else
                {
                    OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(null));
                }
            }
        }

        /// <summary>
        /// Adds one preview to the selection without clearing the others. Only a wrapper that is in
        /// _layoutPreviews and is interactive gets selected, but any non-null argument still
        /// triggers the background call, a repaint and the selection event.
        /// </summary>
        public void SelectLayoutPreview(ILayoutPreview layoutPreview)
        {
            if (layoutPreview != null)
            {
                QuarorioLayoutPreviewWrapper quarorioLayoutPreview = layoutPreview as QuarorioLayoutPreviewWrapper;

                if (_layoutPreviews.Contains(quarorioLayoutPreview) && quarorioLayoutPreview.IsInteractive)
                {
                    quarorioLayoutPreview.IsSelected = true;
                }

                GetProcessingBackground();
                Invalidate();

                if (OnSelectedLayoutPreviewChanged != null)
                {
                    List<ILayoutPreview> previews = GetSelectedPreviews();

                    if (previews.Count > 0)
                    {
                        OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(previews));
                    }
                    else
                    {
                        OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(null));
                    }
                }
            }
        }

        #region Magnet Processors

        /// <summary>
        /// For CropLeft or CropRight it gathers vertical margins, and for CropTop or CropBottom
        /// horizontal ones; every other action adds nothing and returns calcCoordinates unchanged.
        /// Each GetTopLines call receives calcCoordinates by ref and may change it, so the value
        /// carries from one margin to the next and the loop order affects the result.
        /// </summary>
        private decimal AddMarginLines(ImageLayoutConstants.ProcessingAction action, decimal zoomIndex, decimal pixelsPerUnit, decimal calcCoordinates)
        {
            for (int i = 0; i < _paperView.Margins.Count; i++)
            {
                // Margin positions are passed to GetTopLines as stored, while AddMagnetLines
                // divides its positions by pixelsPerUnit first.
                decimal marginPosition = Convert.ToDecimal(_paperView.Margins[i].Position);
                if (action == ImageLayoutConstants.ProcessingAction.CropRight || 
                    action == ImageLayoutConstants.ProcessingAction.CropLeft)
                {
                    if (_paperView.Margins[i].Orientation == ImageLayoutConstants.Orientation.Vertical)
                    {
                        ICollection<MarginLine> topLines = _paperView.Margins[i].GetTopLines(zoomIndex, pixelsPerUnit,
                            ref calcCoordinates, this._magnetisePixel, marginPosition);

                        _magneticDrawMarginLinesVertical.AddRange(topLines);
                    }
                }

                if (action == ImageLayoutConstants.ProcessingAction.CropTop || 
                    action == ImageLayoutConstants.ProcessingAction.CropBottom)
                {
                    if (_paperView.Margins[i].Orientation == ImageLayoutConstants.Orientation.Horizontal)
                    {
                        ICollection<MarginLine> topLines = _paperView.Margins[i].GetTopLines(zoomIndex, pixelsPerUnit,
                            ref calcCoordinates, this._magnetisePixel, marginPosition);

                        _magneticDrawMarginLinesHorizontal.AddRange(topLines);
                    }
                }
            }

            return calcCoordinates;
        }

        /// <summary>
        /// Same direction filter and ref-threading of calcCoordinates as AddMarginLines, but over
        /// the user magnet lines, filling the magnet draw lists instead of the margin ones.
        /// </summary>
        private decimal AddMagnetLines(ImageLayoutConstants.ProcessingAction action, decimal zoomIndex, decimal pixelsPerUnit, decimal calcCoordinates)
        {
            for (int i = 0; i < _magnetLines.Count; i++)
            {
                // The stored position is divided by pixelsPerUnit; for example 300 with
                // pixelsPerUnit 2 gives 150. A pixelsPerUnit of zero throws DivideByZeroException,
                // because decimal division does.
                decimal magnetLinePosition = Convert.ToDecimal(_magnetLines[i].Position) / pixelsPerUnit;

                if (action == ImageLayoutConstants.ProcessingAction.CropRight || 
                    action == ImageLayoutConstants.ProcessingAction.CropLeft)
                {
                    if (_magnetLines[i].Orientation == ImageLayoutConstants.Orientation.Vertical)
                    {
                        _magneticDrawMagnetLinesVertical.AddRange(
                            _magnetLines[i].GetTopLines(zoomIndex, pixelsPerUnit, ref calcCoordinates, this._magnetisePixel,
                            magnetLinePosition));
                    }
                }

                if (action == ImageLayoutConstants.ProcessingAction.CropTop || 
                    action == ImageLayoutConstants.ProcessingAction.CropBottom)
                {
                    if (_magnetLines[i].Orientation == ImageLayoutConstants.Orientation.Horizontal)
                    {
                        _magneticDrawMagnetLinesHorizontal.AddRange(
                            _magnetLines[i].GetTopLines(zoomIndex, pixelsPerUnit, ref calcCoordinates, this._magnetisePixel,
                            magnetLinePosition));
                    }
                }
            }

            return calcCoordinates;
        }

        /// <summary>
        /// Builds the snap candidates of one span in the order start, middle, end, each only if its
        /// flag is set. For example, position 10 and size 40 give 10, 30 and 50. With no flag set
        /// the list is empty. A NaN or infinite float makes Convert.ToDecimal throw
        /// OverflowException.
        /// </summary>
        private static List<decimal> GetCoordinates(bool useMagnetOnTop, bool useMagnetOnMiddle, bool useMagnetOnBottom, 
            float position, float size) 
        {
            var enabledTypes = new List<decimal>();
            if (useMagnetOnTop)
            {
                enabledTypes.Add(Convert.ToDecimal(position));
            }
            if (useMagnetOnMiddle)
            {
                enabledTypes.Add(Convert.ToDecimal(position) + Convert.ToDecimal(size) / 2);
            }
            if (useMagnetOnBottom)
            {
                enabledTypes.Add(Convert.ToDecimal(position) + Convert.ToDecimal(size));
            }
            return enabledTypes;
        }

        /// <summary>
        /// Maps a client point to paper coordinates: add the scroll offset, remove the paper
        /// margin, then undo the zoom. For example, scroll 100, X 50, offset 20 and zoom 2 give
        /// (100 + 50 - 20) / 2 = 65. A zoom of 0 yields infinity.
        /// </summary>
        private PointF GetPointCoordinatesInLayout(PointF point)
        {
            float x = _scrollStepX + point.X - _paperOffset;
            float y = _scrollStepY + point.Y - _paperOffset;

            x /= _zoomIndex;
            y /= _zoomIndex;

            return new PointF(x, y);
        }

        #endregion

        #region Perform Actions on Processing Object

        /// <summary>
        /// A horizontal ruler creates a horizontal line at the pointer's Y position, and any other
        /// ruler creates a vertical line at X, both using the same mapping as
        /// GetPointCoordinatesInLayout. The new line goes into slot 0 of _processingObjects and the
        /// action becomes Move, so the drag that follows moves this line.
        /// </summary>
        private void PerformActionCreateMagnetLine(RulerControl selectedRuler, Point point)
        {
            if (selectedRuler.Orientation == ImageLayoutConstants.Orientation.Horizontal)
            {
                MagnetLine magnetLine = new MagnetLine();

                magnetLine.LineColor = this._magnetLineColor;
                magnetLine.Orientation = ImageLayoutConstants.Orientation.Horizontal;
                magnetLine.Position = (point.Y + this._scrollStepY - this._paperOffset) / this._zoomIndex;
                magnetLine.Magnetized = true;

                _processingObjects[0] = magnetLine;

                _processingAction = ImageLayoutConstants.ProcessingAction.Move;

                if (!_magnetLines.Contains(magnetLine))
                {
                    _magnetLines.Add(magnetLine);
                    magnetLine.IsHovered = true;
                }
                Invalidate();
            }
            else
            {
                MagnetLine magnetLine = new MagnetLine();

                magnetLine.LineColor = this._magnetLineColor;
                magnetLine.Orientation = ImageLayoutConstants.Orientation.Vertical;
                magnetLine.Position = (point.X + this._scrollStepX - this._paperOffset) / this._zoomIndex;
                magnetLine.Magnetized = true;

                _processingObjects[0] = magnetLine;

                _processingAction = ImageLayoutConstants.ProcessingAction.Move;

                if (!_magnetLines.Contains(magnetLine))
                {
                    _magnetLines.Add(magnetLine);
                    magnetLine.IsHovered = true;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Hit-tests the point against the selected rectangle. Edges get a tolerance of 5 px, and
        /// Ctrl or scale mode turns a crop into a scale. If nothing matches, the layoutAction
        /// passed in is returned unchanged. Example: with Left 100, Right 200, Top 50 and Bottom
        /// 150, the point (150, 53) gives CropTop, or ScaleTop when Ctrl is held.
        /// </summary>
        private ImageLayoutConstants.ProcessingAction PerformActionSelectedLayoutMove(Point processingPoint, RectangleF intersectionCoordinates,
          ImageLayoutConstants.ProcessingAction layoutAction)
        {
            // Keyboard reads the live modifier state at call time, not the state stored with the
            // mouse event.
            Microsoft.VisualBasic.Devices.Keyboard keyboard = new Microsoft.VisualBasic.Devices.Keyboard();

            if (processingPoint.X >= intersectionCoordinates.Left && processingPoint.X <= intersectionCoordinates.Right)
            {
                // The top edge is tested before the bottom edge, so on a rectangle less than 10 px
                // tall a point near both edges resolves to the top.
                if (processingPoint.Y <= intersectionCoordinates.Top + 5f && processingPoint.Y >= intersectionCoordinates.Top - 5f)
                {
                    if ((this._isScaleMode || keyboard.CtrlKeyDown))
                    {
                        layoutAction = ImageLayoutConstants.ProcessingAction.ScaleTop;
                    }
                    else
                    {
                        layoutAction = ImageLayoutConstants.ProcessingAction.CropTop;
                    }
                }
                else if (processingPoint.Y <= intersectionCoordinates.Bottom + 5f && processingPoint.Y >= intersectionCoordinates.Bottom - 5f)
                {
                    if ((this._isScaleMode || keyboard.CtrlKeyDown))
                    {
                        layoutAction = ImageLayoutConstants.ProcessingAction.ScaleBottom;
                    }
                    else
                    {
                        layoutAction = ImageLayoutConstants.ProcessingAction.CropBottom;
                    }
                }
            }
            else if (processingPoint.Y >= intersectionCoordinates.Top && processingPoint.Y <= intersectionCoordinates.Bottom)
            {
                if (processingPoint.X <= intersectionCoordinates.Left + 5f && processingPoint.X >= intersectionCoordinates.Left - 5f)
                {
                    if ((this._isScaleMode || keyboard.CtrlKeyDown))
                    {
                        layoutAction = ImageLayoutConstants.ProcessingAction.ScaleLeft;
                    }
                    else
                    {
                        layoutAction = ImageLayoutConstants.ProcessingAction.CropLeft;
                    }
                }
                else if (processingPoint.X <= intersectionCoordinates.Right + 5f && processingPoint.X >= intersectionCoordinates.Right - 5f)
                {
                    if ((this._isScaleMode || keyboard.CtrlKeyDown))
                    {
                        layoutAction = ImageLayoutConstants.ProcessingAction.ScaleRight;
                    }
                    else
                    {
                        layoutAction = ImageLayoutConstants.ProcessingAction.CropRight;
                    }
                }
            }

            // Corner hits use a 4 px box and override any edge result, but only while scaling.
            // Top-right gives NESWTop, bottom-left NESWBottom, top-left NWSETop and bottom-right
            // NWSEBottom. Example: (203, 52) on the rectangle above first becomes CropRight, then
            // ScaleNESWTop when Ctrl is held.
            if ((this._isScaleMode || keyboard.CtrlKeyDown))
            {
                if (processingPoint.X >= intersectionCoordinates.Right - 4 && processingPoint.X <= intersectionCoordinates.Right + 4 &&
                    processingPoint.Y >= intersectionCoordinates.Top - 4 && processingPoint.Y <= intersectionCoordinates.Top + 4)
                {
                    layoutAction = ImageLayoutConstants.ProcessingAction.ScaleNESWTop;
                }
                else if (processingPoint.X >= intersectionCoordinates.Left - 4 && processingPoint.X <= intersectionCoordinates.Left + 4 &&
                        processingPoint.Y >= intersectionCoordinates.Bottom - 4 && processingPoint.Y <= intersectionCoordinates.Bottom + 4)
                {

                    layoutAction = ImageLayoutConstants.ProcessingAction.ScaleNESWBottom;
                }
                else if (processingPoint.X >= intersectionCoordinates.Left - 4 && processingPoint.X <= intersectionCoordinates.Left + 4 &&
                        processingPoint.Y >= intersectionCoordinates.Top - 4 && processingPoint.Y <= intersectionCoordinates.Top + 4)
                {
                    layoutAction = ImageLayoutConstants.ProcessingAction.ScaleNWSETop;
                }
                else if (processingPoint.X >= intersectionCoordinates.Right - 4 && processingPoint.X <= intersectionCoordinates.Right + 4 &&
                    processingPoint.Y >= intersectionCoordinates.Bottom - 4 && processingPoint.Y <= intersectionCoordinates.Bottom + 4)
                {
                    layoutAction = ImageLayoutConstants.ProcessingAction.ScaleNWSEBottom;
                }
            }
            return layoutAction;
        }

        #endregion

        #region Addapters

        /// <summary>
        /// When read-only, every key returns false without reaching the base handler. F1 opens
        /// context help. With any preview selected, keys go to the base handler. Otherwise the
        /// plain arrow keys scroll the visible bars. keyData carries modifiers, so Shift+Down is
        /// not Keys.Down and falls through to the base handler. F1 and the handled arrows still
        /// return false.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool boool = false;

            if (!_readOnly)
            {
                List<QuarorioLayoutPreviewWrapper> selectedPreviews = GetSelectedPreviewWrappers();

                if (keyData == Keys.F1)
                {
                    QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                }
                else if (selectedPreviews.Count > 0)
                {
                    boool = base.ProcessCmdKey(ref msg, keyData);
                }
                else
                {
                    // Zoom and unit set the step size in ManualScroll: SmallChange is 2 × zoom ×
                    // unit and LargeChange is 4 × zoom × unit.
                    int zoom = GetZoom();
                    int unit = GetUnit();

                    if (keyData == Keys.Down)
                    {
                        if (_vBar != null && _vBar.Visible)
                        {
                            _vBar.ManualScroll(false, zoom, unit);
                        }
                    }
                    else if (keyData == Keys.Up)
                    {
                        if (_vBar != null && _vBar.Visible)
                        {
                            _vBar.ManualScroll(true, zoom, unit);
                        }
                    }
                    else if (keyData == Keys.Right)
                    {
                        if (_hBar != null && _hBar.Visible)
                        {
                            _hBar.ManualScroll(false, zoom, unit);
                        }
                    }
                    else if (keyData == Keys.Left)
                    {
                        if (_hBar != null && _hBar.Visible)
                        {
                            _hBar.ManualScroll(true, zoom, unit);
                        }
                    }
                    else
                    {
                        boool = base.ProcessCmdKey(ref msg, keyData);
                    }
                }
            }
            return boool;
        }

        /// <summary>
        /// Each lowercase 's' that arrives while _altKeyPressed is set flips
        /// _supportToolKeyPressed; an uppercase 'S' does not. The character always goes on to the
        /// base handler.
        /// </summary>
        protected override bool ProcessDialogChar(char charCode)
        {
            if ((charCode == 's') && _altKeyPressed)
            {
                _supportToolKeyPressed = !_supportToolKeyPressed;
            }

            return base.ProcessDialogChar(charCode);
        }

        /// <summary>
        /// For key messages, and for any message whose WParam is the Escape code, it records
        /// Escape, runs ProcessKey and swallows the message while Alt is down. The cursor update
        /// and the synchronous Refresh run for every previewed message unless the control is
        /// read-only.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.ControlThread)]
        protected override bool ProcessKeyPreview(ref Message m)
        {
            bool booll = false;

            if (!_readOnly)
            {
                const int WM_KEYDOWN = 0x0100;
                const int WM_KEYUP = 0x0101;
                const int WM_SYSKEYDOWN = 0x0104;
                const int WM_SYSKEYUP = 0x0105;
                // 0x1B is the Windows virtual-key code for Escape; it is compared against WParam
                // for any message, not only key messages.
                IntPtr VK_ESCAPE = new IntPtr(0x1b);

                if (m.Msg == WM_KEYDOWN || m.Msg == WM_KEYUP ||
                    m.Msg == WM_SYSKEYDOWN || m.Msg == WM_SYSKEYUP || m.WParam == VK_ESCAPE)
                {
                    if (m.WParam == VK_ESCAPE)
                    {
                        _escPressed = true;
                    }
                    else
                    {
                        _escPressed = false;
                    }

                    ProcessKey();
                    Microsoft.VisualBasic.Devices.Keyboard keyboard = new Microsoft.VisualBasic.Devices.Keyboard();

                    if (keyboard.AltKeyDown)
                    {
                        _altKeyPressed = true;
                        // Replacing m with an empty Message makes its Msg zero, so the key-up
                        // check below never fires for a swallowed Alt message and _escPressed is
                        // not cleared there.
                        m = new Message();
                        booll = true;
                    }
                    else
                    {
                        _altKeyPressed = false;
                        booll = base.ProcessKeyPreview(ref m);
                    }
                }
                else
                {
                    booll = base.ProcessKeyPreview(ref m);
                }

                // Escape stays recorded until a key-up arrives while no mouse button is down, so
                // it persists through a drag.
                if (m.Msg == WM_KEYUP && !_isMouseDown)
                {
                    this._escPressed = false;
                }

                SetWorkModeCursor();
                Refresh();
            }
            return booll;
        }

        /// <summary>
        /// Outside Work mode, this tracks Space as a temporary hand tool; Alt down counts as Space
        /// not held. Example: in ZoomIn, pressing Space stores ZoomIn as the previous mode and
        /// switches to Hand. On the next key message with Space released, the Hand case restores
        /// ZoomIn.
        /// </summary>
        private void ProcessKey()
        {
            // In Work mode nothing is tracked, and _altKeyPressed is left as it was.
            if (!(this._currentWorkMode == ImageLayoutConstants.WorkMode.Work))
            {
                Microsoft.VisualBasic.Devices.Keyboard keyboard = new Microsoft.VisualBasic.Devices.Keyboard();

                bool isSpaceKeyDown = NativeOSCalls.IsPressed(Keys.Space);

                if (keyboard.AltKeyDown)
                {
                    isSpaceKeyDown = false;
                    _altKeyPressed = true;
                }
                else
                {
                    _altKeyPressed = false;
                }

                switch (this._currentWorkMode)
                {
                    case ImageLayoutConstants.WorkMode.Hand:

                        // Hand mode is kept only while Space is held without Alt and hand mode is
                        // allowed; any other case returns to the previous mode.
                        if (!_altKeyPressed)
                        {
                            if (isSpaceKeyDown && _canUseHandMode)
                            {
                                break;
                            }
                        }
                        this._currentWorkMode = this._previousWorkMode;
                        SetWorkModeCursor();
                        break;

                    case ImageLayoutConstants.WorkMode.ZoomIn:

                        if (_altKeyPressed)
                        {
                            SetWorkModeCursor();
                            break;
                        }
                        else if (isSpaceKeyDown)
                        {
                            // When hand mode is not allowed, Space only refreshes the cursor, and
                            // the zoom mode stays.
                            if (_canUseHandMode)
                            {
                                this._previousWorkMode = this._currentWorkMode;
                                this._currentWorkMode = ImageLayoutConstants.WorkMode.Hand;
                            }
                            SetWorkModeCursor();
                        }
                        break;

                    case ImageLayoutConstants.WorkMode.ZoomOut:

                        if (_altKeyPressed)
                        {
                            SetWorkModeCursor();
                            break;
                        }
                        else if (isSpaceKeyDown)
                        {
                            if (_canUseHandMode)
                            {
                                this._previousWorkMode = this._currentWorkMode;
                                this._currentWorkMode = ImageLayoutConstants.WorkMode.Hand;
                            }
                            SetWorkModeCursor();
                        }
                        break;

                    case ImageLayoutConstants.WorkMode.Work:
                        break;

                    default:
                        break;
                }
            }
        }

        #endregion

        #endregion

        #region Protected Methods

        /// <summary>
        /// CleanUp and the designer components are released only on an explicit dispose; the base
        /// class is always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CleanUp();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Initialize Component

        /// <summary>
        /// Designer setup: the context menu and tooltip are owned by components, so Dispose
        /// releases them. AutoScaleMode None turns off font and DPI scaling, and ApplyResources
        /// runs after the fixed property values, so resource entries can replace them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageLayoutControl));
            this._imageContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolTipPreview = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();

            //
            // _imageContextMenu
            //
            
            _imageContextMenu.Name = "_imageContextMenu";
            resources.ApplyResources(_imageContextMenu, "_imageContextMenu");

            this.toolTipPreview.ShowAlways = true;

            // 
            // ImageLayoutControl
            //
            
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);

            this.Name = "ImageLayoutControl";
            resources.ApplyResources(this, "$this");

            this.MouseLeave += new System.EventHandler(ImageLayoutControl_MouseLeave);

            this.Paint += new System.Windows.Forms.PaintEventHandler(ImageLayoutControl_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(ImageLayoutControl_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(ImageLayoutControl_MouseDown);

            this.Resize += new System.EventHandler(ImageLayoutControl_Resize);

            this.MouseUp += new System.Windows.Forms.MouseEventHandler(ImageLayoutControl_MouseUp);
            this.MouseEnter += new System.EventHandler(ImageLayoutControl_MouseEnter);

            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Mutable pair of an image status and a message. Nothing is validated, so a null message is
    /// stored as it is.
    /// </summary>
    public class StateInfoDescription : IStateInfoDescription
    {
        private ImageStatus _state;
        private string _stateMessage;

        public StateInfoDescription(ImageStatus state, string stateMessage)
        {
            _state = state;
            _stateMessage = stateMessage;
        }

        public ImageStatus State
        {
            get { return _state; }
            set { _state = value; }
        }

        public string StateMessage
        {
            get { return _stateMessage; }
            set { _stateMessage = value; }
        }
    }
}
