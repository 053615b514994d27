/*
 * Part of a WinForms image layout control. It picks the cursor for the current work mode, keeps a
 * cursor position inside the area bounded by the two rulers and the control's edges, and hit-tests
 * layout previews to choose a move or corner-rotate action. It applies preview image and state
 * notifications that may arrive off the UI thread, and recomputes the paper offset and line break
 * position. It also snaps a dragged preview to the edges or centre of another preview's frame.
 * Snapping rewrites the dragged X or Y through ref parameters and fills the shared
 * _magneticDrawLayoutPointsHorizontal/_magneticDrawLayoutPointsVertical lists with guide-line
 * segments.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Diagnostics;


using QUARORIO.Caching.Controller.Preview;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.Properties;
using QUARORIO.Controls.Properties;
using QUARORIO.Tools.Attributes;


namespace QUARORIO.Controls.ImageLayout
{
    public partial class ImageLayoutControl : UserControl, IImageLayoutControl , IPreviewItemAccess  , IErrorPoolSubscriber , IUpdateValidationVisualization
    {
        #region Class Methods

        /// <summary>
        /// Sets the cursor that belongs to the current work mode.
        /// </summary>
        private void SetWorkModeCursor()
        {
            // Off the UI thread the call is re-run synchronously through Invoke and this pass
            // returns, so the cursor and selection are only ever changed on the control's own
            // thread.
            if (this.InvokeRequired)
            {
                base.Invoke(new SetWorkModeCursorDelegate(this.SetWorkModeCursor));
                return;
            }
            switch (_currentWorkMode)
            {
                // Hand mode first clears every selection and repaints, so no preview stays
                // highlighted while the view is panned.
                case ImageLayoutConstants.WorkMode.Hand:
                    DeselectAll();
                    RefreshAll();
                    Cursor = ImageLayoutControl._customCursors[ImageLayoutConstants.CustomCursors.HandPassive];
                    break;

                case ImageLayoutConstants.WorkMode.ZoomIn:
                    SetZoomInCursor();
                    break;

                case ImageLayoutConstants.WorkMode.ZoomOut:
                    SetZoomOutCursor();
                    break;

                case ImageLayoutConstants.WorkMode.Work:
                    // The physical Ctrl key state is read directly rather than from a tracked
                    // flag; while Ctrl is held the current cursor is left untouched instead of
                    // being reset to the default arrow.
                    Microsoft.VisualBasic.Devices.Keyboard keyboard = new Microsoft.VisualBasic.Devices.Keyboard();
                    if (!keyboard.CtrlKeyDown)
                        Cursor = Cursors.Default;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Alt inverts the zoom direction, so with Alt held the zoom-in mode shows the zoom-out
        /// cursor. The disabled cursor appears once the index has reached the limit for the
        /// effective direction; e.g. with _zoomIndex equal to _zoomIndexMax and no Alt, ZoomDisable
        /// is shown.
        /// </summary>
        private void SetZoomInCursor()
        {
            if (!_altKeyPressed)
            {
                Cursor =  _zoomIndex < _zoomIndexMax ? Cursor = ImageLayoutControl._customCursors[ImageLayoutConstants.CustomCursors.ZoomIn] : Cursor = ImageLayoutControl._customCursors[ImageLayoutConstants.CustomCursors.ZoomDisable];
            }
            else
            {
                Cursor =  _zoomIndex > _zoomIndexMin ? Cursor = ImageLayoutControl._customCursors[ImageLayoutConstants.CustomCursors.ZoomOut] : Cursor = ImageLayoutControl._customCursors[ImageLayoutConstants.CustomCursors.ZoomDisable];
            }
        }

        /// <summary>
        /// Mirror of SetZoomInCursor: without Alt it shows zoom-out unless _zoomIndex is already at
        /// _zoomIndexMin, and with Alt it shows zoom-in unless _zoomIndex is at _zoomIndexMax.
        /// </summary>
        private void SetZoomOutCursor()
        {
            if (!_altKeyPressed)
            {
                Cursor =  _zoomIndex > _zoomIndexMin ? Cursor = ImageLayoutControl._customCursors[ImageLayoutConstants.CustomCursors.ZoomOut] : Cursor = ImageLayoutControl._customCursors[ImageLayoutConstants.CustomCursors.ZoomDisable];
            }
            else
            {
                Cursor =  _zoomIndex < _zoomIndexMax ? Cursor = ImageLayoutControl._customCursors[ImageLayoutConstants.CustomCursors.ZoomIn] : Cursor = ImageLayoutControl._customCursors[ImageLayoutConstants.CustomCursors.ZoomDisable];
            }
        }

        

        /// <summary>
        ///  Synchronize all layout previews between cached and database.
        /// </summary>
        private void SynchronizeData()
        {
            // Each wrapper synchronises itself in list order; with no previews nothing happens.
            for (int i = 0; i < _layoutPreviews.Count; i++)
            {
                _layoutPreviews[i].Synhronize();
            }
        }

      

        /// <summary>
        /// Returns (-1,-1) when the cursor already lies inside the working area: right of the
        /// vertical ruler, below the horizontal ruler and within the control's right and bottom
        /// edges. Otherwise it returns the cursor clamped into that area, one axis at a time.
        /// </summary>
        private Point SetCursorPosition()
        {
            Point cursorPosition = new Point(-1, -1);
            Rectangle rulerLocationV = new Rectangle();
            // Converting an empty rectangle to screen coordinates yields the control's screen
            // origin with zero size, so only X/Y of these rectangles are used and the widths come
            // from the controls themselves.
            rulerLocationV = _vRuler.RectangleToScreen(rulerLocationV);
            Rectangle rulerLocationH = new Rectangle();
            rulerLocationH = _hRuler.RectangleToScreen(rulerLocationH);
            Rectangle controlLocation = new Rectangle();
            controlLocation = this.RectangleToScreen(controlLocation);

            // The inner condition is the in-area test; its negation means at least one coordinate
            // is outside and must be clamped.
            if (!((Cursor.Position.X >= rulerLocationV.X + _vRuler.Width &&
                Cursor.Position.Y >= rulerLocationH.Top + _hRuler.Height)
                && (Cursor.Position.X <= controlLocation.X + this.Width &&
                Cursor.Position.Y <= controlLocation.Y + this.Height)))
            {
                int xPos = Cursor.Position.X;
                int yPos = Cursor.Position.Y;

                // Example: vertical ruler at screen X 100 with width 20 gives a minimum X of 120,
                // so a cursor at X 90 is moved to 120 while an in-range Y is kept.
                if (Cursor.Position.X < rulerLocationV.X + _vRuler.Width)
                {
                    xPos = rulerLocationV.X + _vRuler.Width;
                }
                if (Cursor.Position.Y < rulerLocationH.Top + _hRuler.Height)
                {
                    yPos = rulerLocationH.Top + _hRuler.Height;
                }
                // The right and bottom limits are the control's screen origin plus its own size,
                // so the clamp can reach the control's last pixel edge.
                if (Cursor.Position.X > controlLocation.X + this.Width)
                {
                    xPos = controlLocation.X + this.Width;
                }
                if (Cursor.Position.Y > controlLocation.Y + this.Height)
                {
                    yPos = controlLocation.Y + this.Height;
                }
                cursorPosition = new Point(xPos, yPos);
            }
            return cursorPosition;
        }

        /// <summary>
        /// this method is called by preview controller
        /// don't rename
        /// </summary>
        private void LayoutPreviewChangeDelegate(object sender, LayoutPreviewEventArgs e)
        {
            // When raised from another thread the images are cloned into a new args object before
            // the asynchronous BeginInvoke, so the caller may release its own image while the UI
            // thread still uses the copy.
            if (this.InvokeRequired)
            {
              LayoutPreviewEventArgsWithDispose args =   new LayoutPreviewEventArgsWithDispose(e.LayoutPreview,
                                                                                e.PreviewImage!= null ? (Image)e.PreviewImage.Clone() : null
                                                                                );
              // BeginInvoke posts and returns at once; the real work happens when this method runs
              // again on the UI thread with the cloned args.
              BeginInvoke(new EventHandler<LayoutPreviewEventArgs>(LayoutPreviewChangeDelegate), new[] { sender, args });
                return;
            }

            // A null preview image resets every wrapper that has a database value; otherwise only
            // the wrappers whose DbValue matches the reported preview by == are reset and given
            // the new image.
            if (e.PreviewImage == null)
            {
                for (int index = 0; index < this._layoutPreviews.Count; index++)
                {
                    if (_layoutPreviews[index].DbValue != null)
                    {
                        _layoutPreviews[index].ResetValues();
                    }
                }
            }
            else
            {
                for (int index = 0; index < _layoutPreviews.Count; index++)
                {
                    if (_layoutPreviews[index].DbValue == e.LayoutPreview)
                    {
                        _layoutPreviews[index].ResetValues();
                        _layoutPreviews[index].SetPreviewImage(e.PreviewImage);
                    }
                }
            }
            // After any change the line break, event wiring and both backgrounds are rebuilt
            // before repainting, because a new image can change frame sizes and overlap.
            SetLineBreakPosition();
            UpdateControl();
            GetProcessingBackground();
            GetOverlapBackground();

            Invalidate();
            // When the args object implements IDisposable, such as a cloned copy made above, it is
            // disposed here once its images have been handed over.
            if (e is IDisposable)
                (e as IDisposable).Dispose();
        }

        /// <summary>
        /// Uses the paper's fixed length when it is positive; otherwise the lowest frame bottom
        /// among all previews, or 0 when there are none. Example: frame bottoms 120 and 85 with no
        /// fixed length give 120.
        /// </summary>
        private void SetLineBreakPosition()
        {
            float bottom = 0f;

            if (_paperView.Paper.FixedLength > 0)
            {
                bottom = _paperView.Paper.FixedLength;
            }
            else
            {
                for (int i = 0; i < _layoutPreviews.Count; i++)
                {
                    if (_layoutPreviews[i].Frame.Bottom > bottom)
                        bottom = _layoutPreviews[i].Frame.Bottom;
                }
            }

            LineBreakPosition = bottom;
        }

        /// <summary>
        /// Determine:
        /// - which layout preview image was clicked and set if image was found (1)
        /// - which type of action will be performed on selected layout preview (2)
        /// </summary>
        private bool IsLayoutPreviewPoint(QuarorioLayoutPreviewWrapper layoutPreview, Point processingPoint, out ImageLayoutConstants.ProcessingAction layoutAction)
        {
            // Non-interactive previews never count as hit and report NoAction.
            layoutAction = ImageLayoutConstants.ProcessingAction.NoAction;
            bool isLayoutPreviewPoint = false;
            if (!layoutPreview.IsInteractive)
                return isLayoutPreviewPoint;

            // Paper units are turned into screen pixels by multiplying by pixels-per-unit and the
            // zoom index; every rectangle below is in scrolled screen pixels.
            float zoomUnit = _pixelsPerUnit * _zoomIndex;
            float calcPaperX = 0;
            float calcPaperY = 0;
            float calcPaperWidth = 0;
            float calcPaperHeight = 0;
            // The visible paper rectangle depends on the view: PaperCut uses the whole sheet,
            // MarginsCut uses the area between the margins (right/bottom margins are treated as
            // coordinates, so width is RightMargin minus LeftMargin), and any other view spans
            // from 0 to the preview's own right and bottom frame edges.
            if (_imageView == ImageLayoutConstants.LayoutImageView.PaperCut)
            {
                calcPaperX = _paperOffset - _scrollStepX;
                calcPaperY = _paperOffset - _scrollStepY;
                calcPaperWidth = _paperView.Paper.Width * zoomUnit;
                calcPaperHeight = _paperView.Paper.Height * zoomUnit;
            }
            else if (_imageView == ImageLayoutConstants.LayoutImageView.MarginsCut)
            {
                calcPaperX = _paperOffset - _scrollStepX + _paperView.Paper.LeftMargin * zoomUnit;
                calcPaperY = _paperOffset - _scrollStepY + _paperView.Paper.TopMargin * zoomUnit;
                calcPaperWidth = (_paperView.Paper.RightMargin - _paperView.Paper.LeftMargin) * zoomUnit;
                calcPaperHeight = (_paperView.Paper.BottomMargin - _paperView.Paper.TopMargin) * zoomUnit;
            }
            else
            {
                calcPaperX = 0;
                calcPaperY = 0;
                calcPaperWidth = _paperOffset - _scrollStepX + layoutPreview.Frame.Right * zoomUnit ;
                calcPaperHeight = _paperOffset - _scrollStepY + layoutPreview.Frame.Bottom * zoomUnit;
            }

            RectangleF calcPaperRectangle = new RectangleF(
                calcPaperX,
                calcPaperY,
                calcPaperWidth,
                calcPaperHeight
                );

            //calculton for selected layoutPreview aspects
            float coordinatesX = _paperOffset - _scrollStepX + (_paperView.Paper.LeftMargin + layoutPreview.Coordinates.Left) * zoomUnit;
            // The coordinates rectangle is placed relative to the top-left margin, while the frame
            // rectangle below is placed relative to the paper origin.
            float coordinatesY = _paperOffset - _scrollStepY + (_paperView.Paper.TopMargin + layoutPreview.Coordinates.Top) * zoomUnit;
            float coordinatesWidth = layoutPreview.Coordinates.Width * zoomUnit;
            float coordinatesHeight = layoutPreview.Coordinates.Height * zoomUnit;
            float frameX = _paperOffset - _scrollStepX + layoutPreview.Frame.Left * zoomUnit;
            float frameY = _paperOffset - _scrollStepY + layoutPreview.Frame.Top * zoomUnit;
            float frameWidth = layoutPreview.Frame.Width * zoomUnit;
            float frameHeight = layoutPreview.Frame.Height * zoomUnit;

            RectangleF cachedFrame = new RectangleF(frameX, frameY, frameWidth, frameHeight);
            RectangleF cachedLPCoordinates = new RectangleF(coordinatesX, coordinatesY, coordinatesWidth, coordinatesHeight);

            // Both rectangles are clipped to the visible paper so hits and handles only count on
            // the part that is actually shown; intersection2 is used only for the selected-move
            // case.
            RectangleF intersection1 = RectangleF.Intersect(calcPaperRectangle, cachedFrame);
            RectangleF intersection2 = RectangleF.Intersect(calcPaperRectangle, cachedLPCoordinates);

            // A hit allows 5 pixels of slack outside the clipped frame on every side.
            isLayoutPreviewPoint = processingPoint.X >= intersection1.Left - 5 && processingPoint.X <= intersection1.Right + 5 &&
                processingPoint.Y >= intersection1.Top - 5 && processingPoint.Y <= intersection1.Bottom + 5;

            if (isLayoutPreviewPoint)
            {
                // Move is the default; being within 5 pixels of both a vertical and a horizontal
                // edge turns it into the matching corner rotation. Example: clipped Left 100, Top
                // 50 and a point at (103,48) fall inside 95..105 and 45..55, giving
                // RotateUpperLeft.
                layoutAction = ImageLayoutConstants.ProcessingAction.Move;
                if (processingPoint.X <= intersection1.Left + 5 && processingPoint.X >= intersection1.Left - 5)
                {
                    if (processingPoint.Y <= intersection1.Top + 5 && processingPoint.Y >= intersection1.Top - 5)
                        layoutAction = ImageLayoutConstants.ProcessingAction.RotateUpperLeft;
                    else if (processingPoint.Y <= intersection1.Bottom + 5 && processingPoint.Y >= intersection1.Bottom - 5)
                        layoutAction = ImageLayoutConstants.ProcessingAction.RotateLowerLeft;
                }
                else if (processingPoint.X >= intersection1.Right - 5 && processingPoint.X <= intersection1.Right + 5)
                {
                    if (processingPoint.Y <= intersection1.Top + 5 && processingPoint.Y >= intersection1.Top - 5)
                        layoutAction = ImageLayoutConstants.ProcessingAction.RotateUpperRight;
                    else if (processingPoint.Y >= intersection1.Bottom - 5 && processingPoint.Y <= intersection1.Bottom + 5)
                        layoutAction = ImageLayoutConstants.ProcessingAction.RotateLowerRight;
                }

                Trace.WriteLineIf(DEBUG_MOUSE_TRACE,DateTime.Now.ToString() + " layout action : " + layoutAction.ToString() + " is selected: " + layoutPreview.IsSelected.ToString());
                // Only a plain move on an already selected preview is refined further, using the
                // clipped coordinates rectangle rather than the frame.
                if (layoutAction == ImageLayoutConstants.ProcessingAction.Move && layoutPreview.IsSelected)
                    layoutAction = PerformActionSelectedLayoutMove(processingPoint, intersection2, layoutAction);
            }

            return isLayoutPreviewPoint;
        }

        /// <summary>
        /// Any paper property change recomputes the offset, since margins affect where the paper is
        /// drawn.
        /// </summary>
        private void _paperView_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            InitPaperOffset();
        }

        /// <summary>
        /// A negative left margin takes precedence over a negative top margin; the offset shifts
        /// the paper right by the margin's zoomed pixel size plus the constant. Example: LeftMargin
        /// -2, 10 pixels per unit, zoom 1.5 gives 30 plus ImageLayoutConstants.PaperOffset.
        /// </summary>
        private void InitPaperOffset()
        {
            if (_paperView.Paper.LeftMargin < 0)
            {
                _paperOffset = -_paperView.Paper.LeftMargin * _pixelsPerUnit * _zoomIndex + ImageLayoutConstants.PaperOffset;
                Invalidate();
            }
            else if (_paperView.Paper.TopMargin < 0)
            {
                _paperOffset = -_paperView.Paper.TopMargin * _pixelsPerUnit * _zoomIndex + ImageLayoutConstants.PaperOffset;
                Invalidate();
            }
            else
            {
                _paperOffset = ImageLayoutConstants.PaperOffset;
            }
           

            // Preferred size, scroll bars and ruler shifts are refreshed only after _paperOffset
            // has been set.
            this.SetPreferredSize();
            SetScrollBars(false);
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Horizontal);
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Vertical);
            Invalidate();
        }

        private void UpdateControl()
        {
            // Removing the handler before adding it keeps a single subscription per wrapper
            // however often this runs; for a standard event, removing a handler that is not
            // attached does nothing.
            for (int i = 0; i < _layoutPreviews.Count; i++)
            {
                _layoutPreviews[i].ChangeImageState -= new EventHandler<ImageStateEventArgs>(this.preview_ChangeImageState);
                _layoutPreviews[i].ChangeImageState += new EventHandler<ImageStateEventArgs>(this.preview_ChangeImageState);
            }
        }

        
        /// <summary>
        /// function is called by layoutPrewiev object
        /// don't rename. will break app
        /// </summary>
        public void preview_ChangeImageState(object sender, ImageStateEventArgs e)
        {
            // As in LayoutPreviewChangeDelegate, the state symbol and original preview are cloned
            // before posting to the UI thread so the posted call owns its own copies.
            if (this.InvokeRequired)
            {
                ImageStateEventArgsDispose args = new ImageStateEventArgsDispose(e.StateSymbol != null ? (Image)e.StateSymbol.Clone() : null,
                                                        e.StateInfo,
                                                        e.OriginalPreview != null ? (Image)e.OriginalPreview.Clone() : null
                                                        );

                BeginInvoke(new EventHandler<ImageStateEventArgs>(preview_ChangeImageState), new[] { sender, args });
                return;
            }

            // The direct cast throws for a sender of another type; sRecord is null only when
            // sender itself is null.
            QuarorioLayoutPreviewWrapper sRecord = (QuarorioLayoutPreviewWrapper)sender;
            if (sRecord != null)
            {
                sRecord.PreviewState = e;

                // The tooltip text changes only for a preview under the mouse or one currently
                // being processed, and only when state text is supplied.
                if (sRecord.IsHovered || _processingObjects.Contains(sRecord))
                {
                    if (e.StateInfo != null)
                    {
                        _toolTip.SetToolTip(this, e.StateInfo);
                    }
                }

                // With no state symbol but an original preview available, the preview's normal
                // image is put back.
                if (e.StateSymbol == null && e.OriginalPreview != null)
                {
                    sRecord.SetPreviewImage(e.OriginalPreview);
                }

                GetProcessingBackground();
                GetOverlapBackground();
                Invalidate();
            }
            else if (e is IDisposable) /* in case if an exception happened while casting from object */
                (e as IDisposable).Dispose();
        }

        #region Private Methods for magnetizing when resizing and repositioning the preview

        /// <summary>
        /// Snaps one axis of the dragged preview against one other preview frame (cachedLPFrame)
        /// and returns the adjusted Y when isVertical, else the adjusted X. Candidate points on the
        /// other frame depend on the enabled magnets (near edge, centre, far edge). Every selected
        /// point is tested against every candidate, and later tests see earlier adjustments because
        /// the coordinate is passed by ref.
        /// </summary>
        private decimal AddLayoutPoints(decimal zoomUnit, decimal calcCoordinatesX, decimal calcCoordinatesY, decimal calcCoordinatesSize, decimal calcCoordinatesMousePosition, decimal calcCoordinatesMouseSize, 
            bool isVertical, List<decimal> selectedPoints, RectangleF cachedLPFrame, RectangleF cachedFrame
            )
        {
            if (isVertical)
            {
                List<decimal> layoutPoints = new List<decimal>();

                if (_useMagnetOnTop)
                    layoutPoints.Add(Convert.ToDecimal(cachedLPFrame.Y));
                // The centre candidate is the frame start plus half its size; e.g. Y 10 with
                // height 30 gives 25.
                if (_useMagnetOnMiddleCenter)
                    layoutPoints.Add(Convert.ToDecimal(cachedLPFrame.Y) + Convert.ToDecimal(cachedLPFrame.Height) / 2);
                if (_useMagnetOnBottom)
                    layoutPoints.Add(Convert.ToDecimal(cachedLPFrame.Y) + Convert.ToDecimal(cachedLPFrame.Height));

                for (int index1 = 0; index1 < selectedPoints.Count; index1++)
                {
                    decimal selectedPoint = selectedPoints[index1];
                    for (int index2 = 0; index2 < layoutPoints.Count; index2++)
                    {
                        decimal layoutPoint = layoutPoints[index2];
                        // A pair where the dragged top meets the other frame's bottom, or the
                        // dragged bottom meets the other frame's top, goes to gap snapping with
                        // _imageDistance. Its distance check happens inside that method, so this
                        // branch applies no threshold itself.
                        if (selectedPoint == calcCoordinatesMousePosition && layoutPoint == Convert.ToDecimal(cachedLPFrame.Y) + Convert.ToDecimal(cachedLPFrame.Height) || selectedPoint == calcCoordinatesMousePosition + calcCoordinatesMouseSize && layoutPoint == Convert.ToDecimal(cachedLPFrame.Y))
                        {
                            AddZoomedLayoutPointsVertical(selectedPoint, layoutPoint, zoomUnit, cachedFrame, cachedLPFrame, ref calcCoordinatesY, calcCoordinatesSize, calcCoordinatesMousePosition, calcCoordinatesMouseSize);
                        }
                        else if ((zoomUnit * selectedPoint > zoomUnit * layoutPoint - _magnetisePixel) && (zoomUnit * selectedPoint < zoomUnit * layoutPoint + _magnetisePixel))
                        {
                            AddLayoutPointsVertical(selectedPoint, layoutPoint, cachedFrame, cachedLPFrame, calcCoordinatesX, ref calcCoordinatesY, calcCoordinatesSize, calcCoordinatesMousePosition, calcCoordinatesMouseSize);
                        }
                    }
                }
                // With no candidates, or no pair in range, the incoming Y is returned unchanged.
                return calcCoordinatesY;
            }
            else
            {
                List<decimal> layoutPoints = new List<decimal>();

                if (_useMagnetOnLeft)
                    layoutPoints.Add(Convert.ToDecimal(cachedLPFrame.X));
                if (_useMagnetOnMiddleCenter)
                    layoutPoints.Add(Convert.ToDecimal(cachedLPFrame.X) + Convert.ToDecimal(cachedLPFrame.Width) / 2);
                if (_useMagnetOnRight)
                    layoutPoints.Add(Convert.ToDecimal(cachedLPFrame.X) + Convert.ToDecimal(cachedLPFrame.Width));

                for (int index1 = 0; index1 < selectedPoints.Count; index1++)
                {
                    decimal selectedPoint = selectedPoints[index1];
                    for (int index2 = 0; index2 < layoutPoints.Count; index2++)
                    {
                        decimal layoutPoint = layoutPoints[index2];

                        // Same pairing as the vertical branch: the dragged left edge against the
                        // other frame's right edge, or the dragged right edge against its left
                        // edge, is handed to gap snapping.
                        if (selectedPoint == calcCoordinatesMousePosition && layoutPoint == Convert.ToDecimal(cachedLPFrame.X) + Convert.ToDecimal(cachedLPFrame.Width) || selectedPoint == calcCoordinatesMousePosition + calcCoordinatesMouseSize && layoutPoint == Convert.ToDecimal(cachedLPFrame.X))
                        {
                            AddZoomedLayoutPointsHorizontal(selectedPoint, layoutPoint, zoomUnit, cachedFrame, cachedLPFrame, ref calcCoordinatesX, calcCoordinatesSize, calcCoordinatesMousePosition, calcCoordinatesMouseSize);
                        }
                        else if ((zoomUnit * selectedPoint > zoomUnit * layoutPoint - _magnetisePixel) && (zoomUnit * selectedPoint < zoomUnit * layoutPoint + _magnetisePixel))
                        {
                            this.AddLayoutPointsHorizontal(selectedPoint, layoutPoint, cachedFrame, cachedLPFrame, ref calcCoordinatesX, calcCoordinatesY, calcCoordinatesSize, calcCoordinatesMousePosition, calcCoordinatesMouseSize);
                        }
                    }
                }
                // The incoming X is returned unchanged when nothing snapped.
                return calcCoordinatesX;
            } 
        }

        /// <summary>
        ///  Possible layout points and addition to left / right layout coordinates if close enough
        /// </summary>
        /// <param name="selectedFloat">spotted Float on selected layoutPreview</param>
        /// <param name="coordinatesFloat">layoutPreviewfloat</param>
        private void AddLayoutPointsHorizontal(decimal selectedFloat, decimal coordinatesFloat, RectangleF cachedFrame, RectangleF cachedLPFrame, ref decimal calcCoordinatesX, decimal calcCoordinatesY, decimal calcCoordinatesWidth, decimal calcCoordinatesMouseX, decimal calcCoordinatesMouseWidth)
        {
            //X-Variable
            if (_useMagnetOnLeft && selectedFloat == calcCoordinatesMouseX)
            {
                // Left-edge alignment is delegated to CalculateHorizontalCoordinates, which
                // updates X by ref.
                CalculateHorizontalCoordinates(ref calcCoordinatesX, calcCoordinatesY, coordinatesFloat, cachedLPFrame, cachedFrame);
            }

            //X + Width Variable
            if (_useMagnetOnRight && selectedFloat == calcCoordinatesMouseX + calcCoordinatesMouseWidth)
            {
                // The guide list is replaced only when the snap moves X to a new value; repeated
                // snaps to the same X keep adding segments to the existing list.
                if (calcCoordinatesX != coordinatesFloat - calcCoordinatesWidth)
                {
                    _magneticDrawLayoutPointsHorizontal = new List<PointPair>();
                }

                // A vertical guide at the snapped X is added only when the frames do not overlap
                // vertically. It runs from the other frame's near edge to the dragged frame's near
                // edge, above or below.
                if (Convert.ToDecimal(cachedLPFrame.Y) > calcCoordinatesY)
                {
                    if (cachedLPFrame.Y > (cachedFrame.Y + cachedFrame.Height))
                    {
                        _magneticDrawLayoutPointsHorizontal.Add(new PointPair(new PointF((float)(Single)coordinatesFloat, cachedLPFrame.Y), new PointF((float)(Single)coordinatesFloat, cachedFrame.Y + cachedFrame.Height)));
                    }
                }
                else if (cachedLPFrame.Y + cachedLPFrame.Height < cachedFrame.Y)
                {
                    _magneticDrawLayoutPointsHorizontal.Add(new PointPair(new PointF((float)(Single)coordinatesFloat, cachedLPFrame.Y + cachedLPFrame.Height), new PointF((float)(Single)coordinatesFloat, cachedFrame.Y)));
                }


                //X-Variable
                calcCoordinatesX = coordinatesFloat - calcCoordinatesWidth;
            }

            //X + (Width / 2) Variable
            if (_useMagnetOnMiddleCenter && selectedFloat == calcCoordinatesMouseX + calcCoordinatesMouseWidth / 2) //<- middle
            {
                // Same replace-or-append rule for the centre snap.
                if (calcCoordinatesX != coordinatesFloat - calcCoordinatesWidth / 2)
                {
                    _magneticDrawLayoutPointsHorizontal = new List<PointPair>();
                }

                if (Convert.ToDecimal(cachedLPFrame.Y) > calcCoordinatesY)
                {
                    if (cachedLPFrame.Y > (cachedFrame.Y + cachedFrame.Height))
                    {
                        _magneticDrawLayoutPointsHorizontal.Add(new PointPair(new PointF((float)(Single)coordinatesFloat, cachedLPFrame.Y), new PointF((float)(Single)coordinatesFloat, cachedFrame.Y + cachedFrame.Height)));
                    }
                }
                else if (cachedLPFrame.Y + cachedLPFrame.Height < cachedFrame.Y)
                {
                    _magneticDrawLayoutPointsHorizontal.Add(new PointPair(new PointF((float)(Single)coordinatesFloat, cachedLPFrame.Y + cachedLPFrame.Height), new PointF((float)(Single)coordinatesFloat, cachedFrame.Y)));
                }

                //X-Variable
                calcCoordinatesX = coordinatesFloat - calcCoordinatesWidth / 2;
            }

        }

        /// <summary>
        /// Possible layout points and addition to top / bottom layout coordinates if close enough
        /// </summary>
        private void AddLayoutPointsVertical(decimal selectedFloat, decimal coordinatesFloat, RectangleF cachedFrame, RectangleF cachedLPFrame, decimal calcCoordinatesX, ref decimal calcCoordinatesY, decimal calcCoordinatesHeight, decimal calcCoordinatesMouseY, decimal calcCoordinatesMouseHeight)
        {
            //Y-Variable
            if (_useMagnetOnTop && selectedFloat == calcCoordinatesMouseY)
            {
                // Top-edge alignment is delegated to CalculateVerticalCoordinates, which updates Y
                // by ref.
                CalculateVerticalCoordinates(calcCoordinatesX, ref calcCoordinatesY, coordinatesFloat, cachedLPFrame, cachedFrame);
            }

            //Y + (Height / 2) Variable
            if (_useMagnetOnMiddleCenter && selectedFloat == calcCoordinatesMouseY + calcCoordinatesMouseHeight / 2) //<- middle
            {
                if (calcCoordinatesY != coordinatesFloat - calcCoordinatesHeight / 2)
                {
                    _magneticDrawLayoutPointsVertical = new List<PointPair>();
                }
                // Y is set before the guide check here, which does not matter because the check
                // reads only X values.
                calcCoordinatesY = coordinatesFloat - calcCoordinatesHeight / 2;
                // A horizontal guide at the snapped Y is added only when the frames do not overlap
                // horizontally, joining the near edges of the two frames.
                if (Convert.ToDecimal(cachedLPFrame.X) > calcCoordinatesX)
                {
                    if (cachedLPFrame.X > (cachedFrame.X + cachedFrame.Width))
                    {

                        _magneticDrawLayoutPointsVertical.Add(new PointPair(new PointF(cachedLPFrame.X, (float)(Single)coordinatesFloat), new PointF(cachedFrame.X + cachedFrame.Width, (float)(Single)coordinatesFloat)));
                    }
                }
                else if (cachedLPFrame.X + cachedLPFrame.Width < cachedFrame.X)
                {
                    _magneticDrawLayoutPointsVertical.Add(new PointPair(new PointF(cachedLPFrame.X + cachedLPFrame.Width, (float)(Single)coordinatesFloat), new PointF(cachedFrame.X, (float)(Single)coordinatesFloat)));
                }
            }

            //Y + Height Variable
            if (_useMagnetOnBottom && selectedFloat == calcCoordinatesMouseY + calcCoordinatesMouseHeight)//<- bottom
            {
                if (calcCoordinatesY != coordinatesFloat - calcCoordinatesHeight)
                {
                    _magneticDrawLayoutPointsVertical = new List<PointPair>();
                }

                // Bottom snap puts the bottom edge on the candidate; e.g. candidate 200 and height
                // 50 give Y 150.
                calcCoordinatesY = coordinatesFloat - calcCoordinatesHeight;

                if (Convert.ToDecimal(cachedLPFrame.X) > calcCoordinatesX)
                {
                    if (cachedLPFrame.X > (cachedFrame.X + cachedFrame.Width))
                    {
                        _magneticDrawLayoutPointsVertical.Add(new PointPair(new PointF(cachedLPFrame.X, (float)(Single)coordinatesFloat), new PointF(cachedFrame.X + cachedFrame.Width, (float)(Single)coordinatesFloat)));
                        return;
                    }
                }
                else if (cachedLPFrame.X + cachedLPFrame.Width < cachedFrame.X)
                {
                    _magneticDrawLayoutPointsVertical.Add(new PointPair(new PointF(cachedLPFrame.X + cachedLPFrame.Width, (float)(Single)coordinatesFloat), new PointF(cachedFrame.X, (float)(Single)coordinatesFloat)));
                }
            }
        }

        /// <summary>
        /// Snaps the dragged frame so a gap of _imageDistance is kept from the other frame. This
        /// happens when the dragged left edge is near the other frame's right edge plus the gap, or
        /// the dragged right edge plus the gap is near the other frame's left edge, measured in
        /// zoomed pixels.
        /// </summary>
        private void AddZoomedLayoutPointsHorizontal(decimal selectedFloat, decimal coordinatesFloat, decimal zoomUnit, RectangleF cachedFrame, RectangleF cachedLPFrame, ref decimal calcCoordinatesX, decimal calcCoordinatesWidth, decimal calcCoordinatesMouseX, decimal calcCoordinatesMouseWidth)
        {
            //X-Variable inside imageDistance
            if (_useMagnetOnLeft && selectedFloat == calcCoordinatesMouseX && coordinatesFloat == Convert.ToDecimal(cachedLPFrame.X) + Convert.ToDecimal(cachedLPFrame.Width) && ((zoomUnit * selectedFloat) > zoomUnit * (coordinatesFloat + _imageDistance) - _magnetisePixel) && ((zoomUnit * selectedFloat) < zoomUnit * (coordinatesFloat + _imageDistance) + _magnetisePixel))
            {
                // Example: other right edge 100, gap 5, zoom 2, threshold 6: the target is 105, a
                // selected 103 gives 206 against 210±6, so X becomes 105.
                if (calcCoordinatesX != coordinatesFloat + _imageDistance)
                {
                    _magneticDrawLayoutPointsHorizontal = new List<PointPair>();
                }

                calcCoordinatesX = coordinatesFloat + _imageDistance;
                // Two guide segments are added at the gap line, one from the other frame's top to
                // the dragged frame's bottom and one from its bottom to the dragged top,
                // regardless of which frame is above.
                _magneticDrawLayoutPointsHorizontal.Add(new PointPair(new PointF((float)(Single)(coordinatesFloat + _imageDistance), cachedLPFrame.Y), new PointF((float)(Single)(coordinatesFloat + _imageDistance), cachedFrame.Y + cachedFrame.Height)));
                _magneticDrawLayoutPointsHorizontal.Add(new PointPair(new PointF((float)(Single)(coordinatesFloat + _imageDistance), cachedLPFrame.Y + cachedLPFrame.Height), new PointF((float)(Single)(coordinatesFloat + _imageDistance), cachedFrame.Y)));
            }

            //X + Width Variable inside imageDistance
            if (_useMagnetOnRight && selectedFloat == calcCoordinatesMouseX + calcCoordinatesMouseWidth && coordinatesFloat == Convert.ToDecimal(cachedLPFrame.X) && ((zoomUnit * (selectedFloat + _imageDistance)) > zoomUnit * coordinatesFloat - _magnetisePixel) && ((zoomUnit * (selectedFloat + _imageDistance)) < zoomUnit * coordinatesFloat + _magnetisePixel))
            {
                // Right-edge gap snap; e.g. other left edge 100, gap 5, width 40 give X 55.
                if (calcCoordinatesX != coordinatesFloat - _imageDistance - calcCoordinatesWidth)
                {
                    _magneticDrawLayoutPointsHorizontal = new List<PointPair>();
                }

                calcCoordinatesX = coordinatesFloat - _imageDistance - calcCoordinatesWidth;
                _magneticDrawLayoutPointsHorizontal.Add(new PointPair(new PointF((float)(Single)(coordinatesFloat - _imageDistance), cachedLPFrame.Y), new PointF((float)(Single)(coordinatesFloat - _imageDistance), cachedFrame.Y + cachedFrame.Height)));
                _magneticDrawLayoutPointsHorizontal.Add(new PointPair(new PointF((float)(Single)(coordinatesFloat - _imageDistance), cachedLPFrame.Y + cachedLPFrame.Height), new PointF((float)(Single)(coordinatesFloat - _imageDistance), cachedFrame.Y)));
            }
        }

        /// <summary>
        /// add top/bottom layout coordinates for either y & y+height if close with its respective spotted Y
        /// </summary>
        private void AddZoomedLayoutPointsVertical(decimal selectedFloat, decimal coordinatesFloat, decimal zoomUnit, RectangleF cachedFrame, RectangleF cachedLPFrame,  ref decimal calcCoordinatesY, decimal calcCoordinatesHeight, decimal calcCoordinatesMouseY, decimal calcCoordinatesMouseHeight)
        {

            //Y-Variable inside imageDistance
            if (_useMagnetOnTop && selectedFloat == calcCoordinatesMouseY && coordinatesFloat == Convert.ToDecimal(cachedLPFrame.Y) + Convert.ToDecimal(cachedLPFrame.Height) && ((zoomUnit * selectedFloat) > zoomUnit * (coordinatesFloat + _imageDistance) - _magnetisePixel) && ((zoomUnit * selectedFloat) < zoomUnit * (coordinatesFloat + _imageDistance) + _magnetisePixel))
            {
                // Vertical counterpart: the dragged top goes to the other frame's bottom plus the
                // gap, and the list is replaced only when Y actually changes.
                if (calcCoordinatesY != coordinatesFloat + _imageDistance)
                {
                    _magneticDrawLayoutPointsVertical = new List<PointPair>();
                }

                calcCoordinatesY = coordinatesFloat + _imageDistance;
                // Both horizontal guide segments sit on the gap line and join the horizontal edges
                // of the two frames.
                _magneticDrawLayoutPointsVertical.Add(new PointPair(new PointF(cachedLPFrame.X, (float)(Single)(coordinatesFloat + _imageDistance)), new PointF(cachedFrame.X + cachedFrame.Width, (float)(Single)(coordinatesFloat + _imageDistance))));
                _magneticDrawLayoutPointsVertical.Add(new PointPair(new PointF(cachedLPFrame.X + cachedLPFrame.Width, (float)(Single)(coordinatesFloat + _imageDistance)), new PointF(cachedFrame.X, (float)(Single)(coordinatesFloat + _imageDistance))));
            }

            //Y + Height Variable inside imageDistance
            if (_useMagnetOnBottom && selectedFloat == calcCoordinatesMouseY + calcCoordinatesMouseHeight && coordinatesFloat == Convert.ToDecimal(cachedLPFrame.Y) && ((zoomUnit * (selectedFloat + _imageDistance)) > zoomUnit * coordinatesFloat - _magnetisePixel) && ((zoomUnit * (selectedFloat + _imageDistance)) < zoomUnit * coordinatesFloat + _magnetisePixel))
            {
                // Bottom gap snap; e.g. other top 300, gap 5, height 60 give Y 235.
                if (calcCoordinatesY != coordinatesFloat - _imageDistance - calcCoordinatesHeight)
                {
                    _magneticDrawLayoutPointsVertical = new List<PointPair>();
                }

                calcCoordinatesY = coordinatesFloat - _imageDistance - calcCoordinatesHeight;
                _magneticDrawLayoutPointsVertical.Add(new PointPair(new PointF(cachedLPFrame.X, (float)(Single)(coordinatesFloat - _imageDistance)), new PointF(cachedFrame.X + cachedFrame.Width, (float)(Single)(coordinatesFloat - _imageDistance))));
                _magneticDrawLayoutPointsVertical.Add(new PointPair(new PointF(cachedLPFrame.X + cachedLPFrame.Width, (float)(Single)(coordinatesFloat - _imageDistance)), new PointF(cachedFrame.X, (float)(Single)(coordinatesFloat - _imageDistance))));
            }

        }

        /// <summary>
        /// Returns the first selected preview in list order, or null when none is selected or the
        /// list is empty.
        /// </summary>
        private QuarorioLayoutPreviewWrapper GetSelectedLayoutPreview()
        {
            QuarorioLayoutPreviewWrapper selLP = null;

            for (int index = 0; index < _layoutPreviews.Count; index++)
            {
                if (_layoutPreviews[index].IsSelected)
                {
                    selLP = _layoutPreviews[index];
                    break;
                }
            }

            return selLP;
        }
        #endregion

        #endregion
    }
}
