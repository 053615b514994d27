/*
 * Handles pointer input for an image layout editor: lasso selection, hover tooltips and dragging
 * while the mouse moves, finishing the gesture on release, and the geometry behind it. That
 * geometry covers zooming by click or by rectangle, re-centering the scroll bars, and snapping
 * dragged layouts and magnet lines to margins, user magnet lines and other layouts. A press leaves
 * the grabbed objects in _processingObjects, the operation in _processingAction and the press
 * point in _processingStartPoint. MouseMoveWork passes each drag step to CalculatePositions, which
 * moves, rotates or crops. MouseUpWork commits scaling, clears that state, rebuilds backgrounds,
 * synchronizes data and raises the selection event. The _magneticDraw* lists are rebuilt on each
 * drag step and hold the guide lines and connectors to paint.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Drawing.Drawing2D;

using Microsoft.VisualBasic.Devices;

using QUARORIO.CP.Preview;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Tools.Attributes;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.Dialog;


namespace QUARORIO.Controls.ImageLayout
{
    public partial class ImageLayoutControl : UserControl, IImageLayoutControl, IPreviewItemAccess, IErrorPoolSubscriber,
                                              IUpdateValidationVisualization
    {
        #region Private methods

        #region MouseMove

        /// <summary>
        /// Work-mode move handler with three jobs. While the button is down it updates the lasso
        /// selection. When an object was grabbed it drags that object once a dead zone is left.
        /// Otherwise it updates hover state and the cursor. With moveSimulation true the incoming
        /// point is used as is instead of the live cursor position.
        /// </summary>
        private void MouseMoveWork(Point point, MouseButtons button, bool moveSimulation)
        {
            // Accumulates whether any object supplied or kept a tooltip during this move; if it
            // stays false the tooltip is cleared at the end.
            bool hasLayout = false;

            if (_isMouseDown) // do selection!
            {
                IList<ILayoutPreview> layoutWrapper = GetLayoutPreviewWrapperCollection();
                if (layoutWrapper.Count > 0)
                {
                    // Each interactive QuarorioLayoutPreviewWrapper becomes selected exactly when
                    // its HoverWrapper intersects _selectLaso and is deselected otherwise;
                    // non-interactive previews and other types keep their selection state.
                    for (int i = 0; i < layoutWrapper.Count; i++)
                    {
                        if ((layoutWrapper[i] is QuarorioLayoutPreviewWrapper) && layoutWrapper[i].IsInteractive)
                        {
                            if (((QuarorioLayoutPreviewWrapper) layoutWrapper[i]).HoverWrapper.IntersectsWith(
                                    _selectLaso))
                                ((QuarorioLayoutPreviewWrapper) layoutWrapper[i]).IsSelected = true;
                            else
                                ((QuarorioLayoutPreviewWrapper) layoutWrapper[i]).IsSelected = false;
                        }
                    }
                }

                // The event fires only for a non-empty selection, so a lasso that covers nothing
                // raises no event here.
                List<ILayoutPreview> selectedPreviews = GetSelectedPreviews();
                if (OnSelectedLayoutPreviewChanged != null && selectedPreviews.Count > 0)
                    OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(selectedPreviews));
            }

            // A non-empty list means a press grabbed something; only the first entry is dragged,
            // and only with the left button and when not read-only.
            if (_processingObjects.Count > 0)
            {
                if (!_readOnly)
                {
                    object processingObject = _processingObjects[0];
                    // moving or scalling! Only Left mouse button works!
                    if (button == MouseButtons.Left && processingObject != null)
                    {
                        // (-1,-1) acts as a marker meaning "keep the incoming point"; otherwise
                        // the position from SetCursorPosition is converted from screen to client
                        // coordinates by PointToClient.
                        Point location = Point.Empty;

                        // Simulate mouse movement if mouse position is out of layout area
                        if (moveSimulation)
                            location = new Point(-1, -1);
                        else location = SetCursorPosition();
                        

                        if (location.X != -1 && location.Y != -1)
                            point = PointToClient(location);

                        // Dead zone: when both axes are within their thresholds of the press
                        // point, nothing moves. With a start of (100,100), thresholds of 3 and a
                        // point of (102,99), the method returns early, before the tooltip cleanup.
                        // An empty start point disables this check.
                        if (_processingStartPoint != Point.Empty &&
                            (Math.Abs(point.X - _processingStartPoint.X) <=
                             _minMouseDistanceXInPix &&
                             Math.Abs(point.Y - _processingStartPoint.Y) <=
                             _minMouseDistanceYInPix))
                        {
                            return;
                        }

                        // Tooltip text is taken from the dragged object before its position is
                        // recalculated.
                        hasLayout = HasLayout(processingObject, hasLayout);

                        // Applies the drag according to _processingAction and the object type.
                        CalculatePositions(processingObject, point);
                    }
                }
            }
            else
            {
                // Marks hover processing; it is cleared again at the end of the method.
                _inIdleMove = true;

                // Remembered so that clearing hover state repaints only when something was
                // actually hovered before.
                bool hadHoverObjects = HasHoverObjects();

                ImageLayoutConstants.ProcessingAction action = ImageLayoutConstants.ProcessingAction.NoAction;

                // Hit-tests the point; the action for the object found is returned through the out
                // parameter and drives the cursor shape.
                List<object> processingObjects = GetProcessingObject(point, out action);

                if (processingObjects.Count > 0)
                {
                    // The cursor follows only the first object hit.
                    SetCursor(processingObjects[0], action);

                    bool hasHoverObject = false;
                    // Each hit object may set the tooltip in turn, so a later object's text
                    // replaces an earlier one when they differ.
                    for (int i = 0; i < processingObjects.Count; i++)
                        hasLayout = HasLayout(processingObjects[i], hasLayout);
                    // The result decides both whether to repaint and whether the tooltip is kept
                    // even when no new text was set.
                    hasHoverObject = SetUnhoverObjects(processingObjects, hasHoverObject);

                    if (hasHoverObject)
                    {
                        Invalidate();
                        hasLayout = true;
                    }
                }
                else
                {
                    // Nothing under the pointer: hover state and cursor are reset, and a repaint
                    // happens only if a hover existed before this move.
                    ClearHoverObjects();
                    SetCursor(null, action);
                    if (hadHoverObjects)
                        Invalidate();
                }
            }

            // Removes the tooltip when no object set or kept one, so stale text does not linger
            // over empty space.
            if (!hasLayout)
                _toolTip.RemoveAll();

            _inIdleMove = false;
        }

        /// <summary>
        /// Sets the control's tooltip from the wrapper's state info, or from the frame tree item's
        /// LayoutName when state info is empty. Returns true only when the text was changed;
        /// otherwise it returns the incoming flag, so results accumulate over several objects. It
        /// does nothing while the tooltip is inactive or the object is not a
        /// QuarorioLayoutPreviewWrapper.
        /// </summary>
        private bool HasLayout(object processingObject, bool hasLayout)
        {
            bool toolTipSet = hasLayout;
            var layoutPreview = processingObject as QuarorioLayoutPreviewWrapper;
            // A null StateInfo skips the whole block, so the LayoutName fallback is reached only
            // for an empty, non-null StateInfo.
            if (layoutPreview != null && layoutPreview.PreviewState != null
                && layoutPreview.PreviewState.StateInfo != null && _toolTip.Active)
            {
                var wrapper = layoutPreview.DbValue as IFrameTreePreviewItem;
                // Comparing with the current tooltip text keeps SetToolTip from being called again
                // for the same text on every mouse move.
                if (!string.IsNullOrEmpty(layoutPreview.PreviewState.StateInfo)
                    && !layoutPreview.PreviewState.StateInfo.Equals(_toolTip.GetToolTip(this)))
                {
                    _toolTip.SetToolTip(this, layoutPreview.PreviewState.StateInfo);
                    toolTipSet = true;
                }
                else if (string.IsNullOrEmpty(layoutPreview.PreviewState.StateInfo) && wrapper != null &&
                         !string.IsNullOrEmpty(wrapper.LayoutName)
                         && !wrapper.LayoutName.Equals(_toolTip.GetToolTip(this)))
                {
                    _toolTip.SetToolTip(this, wrapper.LayoutName);
                    toolTipSet = true;
                }
            }
            return toolTipSet;
        }

        #endregion

        #region MouseUp

        /// <summary>
        /// Dispatches the release to the handler of the current work mode; modes without a case
        /// only get the flag resets and the repaint. _isMouseDown is cleared first, which stops
        /// lasso selection in MouseMoveWork.
        /// </summary>
        private void ActionMouseUp(Point point, MouseButtons button)
        {
            _isMouseDown = false;

            switch (_currentWorkMode)
            {
                case ImageLayoutConstants.WorkMode.Work:
                    MouseUpWork(point, button, false);
                    break;
                case ImageLayoutConstants.WorkMode.ZoomIn:
                    MouseUpZoomIn(point, button);
                    break;
                case ImageLayoutConstants.WorkMode.ZoomOut:
                    MouseUpZoomOut(point, button);
                    break;
                case ImageLayoutConstants.WorkMode.Hand:
                    MouseUpHand(button);
                    break;
            }
            // Reset only after dispatch, because MouseUpZoomIn reads the flag to cancel the zoom.
            _escPressed = false;
            Invalidate();
        }

        /// <summary>
        /// Any button ends hand mode, but only the left button restores the passive hand cursor.
        /// </summary>
        private void MouseUpHand(MouseButtons button)
        {
            _inHandmode = false;
            if (button == MouseButtons.Left)
            {
                _inHandmode = false;
                Cursor = _customCursors[ImageLayoutConstants.CustomCursors.HandPassive];
            }
        }

        /// <summary>
        /// Does nothing at or below _zoomIndexMin. A release within 10 px on both axes of the press
        /// position _cursorPosition counts as a click and zooms out one step around the clicked
        /// point. For example, a press at (100,100) and a release at (105,108) is a click. A larger
        /// drag zooms out by the rectangle ratio and centers on the rectangle's midpoint.
        /// </summary>
        private void MouseUpZoomOutCalculate(Point point, MouseButtons button)
        {
            if (_zoomIndex > _zoomIndexMin)
            {
                float xDistance = Math.Abs(_cursorPosition.X - point.X);
                float yDistance = Math.Abs(_cursorPosition.Y - point.Y);

                if (xDistance < 10 && yDistance < 10)
                {
                    // The layout coordinate under the click is taken before the zoom changes, so
                    // SetNewPosition can bring that same layout point to the view center
                    // afterwards.
                    PointF pointZoom = GetPointCoordinatesInLayout(point);
                    // _zoomWithLaso is false for a plain step; in the rectangle branch it is true
                    // only around the ZoomOutWithoutRefresh call and reset before re-centering.
                    _zoomWithLaso = false;
                    ZoomOutWithoutRefresh();
                    SetNewPosition(pointZoom);

                    // At the lower limit the cursor shows that no further zoom-out is possible.
                    if (_zoomIndex <= _zoomIndexMin)
                        Cursor = _customCursors[ImageLayoutConstants.CustomCursors.ZoomDisable];
                }
                else
                {
                    // The rectangle's midpoint is converted to layout coordinates before the zoom
                    // index changes.
                    var rectangleCenter = GetZoomRectangleCenter(point);
                    PointF pointZoom = GetPointCoordinatesInLayout(rectangleCenter);

                    // Divides the current index by the rectangle proportion, clamped at
                    // _zoomIndexMin.
                    SetZoomIndexForZoomOutRectangle(point);
                    _zoomWithLaso = true;

                    ZoomOutWithoutRefresh();
                    _zoomWithLaso = false;
                    SetNewPosition(pointZoom);

                    if (_zoomIndex <= _zoomIndexMin)
                        Cursor = _customCursors[ImageLayoutConstants.CustomCursors.ZoomDisable];
                }
                // Set only when a zoom actually happened; at the limit the method leaves all state
                // unchanged.
                _userdefinedZoom = true;
            }
        }

        /// <summary>
        /// Mirror of MouseUpZoomOutCalculate for zooming in: nothing happens at or above
        /// _zoomIndexMax, a release within 10 px on both axes zooms one step in around the point,
        /// and a larger drag multiplies the index by the rectangle proportion.
        /// </summary>
        private void MouseUpZoomInCalculate(Point point, MouseButtons button)
        {
            if (_zoomIndex < _zoomIndexMax)
            {
                float xDistance = Math.Abs(_cursorPosition.X - point.X);
                float yDistance = Math.Abs(_cursorPosition.Y - point.Y);

                if (xDistance < 10 && yDistance < 10)
                {
                    PointF pointZoom = GetPointCoordinatesInLayout(point);
                    _zoomWithLaso = false;
                    ZoomInWithoutRefresh();
                    SetNewPosition(pointZoom);

                    if (_zoomIndex >= _zoomIndexMax)
                        Cursor = _customCursors[ImageLayoutConstants.CustomCursors.ZoomDisable];
                }
                else
                {
                    var rectangleCenter = GetZoomRectangleCenter(point);
                    PointF pointZoom = GetPointCoordinatesInLayout(rectangleCenter);

                    // Multiplies the current index by the rectangle proportion, clamped at
                    // _zoomIndexMax.
                    SetZoomIndexForZoomInRectangle(point);
                    _zoomWithLaso = true;

                    ZoomInWithoutRefresh();
                    _zoomWithLaso = false;
                    SetNewPosition(pointZoom);

                    if (_zoomIndex >= _zoomIndexMax)
                        Cursor = _customCursors[ImageLayoutConstants.CustomCursors.ZoomDisable];
                }
                _userdefinedZoom = true;
            }
        }

        /// <summary>
        /// Only a left-button release zooms; holding Alt inverts the direction to zoom in. Unlike
        /// MouseUpZoomIn, this handler does not check _escPressed.
        /// </summary>
        private void MouseUpZoomOut(Point point, MouseButtons button)
        {
            if (button == MouseButtons.Left)
            {
                if (!_altKeyPressed)
                {
                    MouseUpZoomOutCalculate(point, button);
                }
                else
                {
                    MouseUpZoomInCalculate(point, button);
                }
                _isMouseDown = false;
            }
        }

        /// <summary>
        /// An Esc pressed during the drag cancels the zoom entirely; otherwise a left release zooms
        /// in, or out when Alt is held. _isMouseDown is cleared in every case.
        /// </summary>
        private void MouseUpZoomIn(Point point, MouseButtons button)
        {
            if (!_escPressed)
                if (button == MouseButtons.Left)
                {
                    if (!_altKeyPressed)
                    {
                        MouseUpZoomInCalculate(point, button);
                    }
                    else
                    {
                        MouseUpZoomOutCalculate(point, button);
                    }
                }
            _isMouseDown = false;
        }

        /// <summary>
        /// Finishes a work-mode gesture, but only for the left button; other buttons leave the
        /// grabbed objects and action in place. pointMoved is an exact comparison, so a release one
        /// pixel away from _mouseDownPoint counts as moved.
        /// </summary>
        private void MouseUpWork(Point point, MouseButtons button, bool moveSimulation)
        {
            bool pointMoved = point != _mouseDownPoint;
            if (button == MouseButtons.Left)
            {
                #region Remove unused magnetlines and draw as output root

                if (_processingObjects.Count > 0)
                {
                    if (_processingObjects[0] is QuarorioLayoutPreviewWrapper)
                    {
                        QuarorioLayoutPreviewWrapper selectedLayout = (QuarorioLayoutPreviewWrapper)_processingObjects[0];
                        // Passing calculated coordinates of 0 with useCalcCoords false keeps only
                        // guide lines that match the layout's current left, middle or right and
                        // top, middle or bottom.
                        if (_useMagnetOnUserLines)
                            RemoveFalseMagnetLines(selectedLayout, 0, 0, false);
                        // Rotate and crop handles are committed through ScaleLayout only when the
                        // pointer moved; a Move needs no commit because CalculatePictureLocation
                        // already updated the frame on every drag step.
                        if (pointMoved)
                        {
                            ImageLayoutConstants.ProcessingAction action = _processingAction;
                            switch (action)
                            {
                                case ImageLayoutConstants.ProcessingAction.RotateUpperLeft:
                                case ImageLayoutConstants.ProcessingAction.RotateUpperRight:
                                case ImageLayoutConstants.ProcessingAction.RotateLowerLeft:
                                case ImageLayoutConstants.ProcessingAction.RotateLowerRight:
                                case ImageLayoutConstants.ProcessingAction.CropLeft:
                                case ImageLayoutConstants.ProcessingAction.CropRight:
                                case ImageLayoutConstants.ProcessingAction.CropTop:
                                case ImageLayoutConstants.ProcessingAction.CropBottom:
                                    ScaleLayout(point);
                                    break;
                            }
                        }
                    }

                    // A released magnet line is kept only if it was dropped at least 25 px from
                    // the top edge (horizontal line, compares Y) or the left edge (vertical line,
                    // compares X); otherwise it is removed. For example, a horizontal line
                    // released at Y = 10 is removed. The Contains checks prevent duplicates and
                    // removing a line that is absent.
                    if (_processingObjects[0] is MagnetLine)
                    {
                        MagnetLine magnetLineToRemove = (MagnetLine)_processingObjects[0];
                        if (magnetLineToRemove.Orientation == ImageLayoutConstants.Orientation.Horizontal ?
                            point.Y >= 25 :
                            point.X >= 25)
                        {
                            if (!_magnetLines.Contains(magnetLineToRemove))
                                _magnetLines.Add(magnetLineToRemove);
                        }
                        else
                        {
                            if (_magnetLines.Contains(magnetLineToRemove))
                                _magnetLines.Remove(magnetLineToRemove);
                        }
                    }
                }

                #endregion

                // Resets the gesture state in this order: grabbed objects, start point (saved to
                // _moveSimulationStartPoint for later simulated moves) and action. The backgrounds
                // are then rebuilt for the new positions, and the cursor is set with NoAction
                // before data is synchronized.
                SetScrollBars(false);
                _processingObjects.Clear();
                _moveSimulationStartPoint = _processingStartPoint;
                _processingStartPoint = Point.Empty;
                _processingAction = ImageLayoutConstants.ProcessingAction.NoAction;
                GetProcessingBackground();
                GetOverlapBackground();
                Invalidate();
                SetCursor(null, _processingAction);
                SynchronizeData();

                // Unlike the lasso path, this always notifies listeners and passes null when
                // nothing is selected, so they can react to a cleared selection.
                if (OnSelectedLayoutPreviewChanged != null)
                {
                    List<ILayoutPreview> selectedPreviews = GetSelectedPreviews();
                    if (selectedPreviews.Count > 0)
                        OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(selectedPreviews));
                    else
                        OnSelectedLayoutPreviewChanged(this, new SelectedLayoutPreviewChangedEventArgs(null));
                }
            }
        }

        #endregion

        #region Calculate Zoom and Positions
        /// <summary>
        /// Scrolls so that the given layout point lands at the view center. middlePoint is the
        /// current center in layout coordinates, and the difference times _zoomIndex gives the
        /// pixel shift. With the center at 50, a target of 40 and zoom 2, the shift is 20 and the
        /// new scroll value is _scrollStepX - 20.
        /// </summary>
        private void SetNewPosition(PointF point)
        {
            // Width / 2 and Height / 2 are integer divisions, so an 801-pixel width gives a center
            // of 400.
            PointF middlePoint = GetPointCoordinatesInLayout(new PointF(Width / 2, Height / 2));
            float layoutPixelsX = (middlePoint.X - (point.X)) * _zoomIndex;
            float layoutPixelsY = (middlePoint.Y - (point.Y)) * _zoomIndex;
            int newPositionX = (int)Math.Round(_scrollStepX - layoutPixelsX);
            int newPositionY = (int)Math.Round(_scrollStepY - layoutPixelsY);

            // The target is clamped to the scroll bar's Minimum and Maximum; a hidden bar is reset
            // to 0.
            if (_hBar.Visible)
            {
                if (newPositionX > _hBar.Maximum)
                {
                    _hBar.Value = _hBar.Maximum;
                }
                else if (newPositionX < _hBar.Minimum)
                {
                    _hBar.Value = _hBar.Minimum;
                }
                else
                {
                    _hBar.Value = newPositionX;
                }
            }
            else _hBar.Value = 0;

            if (_vBar.Visible)
            {
                if (newPositionY > _vBar.Maximum)
                {
                    _vBar.Value = _vBar.Maximum;
                }
                else if (newPositionY < _vBar.Minimum)
                {
                    _vBar.Value = _vBar.Minimum;
                }
                else
                {
                    _vBar.Value = newPositionY;
                }
            }
            else _vBar.Value = 0;

            // The scroll steps are taken from the bars after clamping, so they match the position
            // actually shown; rulers and backgrounds are then refreshed to it.
            _scrollStepX = _hBar.Value;
            _scrollStepY = _vBar.Value;
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Horizontal);
            SetRulersPixelShift(ImageLayoutConstants.Orientation.Vertical);
            GetProcessingBackground();
            GetOverlapBackground();
            Invalidate();
        }

        /// <summary>
        /// Drops from both guide lists each magnet line whose converted position does not exactly
        /// equal the selected layout's left, center or right (vertical lines) or top, center or
        /// bottom (horizontal lines). With useCalcCoords the edges of the same-sized rectangle at
        /// calcX/calcY also count as matches. Nothing happens for a null layout.
        /// </summary>
        private void RemoveFalseMagnetLines(QuarorioLayoutPreviewWrapper selectedLayout, decimal calcX, decimal calcY, bool useCalcCoords)
        {
            if (selectedLayout != null)
            {
                var scaledPixelsPerUnitRatio = Convert.ToDecimal(_pixelsPerUnit);

                RectangleF rectF = selectedLayout.Frame;

                var layoutWidthDec = Convert.ToDecimal(rectF.Width);
                var layoutHeightDec = Convert.ToDecimal(rectF.Height);
                var leftPositionDec = Convert.ToDecimal(rectF.X);
                var topPositionDec = Convert.ToDecimal(rectF.Y);

                decimal middlePositionX = leftPositionDec + layoutWidthDec / 2;
                decimal middlePositionY = topPositionDec + layoutHeightDec / 2;
                decimal rightPositionDec = leftPositionDec + layoutWidthDec;
                decimal bottomPositionDec = topPositionDec + layoutHeightDec;

                var foclculatedLeftPositionDec = calcX;
                var foclculatedTopPositionDec = calcY;

                decimal foclculatedMiddlePositionX = foclculatedLeftPositionDec + layoutWidthDec / 2;
                decimal foclculatedMiddlePositionY = foclculatedTopPositionDec + layoutHeightDec / 2;
                decimal foclculatedRightPositionDec = foclculatedLeftPositionDec + layoutWidthDec;
                decimal foclculatedBottomPositionDec = foclculatedTopPositionDec + layoutHeightDec;

                #region Vertical

                var lineList = new List<MagnetLine>();
                foreach (MagnetLine line in _magneticDrawMagnetLinesVertical)
                {
                    // The pixel position is divided by _pixelsPerUnit only; zoom plays no part.
                    // Matching is exact decimal equality: with 10 pixels per unit, a line at 250
                    // gives 25, which matches a layout at X = 20 with width 10 (center 25).
                    decimal positionRounds = Convert.ToDecimal(line.Position) / scaledPixelsPerUnitRatio;

                    if (useCalcCoords)
                    {
                        if (positionRounds != leftPositionDec &&
                            positionRounds != middlePositionX &&
                            positionRounds != rightPositionDec &&
                            positionRounds != foclculatedLeftPositionDec &&
                            positionRounds != foclculatedMiddlePositionX &&
                            positionRounds != foclculatedRightPositionDec)
                        {
                            lineList.Add(line);
                        }
                    }
                    else
                    {
                        if (positionRounds != leftPositionDec &&
                            positionRounds != middlePositionX &&
                            positionRounds != rightPositionDec)
                        {
                            lineList.Add(line);
                        }
                    }

                }
                // Removal waits for a second loop because changing the list inside the foreach
                // that enumerates it would break the enumeration.
                foreach (var magnetLine in lineList)
                {
                    _magneticDrawMagnetLinesVertical.Remove(magnetLine);
                }


                #endregion

                #region Horizontal

                // The same buffer is reused for the horizontal pass after clearing the vertical
                // candidates.
                lineList.Clear();
                foreach (MagnetLine line in _magneticDrawMagnetLinesHorizontal)
                {
                    decimal positionRounds = Convert.ToDecimal(line.Position) / scaledPixelsPerUnitRatio;
                    if (useCalcCoords)
                    {
                        if (positionRounds != topPositionDec &&
                            positionRounds != middlePositionY &&
                            positionRounds != bottomPositionDec &&
                            positionRounds != foclculatedTopPositionDec &&
                            positionRounds != foclculatedMiddlePositionY &&
                            positionRounds != foclculatedBottomPositionDec)
                        {
                            lineList.Add(line);
                        }
                    }
                    else
                    {
                        if (positionRounds != topPositionDec &&
                            positionRounds != middlePositionY &&
                            positionRounds != bottomPositionDec)
                        {
                            lineList.Add(line);
                        }
                    }

                }
                foreach (var magnetLine in lineList)
                {
                    _magneticDrawMagnetLinesHorizontal.Remove(magnetLine);
                }

                #endregion
            }
        }

        /// <summary>
        /// Applies one drag step. Layout previews are moved, rotated or cropped according to
        /// _processingAction, and any other action only updates the cursor. Magnet lines go to
        /// CalculateMagnetLineLocation whatever the action, and any other object type is ignored.
        /// </summary>
        private void CalculatePositions(object processingObject, Point point)
        {
            var layoutPreview = processingObject as QuarorioLayoutPreviewWrapper;
            var magnetLine = processingObject as MagnetLine;

            if (layoutPreview != null)
            {
                SetCursor(processingObject, _processingAction);
                switch (_processingAction)
                {
                    case ImageLayoutConstants.ProcessingAction.Move:
                        {
                            CalculatePictureLocation(point);
                            Invalidate();
                            break;
                        }
                    case ImageLayoutConstants.ProcessingAction.RotateUpperLeft:
                    case ImageLayoutConstants.ProcessingAction.RotateUpperRight:
                    case ImageLayoutConstants.ProcessingAction.RotateLowerLeft:
                    case ImageLayoutConstants.ProcessingAction.RotateLowerRight:
                        {
                            RotateLayout(point);
                            break;
                        }
                    case ImageLayoutConstants.ProcessingAction.CropLeft:
                    case ImageLayoutConstants.ProcessingAction.CropRight:
                    case ImageLayoutConstants.ProcessingAction.CropTop:
                    case ImageLayoutConstants.ProcessingAction.CropBottom:
                        {
                            CropLayout(point);
                            break;
                        }
                }
            }
            else if (magnetLine != null)
            {
                CalculateMagnetLineLocation(magnetLine, point);
            }
        }

        /// <summary>
        /// Sets a magnet line's position in unzoomed pixels and repaints.
        /// </summary>
        private void CalculateMagnetLineLocation(MagnetLine mg, Point point)
        {
            //variable for magnet lines
            decimal newPosition = default(decimal);
            var scaledPixelsPerUnitRatio = Convert.ToDecimal(_zoomIndex);
            var unitPixelsRatio = Convert.ToDecimal(_pixelsPerUnit);

            // For Move, the pointer coordinate on the line's axis is translated by the scroll
            // offset, reduced by _paperOffset and divided by the zoom. With Y = 200, scroll 100,
            // offset 20 and zoom 2, the position is 140.
            if (_processingAction == ImageLayoutConstants.ProcessingAction.Move)
            {
                if (mg.Orientation == ImageLayoutConstants.Orientation.Horizontal)
                    newPosition =
                        (Convert.ToDecimal(point.Y) + Convert.ToDecimal(_scrollStepY) -
                         Convert.ToDecimal(_paperOffset))/
                        Convert.ToDecimal(_zoomIndex);
                else
                    newPosition =
                        (Convert.ToDecimal(point.X) + Convert.ToDecimal(_scrollStepX) -
                         Convert.ToDecimal(_paperOffset))/
                        Convert.ToDecimal(_zoomIndex);
            }

            // Snapping against layouts needs both options on; each preview may adjust the position
            // in turn, so later previews see the value already adjusted by earlier ones.
            if (_useMagnetOnUserLines && _useMagnetOnImages)
            {
                for (int i = 0; i < _layoutPreviews.Count; i++)
                {
                    if (mg.Orientation == ImageLayoutConstants.Orientation.Horizontal)
                    {
                        newPosition = _layoutPreviews[i].GetHorizontalMagnetLinePosition(newPosition,
                                                                                         scaledPixelsPerUnitRatio,
                                                                                         unitPixelsRatio,
                                                                                         _magnetisePixel,
                                                                                         _useMagnetOnTop,
                                                                                         _useMagnetOnMiddleCenter,
                                                                                         _useMagnetOnBottom);
                    }
                    else
                    {
                        newPosition =
                            _layoutPreviews[i].GetVerticalMagnetLinePosition(newPosition,
                                                                             scaledPixelsPerUnitRatio,
                                                                             unitPixelsRatio,
                                                                             _magnetisePixel,
                                                                             _useMagnetOnLeft,
                                                                             _useMagnetOnMiddleCenter,
                                                                             _useMagnetOnRight);
                    }
                }
            }

            mg.Position = (float)newPosition;
            Invalidate();
        }

        /// <summary>
        /// Computes the dragged layout's new top-left in frame units from the pointer, then snaps
        /// it to margins, user magnet lines and other layouts unless Alt is held. The result is
        /// rounded to two decimals and written to the frame, and the other selected previews are
        /// shifted by the same offset while the snap guide lists are rebuilt for drawing.
        /// </summary>
        private void CalculatePictureLocation(Point mousePosition)
        {
            QuarorioLayoutPreviewWrapper selectedLayout = (QuarorioLayoutPreviewWrapper)_processingObjects[0];
            // RectangleF is a value type, so the clamping below changes only this local copy,
            // which later serves as the "old" position when computing the offset.
            RectangleF rectF = selectedLayout.Frame;
            if (rectF.X < 0) rectF.X = 0;
            if (rectF.Y < 0) rectF.Y = 0;

            var scaledPixelsPerUnitRatio = Convert.ToDecimal(_zoomIndex);
            var unitPixelsRatio = Convert.ToDecimal(_pixelsPerUnit);
            // ratio converts screen pixels to frame units. With zoom 2, 10 pixels per unit, a
            // pointer at 300 and a grab origin of 100, the new X is (300 - 100) / 20 = 10.
            var ratio = scaledPixelsPerUnitRatio * unitPixelsRatio;
            var layoutPointX = (Convert.ToDecimal(mousePosition.X) - _processingLayoutPointX) / ratio;
            var layoutPointY = (Convert.ToDecimal(mousePosition.Y) - _processingLayoutPointY) / ratio;

            // Negative positions are clamped to 0, so the dragged layout cannot be moved past the
            // left or top origin.
            if (layoutPointX < 0) layoutPointX = 0;
            if (layoutPointY < 0) layoutPointY = 0;

            var layoutWidthDec = Convert.ToDecimal(rectF.Width);
            var layoutHeightDec = Convert.ToDecimal(rectF.Height);

            // These hold the width and height, not absolute edges; the snapping helpers receive
            // them as sizes.
            decimal rightPositionDec = layoutWidthDec;
            decimal bottomPositionDec = layoutHeightDec;
            decimal calculatedLeftPositionDec = layoutPointX;
            decimal calculatedTopPositionDec = layoutPointY;

            // The guide lists are replaced on every drag step so only the lines of the current
            // snap are drawn.
            _magneticDrawMagnetLinesVertical = new List<MagnetLine>();
            _magneticDrawMagnetLinesHorizontal = new List<MagnetLine>();
            _magneticDrawMarginLinesVertical = new List<MarginLine>();
            _magneticDrawMarginLinesHorizontal = new List<MarginLine>();

            // Alt is read live through the Visual Basic Keyboard class and stored in
            // _altKeyPressed, which the zoom release handlers also read; while held it disables
            // all three kinds of snapping.
            var keyboard = new Keyboard();
            if (keyboard.AltKeyDown)
            {
                _altKeyPressed = true;
            }
            else
            {
                _altKeyPressed = false;
            }

            #region Add MarginLines

            // Each margin may adjust the left or top position through the ref argument and returns
            // the margin lines to draw for that snap; its position is passed unconverted, unlike
            // user magnet lines.
            if (_useMagnetOnMargines && !_altKeyPressed && _paperView != null && _paperView.Margins != null)
            {
                for (int i = 0; i < _paperView.Margins.Count; i++)
                {
                    decimal marginPosition = Convert.ToDecimal(_paperView.Margins[i].Position);
                    if (_paperView.Margins[i].Orientation == ImageLayoutConstants.Orientation.Vertical)
                    {
                        ICollection<MarginLine> marginLines =                           
                                _paperView.Margins[i].AddVerticalLines(scaledPixelsPerUnitRatio,
                                                                       unitPixelsRatio, ref calculatedLeftPositionDec,
                                                                       _magnetisePixel, rightPositionDec,
                                                                       marginPosition, _useMagnetOnRightMargin,
                                                                       _useMagnetOnLeftMargin, 
                                                                       _useMagnetOnMiddleCenterMargin);
                        _magneticDrawMarginLinesVertical.AddRange(marginLines);
                    }
                    if (_paperView.Margins[i].Orientation == ImageLayoutConstants.Orientation.Horizontal)
                    {
                        ICollection<MarginLine> marginLines =
                            _paperView.Margins[i].AddHorizontalLines(scaledPixelsPerUnitRatio, unitPixelsRatio,
                                                                     ref calculatedTopPositionDec,
                                                                     _magnetisePixel,
                                                                     bottomPositionDec, marginPosition,
                                                                     _useMagnetOnBottomMargin, _useMagnetOnTopMargin,
                                                                     _useMagnetOnMiddleCenterMargin);
                        _magneticDrawMarginLinesHorizontal.AddRange(marginLines);
                    }
                }
            }

            #endregion

            #region Add MagnetLines

            if (_useMagnetOnUserLines && !_altKeyPressed)
            {
                for (int i = 0; i < _magnetLines.Count; i++)
                {
                    // User magnet line positions are stored in pixels and are divided by
                    // _pixelsPerUnit before being compared with frame units.
                    var magnetlinePosition = Convert.ToDecimal(_magnetLines[i].Position) / unitPixelsRatio;

                    if (_magnetLines[i].Orientation == ImageLayoutConstants.Orientation.Vertical)
                    {
                        ICollection<MagnetLine> magnetLines =
                            _magnetLines[i].AddVerticalLines(scaledPixelsPerUnitRatio, unitPixelsRatio, ref calculatedLeftPositionDec,
                                                           _magnetisePixel, rightPositionDec, magnetlinePosition,
                                                           UseMagnetOnRight, UseMagnetOnLeft,
                                                           UseMagnetOnMiddleCenter);
                        _magneticDrawMagnetLinesVertical.AddRange(magnetLines);
                    }
                    if (_magnetLines[i].Orientation == ImageLayoutConstants.Orientation.Horizontal)
                    {
                        ICollection<MagnetLine> magnetLines =
                            _magnetLines[i].AddHorizontalLines(scaledPixelsPerUnitRatio,
                                                                    unitPixelsRatio,
                                                                    ref calculatedTopPositionDec,
                                                                    _magnetisePixel,
                                                                    bottomPositionDec,
                                                                    magnetlinePosition,
                                                                    UseMagnetOnBottom,
                                                                    UseMagnetOnTop,
                                                                    UseMagnetOnMiddleCenter);
                        _magneticDrawMagnetLinesHorizontal.AddRange(magnetLines);
                    }
                }
                // After the user-line snaps, guide lines that touch neither the current frame nor
                // the snapped position are pruned.
                RemoveFalseMagnetLines(selectedLayout, calculatedLeftPositionDec, calculatedTopPositionDec, true);
            }

            #endregion

            // Connector lists are reset on every drag step, even when image snapping is off, so
            // old connectors are not drawn.
            _magneticDrawLayoutPointsHorizontal = new List<PointPair>();
            _magneticDrawLayoutPointsVertical = new List<PointPair>();

            #region Add LayoutPoints

            // Candidate edges come from the raw pointer position before any snap, one per enabled
            // option; the middle-center option adds a candidate to both lists.
            if (_useMagnetOnImages && !_altKeyPressed)
            {
                List<decimal> verificationSchemaVertical = new List<decimal>();
                List<decimal> verificationSchemaHorizontal = new List<decimal>();

                if (_useMagnetOnLeft) verificationSchemaVertical.Add(layoutPointX);
                if (_useMagnetOnRight) verificationSchemaVertical.Add(layoutPointX + layoutWidthDec);
                if (_useMagnetOnMiddleCenter)
                    verificationSchemaVertical.Add(layoutPointX + layoutWidthDec / 2);
                if (_useMagnetOnTop) verificationSchemaHorizontal.Add(layoutPointY);
                if (_useMagnetOnBottom) verificationSchemaHorizontal.Add(layoutPointY + layoutHeightDec);
                if (_useMagnetOnMiddleCenter)
                    verificationSchemaHorizontal.Add(layoutPointY + layoutHeightDec / 2);

                // Only unselected, interactive previews other than the dragged one are snap
                // targets; selected previews move along with the dragged layout instead.
                for (int i = 0; i < _layoutPreviews.Count; i++)
                {
                    if (!_layoutPreviews[i].IsSelected && _layoutPreviews[i].IsInteractive
                        && _layoutPreviews[i] != selectedLayout)
                    {
                        var rectFSL = _layoutPreviews[i].Frame;

                        // The call with false handles the X axis and the call with true the Y
                        // axis; the adjusted left position is passed into the Y call.
                        calculatedLeftPositionDec = AddLayoutPoints(ratio, calculatedLeftPositionDec,
                                                                    calculatedTopPositionDec,
                                                                    rightPositionDec, layoutPointX,
                                                                    bottomPositionDec,
                                                                    false, verificationSchemaVertical, rectFSL,
                                                                    rectF);
                        calculatedTopPositionDec = AddLayoutPoints(ratio, calculatedLeftPositionDec,
                                                                   calculatedTopPositionDec,
                                                                   layoutHeightDec, layoutPointY,
                                                                   layoutHeightDec,
                                                                   true, verificationSchemaHorizontal, rectFSL,
                                                                   rectF);
                    }
                }
            }

            #endregion


            // Both coordinates are rounded to two decimals before use. The offset is old minus
            // new: moving from X 12.5 to 14.25 gives -1.75, and subtracting it shifts the other
            // selected previews by +1.75.
            calculatedLeftPositionDec = Math.Round(calculatedLeftPositionDec, 2);
            calculatedTopPositionDec = Math.Round(calculatedTopPositionDec, 2);
            var offsetX = (float) Math.Round((double) (rectF.X - (float) calculatedLeftPositionDec), 2);
            var offsetY = (float) Math.Round((double) (rectF.Y - (float) calculatedTopPositionDec), 2);

            RectangleF magnetRectMoved = new RectangleF((float)calculatedLeftPositionDec,
                                                         (float)calculatedTopPositionDec, rectF.Width,
                                                         rectF.Height);
            selectedLayout.Frame = magnetRectMoved;

            // Other selected previews keep their relative placement; they are neither snapped nor
            // clamped at 0 themselves.
            for (int i = 0; i < _layoutPreviews.Count; i++)
            {
                if (_layoutPreviews[i] != selectedLayout && _layoutPreviews[i].IsSelected)
                {
                    _layoutPreviews[i].Frame = new RectangleF(_layoutPreviews[i].Frame.X - offsetX,
                                                              _layoutPreviews[i].Frame.Y - offsetY,
                                                              _layoutPreviews[i].Frame.Width,
                                                              _layoutPreviews[i].Frame.Height);
                }
            }
        }

        /// <summary>
        /// Records a vertical connector at x = coordinatesFloat between the dragged frame and
        /// another frame that does not overlap it vertically. A change in the snapped X restarts
        /// the list, so only connectors for the latest X remain. For example, a frame at Y 50 with
        /// an other frame spanning Y 10 to 40 gives a segment from (x,50) to (x,40).
        /// </summary>
        private void CalculateHorizontalCoordinates(ref decimal calcCoordinatesX, decimal calcCoordinatesY,
                                                           decimal coordinatesFloat,
                                                           RectangleF cachedFrame, RectangleF cachedFrameSL)
        {
            if (calcCoordinatesX != coordinatesFloat)
                _magneticDrawLayoutPointsHorizontal = new List<PointPair>();

            // When cachedFrame.Y exceeds calcCoordinatesY, the connector is drawn only if the
            // other frame lies entirely above; otherwise only if it lies entirely below.
            if (Convert.ToDecimal(cachedFrame.Y) > calcCoordinatesY)
            {
                if (cachedFrame.Y > cachedFrameSL.Y + cachedFrameSL.Height)
                {
                    _magneticDrawLayoutPointsHorizontal.Add(
                        new PointPair(
                            new PointF((float) coordinatesFloat, cachedFrame.Y),
                            new PointF((float) coordinatesFloat,
                                       cachedFrameSL.Y + cachedFrameSL.Height)));
                }
            }
            else
            {
                if (cachedFrame.Y + cachedFrame.Height < cachedFrameSL.Y)
                {
                    _magneticDrawLayoutPointsHorizontal.Add(new PointPair(
                                                                new PointF((float) coordinatesFloat,
                                                                           cachedFrame.Y + cachedFrame.Height),
                                                                new PointF((float) coordinatesFloat,
                                                                           cachedFrameSL.Y)));
                }
            }
            // The snapped X is written back through ref so the caller continues with it.
            calcCoordinatesX = coordinatesFloat;
        }

        /// <summary>
        /// Mirror of CalculateHorizontalCoordinates for the Y axis: it records a horizontal
        /// connector at y = coordinatesFloat when the frames do not overlap horizontally, and a
        /// change in Y restarts the list.
        /// </summary>
        private void CalculateVerticalCoordinates(decimal calcCoordinatesX, ref decimal calcCoordinatesY,
                                                         decimal coordinatesFloat,
                                                         RectangleF cachedFrame, RectangleF cachedFrameSL)
        {
            if (calcCoordinatesY != coordinatesFloat)
                _magneticDrawLayoutPointsVertical = new List<PointPair>();
            calcCoordinatesY = coordinatesFloat;

            // When cachedFrame.X exceeds calcCoordinatesX, the connector is drawn only if the
            // other frame lies entirely to the left; otherwise only if it lies entirely to the
            // right.
            if (Convert.ToDecimal(cachedFrame.X) > calcCoordinatesX)
            {
                if (cachedFrame.X > cachedFrameSL.X + cachedFrameSL.Width)
                {
                    _magneticDrawLayoutPointsVertical.Add(new PointPair(new PointF(cachedFrame.X, (float) coordinatesFloat),
                                                                        new PointF(
                                                                            cachedFrameSL.X + cachedFrameSL.Width,
                                                                            (float)
                                                                            coordinatesFloat)));
                    return;
                }
            }
            else
            {
                if (cachedFrame.X + cachedFrame.Width < cachedFrameSL.X)
                {
                    _magneticDrawLayoutPointsVertical.Add(new PointPair(
                                                                new PointF(cachedFrame.X + cachedFrame.Width,
                                                                           (float) coordinatesFloat),
                                                                new PointF(cachedFrameSL.X, (float) coordinatesFloat)));
                                                         
                }
            }
        }

        /// <summary>
        /// Ratio of the view extent, minus _paperOffset, to the drag rectangle's larger side. A
        /// width of 800, an offset of 20 and a horizontal drag of 195 against 100 vertically give
        /// 780 / 195 = 4. Callers reach this only when at least one distance is 10 or more, so the
        /// divisor is never zero.
        /// </summary>
        private float GetZoomWithLasoProportion(PointF point)
        {
            float resultZoom;

            float xDistance = Math.Abs(_cursorPosition.X - point.X);
            float yDistance = Math.Abs(_cursorPosition.Y - point.Y);

            if (xDistance > yDistance)
            {
                // A drag longer than the control is capped at Width minus the offset, which makes
                // the ratio exactly 1.
                if (xDistance > Width)
                    xDistance = Width - _paperOffset;
                resultZoom = (Width - _paperOffset) / (float)xDistance;
            }
            else
            {
                if (yDistance > Height)
                    yDistance = Height - _paperOffset;
                resultZoom = (Height - _paperOffset) / (float)yDistance;
            }

            return resultZoom;
        }

        /// <summary>
        /// Multiplies the index by the proportion. For example, zoom 1.5 and proportion 4 give 6,
        /// which is capped when _zoomIndexMax is lower.
        /// </summary>
        private void SetZoomIndexForZoomInRectangle(PointF point)
        {
            float zoomPropotion = GetZoomWithLasoProportion(point);
            float tempZoomIndex = _zoomIndex * zoomPropotion;

            if (tempZoomIndex > _zoomIndexMax)
            {
                tempZoomIndex = _zoomIndexMax;
            }
            _zoomIndex = tempZoomIndex;
        }

        /// <summary>
        /// Divides the index by the proportion and raises the result to _zoomIndexMin when it falls
        /// below it.
        /// </summary>
        private void SetZoomIndexForZoomOutRectangle(PointF point)
        {
            float zoomPropotion = GetZoomWithLasoProportion(point);
            float tempZoomIndex = _zoomIndex / zoomPropotion;

            if (tempZoomIndex < _zoomIndexMin)
            {
                tempZoomIndex = _zoomIndexMin;
            }
            _zoomIndex = tempZoomIndex;
        }

        /// <summary>
        /// Midpoint of the press and release points on each axis, for example 100 and 300 give 200,
        /// whichever end is larger.
        /// </summary>
        private PointF GetZoomRectangleCenter(PointF point)
        {
            float x = ((Math.Max(_cursorPosition.X, point.X) - Math.Min(_cursorPosition.X, point.X)) / 2)
                      + Math.Min(_cursorPosition.X, point.X);
            float y = ((Math.Max(_cursorPosition.Y, point.Y) - Math.Min(_cursorPosition.Y, point.Y)) / 2)
                      + Math.Min(_cursorPosition.Y, point.Y);
            PointF result = new PointF(x, y);
            return result;
        }

        /// <summary>
        /// Test for magnet position.
        /// </summary>
        private decimal MoveLayoutToPosition(decimal calcCoordinates, decimal calcCoordinatesHeight, decimal calcCoordinatesWidth, ImageLayoutConstants.ProcessingAction action)
        {
            var scaledPixelsPerUnitRatio = Convert.ToDecimal(_zoomIndex);
            var unitPixelsRatio = Convert.ToDecimal(_pixelsPerUnit);
            var scaledPixelsPerImageSetting = scaledPixelsPerUnitRatio * unitPixelsRatio;
            // The first selected entry in _layoutPreviews, if any, replaces the result of
            // GetSelectedLayoutPreview.
            var layoutPreview = GetSelectedLayoutPreview();
            for (var i = 0; i < _layoutPreviews.Count; i++)
            {
                if (_layoutPreviews[i].IsSelected)
                {
                    layoutPreview = _layoutPreviews[i];
                    break;
                }
            }
            
            // Keeps the unsnapped coordinate, because the layout-point checks use it as the
            // candidate edge while calcCoordinates may already be moved by line and margin snaps.
            var calculateSaveValue = calcCoordinates;
            // The guide lists are rebuilt for this step; each snap stage that runs also clears the
            // layout-point connectors.
            _magneticDrawMagnetLinesVertical = new List<MagnetLine>();
            _magneticDrawMagnetLinesHorizontal = new List<MagnetLine>();
            _magneticDrawMarginLinesVertical = new List<MarginLine>();
            _magneticDrawMarginLinesHorizontal = new List<MarginLine>();

            #region Add MagnetLines
            // User magnet lines snap first, then margins, each taking the possibly adjusted
            // coordinate from the previous stage.
            if (_useMagnetOnUserLines)
            {
                calcCoordinates = AddMagnetLines(action, scaledPixelsPerUnitRatio, unitPixelsRatio, calcCoordinates);
                _magneticDrawLayoutPointsHorizontal = new List<PointPair>();
                _magneticDrawLayoutPointsVertical = new List<PointPair>();
            }

            #endregion

            #region Add MarginLines

            if (_useMagnetOnMargines && _paperView != null && _paperView.Margins != null)
            {
                calcCoordinates = AddMarginLines(action, scaledPixelsPerUnitRatio, unitPixelsRatio, calcCoordinates);
                _magneticDrawLayoutPointsHorizontal = new List<PointPair>();
                _magneticDrawLayoutPointsVertical = new List<PointPair>();
            }

            #endregion

            #region Check LayoutPoints
            // Image snapping applies only to crop actions: CropLeft and CropRight check vertical
            // candidates against width, CropTop and CropBottom horizontal candidates against
            // height, and rotations are not adjusted here. A candidate list is empty when its left
            // or top option is off.
            if (_useMagnetOnImages)
            {
                var verificationSchemaVertical = new List<decimal>();
                if (_useMagnetOnLeft) verificationSchemaVertical.Add(calculateSaveValue);
                    
                var verificationSchemaHorizontal = new List<decimal>();
                if (_useMagnetOnTop) verificationSchemaHorizontal.Add(calculateSaveValue);

                for (var i = 0; i < _layoutPreviews.Count; i++)
                {
                    var layoutFrame = _layoutPreviews[i].Frame;
                    if (!_layoutPreviews[i].IsSelected)
                    {
                        if (
                            action == ImageLayoutConstants.ProcessingAction.CropRight ||
                            action == ImageLayoutConstants.ProcessingAction.CropLeft)
                        {
                            calcCoordinates = CropLayoutPreview(verificationSchemaVertical, action, 
                                calcCoordinates, scaledPixelsPerImageSetting, calcCoordinatesWidth, calculateSaveValue, layoutFrame,
                                layoutPreview.Frame);
                        }
                        if (
                                action == ImageLayoutConstants.ProcessingAction.CropTop ||
                                action == ImageLayoutConstants.ProcessingAction.CropBottom)
                        {
                            calcCoordinates = CropLayoutPreview(verificationSchemaHorizontal, action,
                                calcCoordinates, scaledPixelsPerImageSetting, calcCoordinatesHeight, calculateSaveValue, layoutFrame, 
                                layoutPreview.Frame);
                        }
                    }
                }
            }
            #endregion
            // Returns the coordinate after all enabled snaps, or the input unchanged when no snap
            // is enabled or none applied.
            return calcCoordinates;
        }
        #endregion
        #endregion
    }
}
