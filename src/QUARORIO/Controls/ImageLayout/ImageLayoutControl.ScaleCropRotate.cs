using QUARORIO.CP.Preview;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Tools.Attributes;
using Microsoft.VisualBasic.Devices;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using QUARORIO.Caching.Controller.Preview;


namespace QUARORIO.Controls.ImageLayout
{    
    public partial class ImageLayoutControl : UserControl, IImageLayoutControl, IPreviewItemAccess, IErrorPoolSubscriber, IUpdateValidationVisualization
    {
        #region event handler logic scaling
        /// <summary>
        /// Moves the left edge and keeps the right side in place by growing or shrinking the width
        /// by the same amount. With calcDifX of 0 the new edge comes from the mouse; otherwise
        /// calcDifX is a width change handed over from another scaler. The return value is the
        /// vertical change that keeps the uncropped aspect ratio, or 0 when calcDifX was given.
        /// </summary>
        private float ScaleLeft(Point mousePosition, float calcDifX)
        {
            float difX = 0;

            QuarorioLayoutPreviewWrapper item = (QuarorioLayoutPreviewWrapper)_processingObjects[0];

            RectangleF frame = item.Frame;
            float left = 0;
            float width = 0;
            // Zero is the marker for the mouse-driven path, so a handed-over delta of exactly 0 is
            // also treated as a mouse drag.
            if (calcDifX == 0)
            {
                // Example: mouse X 250, LeftMargin 10, 2 pixels per unit and zoom 1.5 give a 30
                // pixel margin; with scroll 0 and _paperOffset 20 this is (250 - 30 + 0 - 20) / 3
                // = 66.67 units.
                left = (mousePosition.X - (_paperView.Paper.LeftMargin * _pixelsPerUnit * _zoomIndex) + _scrollStepX - _paperOffset) / (_zoomIndex * _pixelsPerUnit);
                if (left < -3)
                {
                    left = -3;
                }

                // A positive difX means the edge moved left and the item gets wider; a negative
                // one means it moved right and gets narrower.
                difX = item.Coordinates.X - left;
                width = item.Coordinates.Width + difX;
            }
            else
            {
                // The delta path subtracts 3 here and the rectangle adds 3 back, so the net left
                // is Coordinates.X - calcDifX, and the -3 clamp keeps it at 0 or more.
                left = item.Coordinates.X - calcDifX;
                left = left - 3;
                if (left < -3)
                {
                    left = -3;

                }
                // The delta is applied to the uncropped width, not to the current coordinates, so
                // a cropped item grows from its full size.
                width = item.UncroppedCoordinates.Width + calcDifX;
            }

            // A width below 1 is raised to 1 so a drag past the opposite edge never produces an
            // empty or negative rectangle.
            if (width < 1)
            {
                width = 1;
            }

            // The +3 pairs with the -3 clamp above, so the stored X is never below 0. Example:
            // Coordinates X 50, width 100 and a mouse left of 40 give difX 10, width 110 and a
            // rectangle starting at 43.
            RectangleF rectangle = new RectangleF(left + 3, frame.Y, width, frame.Height);
            item.Coordinates = rectangle;
            item.Frame = rectangle;
            item.ScaleXWidth(width);

            // Converts the horizontal change to the vertical one at the uncropped ratio. Example:
            // difX 10 on an uncropped 100 x 80 item returns 10 / 100 * 80 = 8.
            return difX / item.UncroppedCoordinates.Width * item.UncroppedCoordinates.Height;
        }

        /// <summary>
        /// Moves the right edge while the left edge stays at frame.X. The mouse path takes the
        /// width from the mouse position; a non-zero calcDifX is added to the uncropped width
        /// instead, and then the method returns 0.
        /// </summary>
        private float ScaleRight(Point mousePosition, float calcDifX)
        {
            float difX = 0;

            QuarorioLayoutPreviewWrapper item = (QuarorioLayoutPreviewWrapper)_processingObjects[0];

            RectangleF frame = item.Frame;
            double width = 0;
            if (calcDifX == 0)
            {
                float right = (mousePosition.X - (_paperView.Paper.LeftMargin * _pixelsPerUnit * _zoomIndex) + _scrollStepX - _paperOffset) / (_zoomIndex * _pixelsPerUnit);

                // difX is how far the mouse is past the current right edge; negative when it lies
                // inside the item.
                difX = (float)(right - (item.Coordinates.X + item.Coordinates.Width));
                width = (right - item.Coordinates.X);
            }
            else
            {
                // Delta path used by the aspect-ratio combinations in ScaleLayout, where calcDifX
                // was already converted by the other scaler.
                width = item.UncroppedCoordinates.Width + calcDifX;
            }

            if (width < 1)
            {
                width = 1;
            }

            RectangleF rectangle;

            IFrameTreePreviewItem previewItem = (IFrameTreePreviewItem)item.DbValue;

            // When the new width is below the OrgWidth of the layout of the item's frame tree
            // root, the stored rectangle keeps the old frame size, while ScaleXWidth further down
            // still receives the new width.
            if (width < ((IJobElement)previewItem.FrameTreeRoot).Layout.OrgWidth)
            {
                rectangle = new RectangleF(frame.X, frame.Y, frame.Width, frame.Height);
            }
            else
            {
                rectangle = new RectangleF(frame.X, frame.Y, (float)width, frame.Height);
            }
            item.Coordinates = rectangle;
            item.Frame = rectangle;
            item.ScaleXWidth(width);

            // Same aspect conversion as ScaleLeft: a 12 unit widening of an uncropped 120 x 60
            // item returns 12 / 120 * 60 = 6.
            return (difX / item.UncroppedCoordinates.Width) * item.UncroppedCoordinates.Height;
        }

        /// <summary>
        /// Vertical counterpart of ScaleLeft: moves the top edge with the bottom kept in place, and
        /// returns the matching horizontal change, or 0 when calcDifY was given.
        /// </summary>
        private float ScaleTop(Point mousePosition, float calcDifY)
        {
            float difY = 0;

            QuarorioLayoutPreviewWrapper item = (QuarorioLayoutPreviewWrapper)_processingObjects[0];

            RectangleF frame = item.Frame;

            float top = 0;
            float height = 0;
            if (calcDifY == 0)
            {
                // Same pixel-to-unit conversion as the horizontal scalers, using TopMargin and the
                // vertical scroll step.
                top = (mousePosition.Y - (_paperView.Paper.TopMargin * _pixelsPerUnit * _zoomIndex) + _scrollStepY - _paperOffset) / (_zoomIndex * _pixelsPerUnit);
                if (top < -3)
                {
                    top = -3;
                }

                difY = item.Coordinates.Y - top;
                height = item.Coordinates.Height + difY;
            }
            else
            {
                // The -3 here and the +3 in the rectangle leave a net top of Coordinates.Y -
                // calcDifY, clamped so the stored Y is never below 0.
                top = item.Coordinates.Y - calcDifY;
                top = top - 3;
                if (top < -3)
                {
                    top = -3;

                }
                height = item.UncroppedCoordinates.Height + calcDifY;
            }

            if (height < 1)
            {
                height = 1;
            }

            RectangleF rectangle = new RectangleF(frame.X, top + 3, frame.Width, height);
            item.Coordinates = rectangle;
            item.Frame = rectangle;
            item.ScaleYHeight(height);
            // Example: difY 8 on an uncropped 100 x 80 item returns 8 / 80 * 100 = 10 units of
            // width for the aspect-ratio follow-up.
            return difY / item.UncroppedCoordinates.Height * item.UncroppedCoordinates.Width;
        }

        /// <summary>
        /// Moves the bottom edge with the top kept at frame.Y. The mouse path sets the height from
        /// the mouse; a non-zero calcDifY is added to the uncropped height and the method then
        /// returns 0.
        /// </summary>
        private float ScaleBottom(Point mousePosition, float calcDifY)
        {
            QuarorioLayoutPreviewWrapper item = (QuarorioLayoutPreviewWrapper)_processingObjects[0];

            RectangleF frame = item.Frame;

            float difY = 0;
            float height = 0;
            if (calcDifY == 0)
            {
                float bottom = (mousePosition.Y - (_paperView.Paper.TopMargin * _pixelsPerUnit * _zoomIndex) + _scrollStepY - _paperOffset) / (_zoomIndex * _pixelsPerUnit);

                // On roll paper the bottom edge cannot go below the paper's BottomMargin value, so
                // dragging further down stops growing the item.
                if (_paperView.Paper.PaperType == PaperType.Roll)
                {
                    if (bottom > _paperView.Paper.BottomMargin)
                        bottom = _paperView.Paper.BottomMargin;
                }

                // Positive difY means the mouse is below the current bottom edge and the item
                // grows.
                difY = bottom - (item.Coordinates.Y + item.Coordinates.Height);
                height = (bottom - item.Coordinates.Y);
            }
            else
            {
                // The handed-over delta is applied to the uncropped height, like the other delta
                // paths.
                height = (item.UncroppedCoordinates.Height + calcDifY);
            }

            if (height < 1)
            {
                height = 1;
            }

            RectangleF rectangle = new RectangleF(frame.X, frame.Y, frame.Width, height);
            item.Coordinates = rectangle;
            item.Frame = rectangle;
            item.ScaleYHeight(height);

            // Turns the vertical change into the matching horizontal change at the uncropped
            // aspect ratio, like the other edges.
            return difY / item.UncroppedCoordinates.Height * item.UncroppedCoordinates.Width;
        }


        /// <summary>
        /// Drags the top-right corner freely in both directions: the width follows the mouse's
        /// right value, the top edge follows its top value, and the left edge stays at frame.X.
        /// Both deltas are rounded to two decimals before use.
        /// </summary>
        private void ScaleNESWTop(Point mousePosition)
        {
            QuarorioLayoutPreviewWrapper item = (QuarorioLayoutPreviewWrapper)_processingObjects[0];

            RectangleF frame = item.Frame;

            float mousePositionMarginX = (mousePosition.X - (_paperView.Paper.LeftMargin * _pixelsPerUnit * _zoomIndex));
            float mousePositionMarginY = (mousePosition.Y - (_paperView.Paper.TopMargin * _pixelsPerUnit * _zoomIndex));

            float right = (mousePositionMarginX + _scrollStepX - _paperOffset) / (_zoomIndex * _pixelsPerUnit);
            float top = (mousePositionMarginY + _scrollStepY - _paperOffset) / (_zoomIndex * _pixelsPerUnit);
            // The right edge is clamped at 0 and the top at -3; the +3 in the rectangle then keeps
            // the stored Y at 0 or more.
            if (right < 0)
                right = 0;

            if (top < -3)
                top = -3;

            // On roll paper the top value is capped at BottomMargin, the same cap ScaleBottom
            // applies to the bottom edge.
            if (_paperView.Paper.PaperType == PaperType.Roll)
            {
                if (top > _paperView.Paper.BottomMargin)
                    top = _paperView.Paper.BottomMargin;
            }

            float difX = 0;
            float difY = 0;

            float width = 0;
            float height = 0;

            // Both branches come to width = right - X, with difX rounded. Example: X 50, width 100
            // and right 140 take the else branch, difX 10 and width 90.
            if (right >= (item.Coordinates.X + item.Coordinates.Width))
            {
                difX = (float)Math.Round((right - (item.Coordinates.X + item.Coordinates.Width)), 2);
                width = item.Coordinates.Width + difX;
            }
            else
            {
                difX = (float)Math.Round(((item.Coordinates.X + item.Coordinates.Width) - right), 2);
                width = item.Coordinates.Width - difX;
            }


            // Mouse above the current top makes the item taller, below it shorter; height = old
            // height plus or minus the rounded distance.
            if (top < item.Coordinates.Y)
            {
                difY = (float)Math.Round((item.Coordinates.Y - top), 2);
                height = item.Coordinates.Height + difY;
            }
            else
            {
                difY = (float)Math.Round((top - item.Coordinates.Y), 2);
                height = item.Coordinates.Height - difY;
            }

            if (width < 1)
            {
                width = 1;
            }

            if (height < 1)
            {
                height = 1;
            }


            // Only the top moves here, so the height change is absorbed above while the bottom
            // edge stays in place.
            RectangleF rectangle = new RectangleF(frame.X, top + 3, width, height);
            item.Coordinates = rectangle;
            item.Frame = rectangle;
            item.ScaleXWidth(width);
            item.ScaleYHeight(height);
        }

        /// <summary>
        /// Drags the bottom-left corner freely: the left edge follows the mouse and the right edge
        /// stays put, the bottom edge follows the mouse and the top stays at frame.Y.
        /// </summary>
        private void ScaleNESWBottom(Point mousePosition)
        {
            QuarorioLayoutPreviewWrapper item = (QuarorioLayoutPreviewWrapper)_processingObjects[0];

            RectangleF frame = item.Frame;

            float mousePositionMarginX = (mousePosition.X - (_paperView.Paper.LeftMargin * _pixelsPerUnit * _zoomIndex));
            float mousePositionMarginY = (mousePosition.Y - (_paperView.Paper.TopMargin * _pixelsPerUnit * _zoomIndex));

            float left = (mousePositionMarginX + _scrollStepX - _paperOffset) / (_zoomIndex * _pixelsPerUnit);
            float bottom = (mousePositionMarginY + _scrollStepY - _paperOffset) / (_zoomIndex * _pixelsPerUnit);

            // Clamps at -3 pair with the +3 on the stored X below, so the left edge never goes
            // past 0.
            if (left < -3)
            {
                left = -3;
            }

            if (bottom < -3)
                bottom = -3;

            if (_paperView.Paper.PaperType == PaperType.Roll)
            {
                if (bottom > _paperView.Paper.BottomMargin)
                    bottom = _paperView.Paper.BottomMargin;
            }

            float difX = 0;
            float difY = 0;

            float width = 0;
            float height = 0;



            // Moving the left edge right shrinks the width by the rounded distance; moving it left
            // grows it. Example: X 50, width 100 and left 60 give difX 10 and width 90.
            if (left >= item.Coordinates.X)
            {
                difX = (float)Math.Round(left - (item.Coordinates.X), 2);
                width = item.Coordinates.Width - difX;
            }
            else
            {
                difX = (float)Math.Round(item.Coordinates.X - left, 2);
                width = item.Coordinates.Width + difX;
            }

            // The bottom edge is compared with the current Y + height; being past it grows the
            // height, being inside it shrinks it.
            if (bottom >= (item.Coordinates.Y + item.Coordinates.Height))
            {
                difY = (float)Math.Round((bottom - (item.Coordinates.Y + item.Coordinates.Height)), 2);
                height = item.Coordinates.Height + difY;
            }
            else
            {
                difY = (float)Math.Round(((item.Coordinates.Y + item.Coordinates.Height) - bottom), 2);
                height = item.Coordinates.Height - difY;
            }

            if (width < 1)
            {
                width = 1;
            }

            if (height < 1)
            {
                height = 1;
            }



            // Stores left + 3 as X and keeps frame.Y, so only the left and bottom edges change.
            RectangleF rectangle = new RectangleF(left + 3, frame.Y, width, height);
            item.Coordinates = rectangle;
            item.Frame = rectangle;
            item.ScaleXWidth(width);
            item.ScaleYHeight(height);
        }

        /// <summary>
        /// Drags the top-left corner freely, with the right and bottom edges kept where they were
        /// by adjusting width and height by the same rounded distances. Unlike the other corners,
        /// there is no +3 offset and no roll-paper cap.
        /// </summary>
        private void ScaleNWSETop(Point mousePosition)
        {

            QuarorioLayoutPreviewWrapper item = (QuarorioLayoutPreviewWrapper)_processingObjects[0];

            RectangleF frame = item.Frame;

            float mousePositionMarginX = (mousePosition.X - (_paperView.Paper.LeftMargin * _pixelsPerUnit * _zoomIndex));
            float mousePositionMarginY = (mousePosition.Y - (_paperView.Paper.TopMargin * _pixelsPerUnit * _zoomIndex));

            float left = (mousePositionMarginX + _scrollStepX - _paperOffset) / (_zoomIndex * _pixelsPerUnit);
            float top = (mousePositionMarginY + _scrollStepY - _paperOffset) / (_zoomIndex * _pixelsPerUnit);

            // Both mouse coordinates are clamped at 0 and used as the stored X and Y unchanged.
            if (left < 0)
            {
                left = 0;
            }

            if (top < 0)
                top = 0;

            float difX = 0;
            float difY = 0;

            float width = 0;
            float height = 0;


            // Example: X 50, width 100 and left 45 give difX 5 and width 105, so the right edge
            // stays at 150.
            if (left < item.Coordinates.X)
            {
                difX = (float)Math.Round(item.Coordinates.X - left, 2);
                width = item.Coordinates.Width + difX;
            }
            else
            {
                difX = (float)Math.Round(left - item.Coordinates.X, 2);
                width = item.Coordinates.Width - difX;
            }

            if (top < item.Coordinates.Y)
            {
                difY = (float)Math.Round((item.Coordinates.Y - top), 2);
                height = item.Coordinates.Height + difY;
            }
            else
            {
                difY = (float)Math.Round((top - item.Coordinates.Y), 2);
                height = item.Coordinates.Height - difY;
            }

            if (width < 1)
            {
                width = 1;
            }

            if (height < 1)
            {
                height = 1;
            }

            RectangleF rectangle = new RectangleF(left, top, width, height);
            item.Coordinates = rectangle;
            item.Frame = rectangle;
            item.ScaleXWidth(width);
            item.ScaleYHeight(height);
        }


        /// <summary>
        /// Drags the bottom-right corner freely; the top-left corner stays at frame.X and frame.Y
        /// and only width and height change.
        /// </summary>
        private void ScaleNWSEBottom(Point mousePosition)
        {

            QuarorioLayoutPreviewWrapper item = (QuarorioLayoutPreviewWrapper)_processingObjects[0];

            RectangleF frame = item.Frame;

            float mousePositionMarginX = (mousePosition.X - (_paperView.Paper.LeftMargin * _pixelsPerUnit * _zoomIndex));
            float mousePositionMarginY = (mousePosition.Y - (_paperView.Paper.TopMargin * _pixelsPerUnit * _zoomIndex));

            float right = (mousePositionMarginX + _scrollStepX - _paperOffset) / (_zoomIndex * _pixelsPerUnit);
            float bottom = (mousePositionMarginY + _scrollStepY - _paperOffset) / (_zoomIndex * _pixelsPerUnit);

            // Right and bottom are clamped at 0, and on roll paper the bottom is further capped at
            // BottomMargin.
            if (right < 0)
            {
                right = 0;
            }

            if (bottom < 0)
                bottom = 0;

            if (_paperView.Paper.PaperType == PaperType.Roll)
            {
                if (bottom > _paperView.Paper.BottomMargin)
                    bottom = _paperView.Paper.BottomMargin;
            }

            float difX = 0;
            float difY = 0;

            float width = 0;
            float height = 0;

            // Width = right - X in both branches, with the distance rounded to two decimals.
            if (right >= (item.Coordinates.X + item.Coordinates.Width))
            {
                difX = (float)Math.Round((right - (item.Coordinates.X + item.Coordinates.Width)), 2);
                width = item.Coordinates.Width + difX;
            }
            else
            {
                difX = (float)Math.Round((item.Coordinates.X + item.Coordinates.Width) - right, 2);
                width = item.Coordinates.Width - difX;
            }


            // Height = bottom - Y in both branches; a bottom above the top yields a negative
            // height that the clamp below raises to 1.
            if (bottom >= (item.Coordinates.Y + item.Coordinates.Height))
            {
                difY = (float)Math.Round((bottom - (item.Coordinates.Y + item.Coordinates.Height)), 2);
                height = item.Coordinates.Height + difY;
            }
            else
            {
                difY = (float)Math.Round((item.Coordinates.Y + item.Coordinates.Height) - bottom, 2);
                height = item.Coordinates.Height - difY;
            }

            if (width < 1)
            {
                width = 1;
            }

            if (height < 1)
            {
                height = 1;
            }

            RectangleF rectangle = new RectangleF(frame.X, frame.Y, width, height);
            item.Coordinates = rectangle;
            item.Frame = rectangle;
            item.ScaleXWidth(width);
            item.ScaleYHeight(height);
        }

        /// <summary>
        /// Entry point for scale drags. The Ctrl key state is read on every call, so pressing or
        /// releasing Ctrl mid-drag switches between free and aspect-kept scaling. Aspect keeping
        /// only applies when _isScaleMode is set; otherwise each handle scales only its own edges.
        /// </summary>
        private void ScaleLayout(System.Drawing.Point mousePosition)
        {
            // if the user wants the aspect ratio to be kept intact we need a hack for calculating the
            // resulting new dimension values

            bool isAspectRatioKept = new Keyboard().CtrlKeyDown;

            float calcDifY = 0;
            float calcDifX = 0;

            // depending on the processing action do the real scaling
            switch (_processingAction)
            {
                case ImageLayoutConstants.ProcessingAction.ScaleLeft:
                    calcDifX = ScaleLeft(mousePosition, 0);

                    // Aspect example: with an uncropped 100 x 80 item and the left edge dragged 10
                    // units out, ScaleLeft returns 8 and ScaleBottom then sets the height to 80 +
                    // 8 = 88. If the first call returns exactly 0, the second runs its own mouse
                    // path instead.
                    if (isAspectRatioKept && _isScaleMode)
                    {
                        ScaleBottom(mousePosition, calcDifX);
                    }
                    break;

                case ImageLayoutConstants.ProcessingAction.ScaleRight:
                    calcDifX = ScaleRight(mousePosition, 0);

                    if (isAspectRatioKept && _isScaleMode)
                    {
                        ScaleBottom(mousePosition, calcDifX);
                    }
                    break;

                case ImageLayoutConstants.ProcessingAction.ScaleTop:
                    calcDifY = ScaleTop(mousePosition, 0);

                    // ScaleTop returns a value already converted to width, which ScaleRight adds
                    // to the uncropped width.
                    if (isAspectRatioKept && _isScaleMode)
                    {
                        ScaleRight(mousePosition, calcDifY);
                    }
                    break;

                case ImageLayoutConstants.ProcessingAction.ScaleBottom:
                    calcDifY = ScaleBottom(mousePosition, 0);

                    if (isAspectRatioKept && _isScaleMode)
                    {
                        // The value ScaleBottom returns is already converted to the horizontal
                        // axis and is passed on as the width delta.
                        ScaleRight(mousePosition, calcDifY);
                    }
                    break;

                case ImageLayoutConstants.ProcessingAction.ScaleNESWTop:

                    // With Ctrl held, corners are driven by their horizontal edge only, and the
                    // vertical edge follows through the returned delta, so the mouse's Y is
                    // ignored for that edge.
                    if (isAspectRatioKept && _isScaleMode)
                    {
                        calcDifX = ScaleRight(mousePosition, 0);
                        ScaleTop(mousePosition, calcDifX);
                    }
                    else
                    {
                        ScaleNESWTop(mousePosition);
                    }

                    break;

                case ImageLayoutConstants.ProcessingAction.ScaleNESWBottom:

                    if (isAspectRatioKept && _isScaleMode)
                    {
                        calcDifX = ScaleLeft(mousePosition, 0);
                        ScaleBottom(mousePosition, calcDifX);
                    }
                    else
                    {
                        ScaleNESWBottom(mousePosition);
                    }


                    break;

                case ImageLayoutConstants.ProcessingAction.ScaleNWSETop:

                    if (isAspectRatioKept && _isScaleMode)
                    {
                        calcDifX = ScaleLeft(mousePosition, 0);
                        ScaleTop(mousePosition, calcDifX);
                    }
                    else
                    {
                        ScaleNWSETop(mousePosition);
                    }


                    break;

                case ImageLayoutConstants.ProcessingAction.ScaleNWSEBottom:

                    if (isAspectRatioKept && _isScaleMode)
                    {
                        calcDifX = ScaleRight(mousePosition, 0);
                        ScaleBottom(mousePosition, calcDifX);
                    }
                    else
                    {
                        ScaleNWSEBottom(mousePosition);
                    }
                    break;
            }
            // Runs for every action, including ones no case handles.
            SetPreferredSize();
        }
        #endregion scaling
        #region event handler logic cropping
        /// <summary>
        /// Entry point for crop drags. Only the dragged edge changes: the other three are copied
        /// from the current crop, and the dragged one is bounded by GetNewCropCoordinate. Only
        /// Coordinates is written, so UncroppedCoordinates stays as the outer limit for later
        /// crops.
        /// </summary>
        private void CropLayout(Point mousePosition)
        {
            // the item is the cropping object only

            ILayoutPreview item = (ILayoutPreview)_processingObjects[0];

            // This starting value is replaced by the FromLTRB result before it is used.
            RectangleF rectangle = new RectangleF(item.UncroppedCoordinates.Location, item.UncroppedCoordinates.Size);

            float mousePositionMarginX = (mousePosition.X - (_paperView.Paper.LeftMargin * _pixelsPerUnit * _zoomIndex));
            float mousePositionMarginY = (mousePosition.Y - (_paperView.Paper.TopMargin * _pixelsPerUnit * _zoomIndex));

            // Calculations run in decimal, so the equality tests and the five unit minimum gap are
            // not affected by float rounding.
            decimal calcCoordinates = 0;
            decimal minimum = (decimal)5;
            decimal left = 0;
            decimal right = 0;
            decimal top = 0;
            decimal bottom = 0;

            decimal cropleft = Convert.ToDecimal(item.Coordinates.Left, NumberFormatInfo.InvariantInfo);
            decimal cropright = Convert.ToDecimal(item.Coordinates.Right, NumberFormatInfo.InvariantInfo);
            decimal croptop = Convert.ToDecimal(item.Coordinates.Top, NumberFormatInfo.InvariantInfo);
            decimal cropbottom = Convert.ToDecimal(item.Coordinates.Bottom, NumberFormatInfo.InvariantInfo);

            decimal uncropleft = Convert.ToDecimal(item.UncroppedCoordinates.Left, NumberFormatInfo.InvariantInfo);
            decimal uncropright = Convert.ToDecimal(item.UncroppedCoordinates.Right, NumberFormatInfo.InvariantInfo);
            decimal uncroptop = Convert.ToDecimal(item.UncroppedCoordinates.Top, NumberFormatInfo.InvariantInfo);
            decimal uncropbottom = Convert.ToDecimal(item.UncroppedCoordinates.Bottom, NumberFormatInfo.InvariantInfo);

            switch (_processingAction)
            {
                case ImageLayoutConstants.ProcessingAction.CropTop:
                    // The mouse Y is converted to units and MoveLayoutToPosition's result replaces
                    // it as the wanted top edge before clamping.
                    calcCoordinates = Convert.ToDecimal((mousePositionMarginY + _scrollStepY - _paperOffset) / (_zoomIndex * _pixelsPerUnit), NumberFormatInfo.InvariantInfo);
                    calcCoordinates = MoveLayoutToPosition(calcCoordinates, calcCoordinates - bottom, right - left, _processingAction);

                    left = cropleft;
                    right = cropright;
                    bottom = cropbottom;


                    // Arguments: wanted top, opposite bottom edge, minimum gap, uncropped top as
                    // limit and current bottom; isLeft true marks the lower-valued edge.
                    top = GetNewCropCoordinate(top, bottom, minimum, calcCoordinates, uncroptop, cropbottom, false, true);

                    break;

                case ImageLayoutConstants.ProcessingAction.CropBottom:
                    calcCoordinates = Convert.ToDecimal((mousePositionMarginY + _scrollStepY - _paperOffset) / (_zoomIndex * _pixelsPerUnit), NumberFormatInfo.InvariantInfo);
                    calcCoordinates = MoveLayoutToPosition(calcCoordinates, top - calcCoordinates, right - left, _processingAction);
                    left = cropleft;
                    top = croptop;
                    right = cropright;

                    // For the bottom edge isLeft is false, so the value must lie between the
                    // current top and the uncropped bottom.
                    bottom = GetNewCropCoordinate(bottom, top, minimum, calcCoordinates, uncropbottom, croptop, false, false);
                    break;

                case ImageLayoutConstants.ProcessingAction.CropLeft:
                    calcCoordinates = Convert.ToDecimal((mousePositionMarginX + _scrollStepX - _paperOffset) / (_zoomIndex * _pixelsPerUnit), NumberFormatInfo.InvariantInfo);
                    calcCoordinates = MoveLayoutToPosition(calcCoordinates, top - bottom, right - calcCoordinates, _processingAction);

                    top = croptop;
                    right = cropright;
                    bottom = cropbottom;

                    // isVertical true makes GetNewCropCoordinate clear the horizontal point and
                    // vertical line lists when it overrides the mouse.
                    left = GetNewCropCoordinate(left, right, minimum, calcCoordinates, uncropleft, cropright, true, true);

                    break;

                case ImageLayoutConstants.ProcessingAction.CropRight:

                    #region MOUSE HOOK: when the layout is dragged to the left/right in the magnetic canvas the mouse position delivers inconsistent values for the layout position

                    // The offset Frame.X - Coordinates.X is added before MoveLayoutToPosition and
                    // removed after it, so that call works on the frame position while the result
                    // goes back to coordinate space. Example: Frame.X 40 and Coordinates.X 55
                    // shift the value by -15 and then by +15.
                    calcCoordinates = Convert.ToDecimal((mousePositionMarginX + _scrollStepX - _paperOffset) / (_zoomIndex * _pixelsPerUnit), NumberFormatInfo.InvariantInfo);
                    //necessary to realize magnet for moving in zoom status
                    calcCoordinates = calcCoordinates + Convert.ToDecimal(item.Frame.X - item.Coordinates.X);

                    calcCoordinates = MoveLayoutToPosition(calcCoordinates, top - bottom, calcCoordinates - left, _processingAction);

                    calcCoordinates = calcCoordinates - Convert.ToDecimal(item.Frame.X - item.Coordinates.X);
                    #endregion MOUSE HOOK

                    left = cropleft;
                    top = croptop;
                    bottom = cropbottom;

                    right = GetNewCropCoordinate(right, left, minimum, calcCoordinates, uncropright, cropleft, true, false);

                    break;
            }

            // FromLTRB takes edges, so the result's width and height are right - left and bottom -
            // top.
            rectangle = RectangleF.FromLTRB((float)left, (float)top, (float)right, (float)bottom);

            item.Coordinates = rectangle;

            SetPreferredSize();
            // Forces a repaint so the new crop and any cleared guides are drawn.
            this.Invalidate();
        }

        /// <summary>
        /// Clamps one crop edge. right is the edge's current value, left the opposite edge, cropVal
        /// the wanted position, lpUncropRight this edge's uncropped limit and lpCordLeft the
        /// opposite crop edge; isLeft is true for left or top edges. Whenever the mouse value is
        /// overridden, the guide lists of one orientation are replaced with empty lists.
        /// </summary>
        private decimal GetNewCropCoordinate(decimal right, decimal left, decimal minSize, decimal cropVal, decimal lpUncropRight, decimal lpCordLeft, bool isVertical, bool isLeft)
        {
            decimal toReturn = right;

            bool shouldSetMagneticValue = false;

            // The && parts bind before ||, so this reads as two ranges: between the opposite edge
            // and the uncropped limit, in whichever order isLeft implies.
            if ((cropVal <= lpUncropRight && cropVal >= lpCordLeft && !isLeft) || (cropVal >= lpUncropRight && cropVal <= lpCordLeft) && isLeft)
                toReturn = cropVal;
            else
            {
                // Out of range values go to the nearer bound. Example for a left edge with
                // uncropped left 20 and crop right 90: a value of 95 becomes 90, a value of 10
                // becomes 20.
                if ((cropVal <= lpUncropRight && !isLeft) || (cropVal >= lpUncropRight && isLeft))
                {
                    toReturn = lpCordLeft;
                    shouldSetMagneticValue = true;
                }
                else
                {
                    toReturn = lpUncropRight;
                    shouldSetMagneticValue = true;
                }
            }

            // The gap must stay above minSize; a gap of exactly minSize is also reset. Example: a
            // bottom edge at 12 with the top at 10 becomes 15, and the magnetic lists are cleared.
            if ((toReturn - left <= minSize) && !isLeft)
            {
                toReturn = left + minSize;
                shouldSetMagneticValue = true;
            }
            else if (((left - toReturn) <= minSize) && isLeft)
            {
                toReturn = left - minSize;
                shouldSetMagneticValue = true;

            }

            // New empty lists replace the guide data for the cropped axis, so no snap lines stay
            // on screen for a position the mouse no longer controls.
            if (shouldSetMagneticValue)
            {
                if (isVertical)
                {
                    _magneticDrawLayoutPointsHorizontal = new List<PointPair>();
                    _magneticDrawMagnetLinesVertical = new List<MagnetLine>();
                    _magneticDrawMarginLinesVertical = new List<MarginLine>();
                }
                else
                {
                    _magneticDrawLayoutPointsVertical = new List<PointPair>();
                    _magneticDrawMagnetLinesHorizontal = new List<MagnetLine>();
                    _magneticDrawMarginLinesHorizontal = new List<MarginLine>();
                }
            }
            return toReturn;
        }
        #endregion cropping
        #region event handler logic rotation
        /// <summary>
        /// Rotates a layout about an angle defined by the provided mouse position
        /// </summary>
        /// <param name="mousePosition">mouse position</param>
        private void RotateLayout(Point mousePosition)
        {
            // The item is cast with as, and its Frame is read directly on the next line.
            QuarorioLayoutPreviewWrapper item = _processingObjects[0] as QuarorioLayoutPreviewWrapper;

            RectangleF frame = item.Frame;

            // This converts the frame center from units to pixels, the reverse of the scale
            // formula and without the paper margin. Example: left 40 and width 20 give center 50;
            // at 2 pixels per unit, zoom 1.5, offset 20 and scroll 30 that is 20 + 150 - 30 = 140.
            float xu = _paperOffset + (frame.Left + (frame.Width / 2)) * (_pixelsPerUnit * _zoomIndex) - _scrollStepX;
            float yu = _paperOffset + (frame.Top + (frame.Height / 2)) * (_pixelsPerUnit * _zoomIndex) - _scrollStepY;

            PointF ObjectCenterPoint = new PointF(xu, yu);

            ImageLayoutConstants.ProcessingAction newAction = ImageLayoutConstants.ProcessingAction.NoAction;
            // A mouse exactly on the center line counts as left or upper. Example: center (140,
            // 150) and mouse (130, 170) select RotateLowerLeft.
            if (mousePosition.X <= ObjectCenterPoint.X && mousePosition.Y <= ObjectCenterPoint.Y)
            {
                newAction = ImageLayoutConstants.ProcessingAction.RotateUpperLeft;
            }
            else if (mousePosition.X <= ObjectCenterPoint.X && mousePosition.Y > ObjectCenterPoint.Y)
            {
                newAction = ImageLayoutConstants.ProcessingAction.RotateLowerLeft;
            }
            else if (mousePosition.X > ObjectCenterPoint.X && mousePosition.Y <= ObjectCenterPoint.Y)
            {
                newAction = ImageLayoutConstants.ProcessingAction.RotateUpperRight;
            }
            else
            {
                newAction = ImageLayoutConstants.ProcessingAction.RotateLowerRight;
            }


            // A rotation happens only when the quadrant changes, so moving within one quadrant
            // does nothing. The item gets both the old and the new action, and its Coordinates are
            // reloaded from DbValue afterwards.
            if (_processingAction != newAction)
            {
                item.Rotate(_processingAction, newAction);
                item.Coordinates = item.DbValue.Coordinates;
                _processingAction = newAction;

                // Calls ActionMouseUp with the current position and the left button right after
                // the rotation.
                ActionMouseUp(mousePosition, MouseButtons.Left);
            }
            SetPreferredSize();
        }
        #endregion rotation
        #region magnetic
        /// <summary>
        /// when cropping a layout inside the preview control
        /// </summary>
        private decimal CropLayoutPreview(List<decimal> selectedList, ImageLayoutConstants.ProcessingAction action, decimal calcCoordinates, decimal zoomUnit, decimal calcCoordinatesSize, decimal calccoordinatesmouse, RectangleF cachedFrame, RectangleF selectedFrame)
        {
            // The horizontal branch writes its snapped result into top through ref, and that value
            // is returned. The vertical branch writes into calcCoordinates, which is then copied
            // into top.
            decimal top = calcCoordinates;

            // Any action other than the four crop edges returns calcCoordinates unchanged.
            if (action == ImageLayoutConstants.ProcessingAction.CropLeft || action == ImageLayoutConstants.ProcessingAction.CropRight)
            {
                // Candidate snap positions come from the cached frame's X and width, filtered by
                // the left, center and right magnet flags.
                List<decimal> matchingCoordinates = GetCoordinates(_useMagnetOnLeft, _useMagnetOnMiddleCenter, _useMagnetOnRight, cachedFrame.X, cachedFrame.Width);

                for (int i = 0; i < selectedList.Count; i++)
                {
                    var calc = selectedList[i];

                    for (int c = 0; c < matchingCoordinates.Count; c++)
                    {
                        var matching = matchingCoordinates[c];

                        //full coords calc
                        if (((action == ImageLayoutConstants.ProcessingAction.CropLeft && matching == (Convert.ToDecimal(cachedFrame.X) + Convert.ToDecimal(cachedFrame.Width))) ||
                            action == ImageLayoutConstants.ProcessingAction.CropRight && matching == Convert.ToDecimal(cachedFrame.X)))
                        {
                            // When the candidate is the cached frame's opposite edge (its right
                            // edge for CropLeft, its left edge for CropRight), the zoomed point
                            // helper gets top by reference. No loop exits early, so a later pair
                            // can change top again.
                            AddZoomedLayoutPointsHorizontal(calc, matching, zoomUnit, selectedFrame, cachedFrame, ref top, calcCoordinatesSize, calccoordinatesmouse, calcCoordinatesSize);
                        }
                        else if ((zoomUnit * calc > (zoomUnit * matching - _magnetisePixel)) &&
                                  (zoomUnit * calc < (zoomUnit * matching + _magnetisePixel)) && _useMagnetOnLeft && calc == calccoordinatesmouse)
                        {
                            // Snapping needs the value to lie strictly within _magnetisePixel
                            // screen pixels of the candidate and to be the mouse value itself.
                            // Example: zoomUnit 3, candidate 50 and _magnetisePixel 6 accept
                            // values strictly between 48 and 52.
                            CalculateHorizontalCoordinates(ref top, calcCoordinates, matching, cachedFrame, selectedFrame);
                        }
                    }
                }
            }
            else if (action == ImageLayoutConstants.ProcessingAction.CropTop || action == ImageLayoutConstants.ProcessingAction.CropBottom)
            {
                // crop layout top or bottom

                // calculate the diff of the job preview point and the new added spot point

                List<decimal> matchingCoordinates = GetCoordinates(_useMagnetOnTop, _useMagnetOnMiddleCenter, _useMagnetOnBottom, cachedFrame.Y, cachedFrame.Height);

                for (int i = 0; i < selectedList.Count; i++)
                {
                    var calc = selectedList[i];

                    for (int c = 0; c < matchingCoordinates.Count; c++)
                    {
                        var matching = matchingCoordinates[c];

                        //full coords calc
                        if (((action == ImageLayoutConstants.ProcessingAction.CropTop && matching == (Convert.ToDecimal(cachedFrame.Y) + Convert.ToDecimal(cachedFrame.Height))) ||
                            action == ImageLayoutConstants.ProcessingAction.CropBottom && matching == Convert.ToDecimal(cachedFrame.Y)))
                        {
                            // Vertical counterpart of the opposite edge case, writing into
                            // calcCoordinates through ref.
                            AddZoomedLayoutPointsVertical(calc, matching, zoomUnit, selectedFrame, cachedFrame, ref calcCoordinates, calcCoordinatesSize, calccoordinatesmouse, calcCoordinatesSize);
                        }
                        else if ((zoomUnit * calc > (zoomUnit * matching - _magnetisePixel)) &&
                                  (zoomUnit * calc < (zoomUnit * matching + _magnetisePixel)) && _useMagnetOnTop && calc == calccoordinatesmouse)
                        {
                            // calcCoordinates goes in both as the value and by reference, so the
                            // snapped result replaces it directly.
                            CalculateVerticalCoordinates(calcCoordinates, ref calcCoordinates, matching, cachedFrame, selectedFrame);
                        }


                    }
                }
                top = calcCoordinates;
            }
            return top;
        }

        /// <summary>
        /// Based on the current zoom level and the current layout dimensions this function
        /// returns the direction a scroll should take side if needed, otherwise return null
        ///  
        /// </summary>
        private ScrollOrientation? GetScrollDirection()
        {
            // Returns null when neither scroll bar is shown; a missing bar counts as hidden.
            ScrollOrientation? retVal = null;
            // do we need a scroll horizontally
            bool needVScroll = _vBar != null && _vBar.Visible;
            bool needHScroll = _hBar != null && _hBar.Visible;

            // With both bars visible the direction the mouse was last over wins, falling back to
            // vertical.
            if (needVScroll && needHScroll)
            {
                // if we have no specific set direction take the vertical one
                if (!_mouseOverScrollDirection.HasValue)
                {
                    retVal = ScrollOrientation.VerticalScroll;
                }
                else
                {
                    retVal = _mouseOverScrollDirection;
                }
            }
            else if (needVScroll)
            {
                retVal = ScrollOrientation.VerticalScroll;
            }
            else if (needHScroll)
            {
                retVal = ScrollOrientation.HorizontalScroll;
            }
            return retVal;
        }
        #endregion magnetic
        #region cursor handling
        /// <summary>
        /// based on the selected object and the processing action set a specific cursor
        /// only possible for layout objects
        /// </summary>
        /// <param name="procObject"></param>
        /// <param name="procAction"></param>
        private void SetCursor(object procObject, ImageLayoutConstants.ProcessingAction procAction)
        {
            // Sets the cursor for the object under the mouse. Magnet and margin lines only change
            // it for Move; an object that matches no branch, a margin line that cannot be moved,
            // or a Move in hand mode leaves the current cursor as it is.
            if (procObject != null)
            {
                MagnetLine mLine = procObject as MagnetLine;
                MarginLine mMarginLine = procObject as MarginLine;

                // A horizontal magnet line gets HSplit, any other orientation VSplit.
                if ((mLine != null) && (procAction == ImageLayoutConstants.ProcessingAction.Move))  // a magnetic line is selected
                {
                    if (mLine.Orientation == ImageLayoutConstants.Orientation.Horizontal)
                        this.Cursor = Cursors.HSplit;
                    else
                        this.Cursor = Cursors.VSplit;
                }
                else if (mMarginLine != null && procAction == ImageLayoutConstants.ProcessingAction.Move)
                {
                    if (mMarginLine.IsMovable)
                    {
                        this.Cursor = Cursors.Default;
                    }
                }
                else if (procObject is ILayoutPreview)
                {
                    switch (procAction)
                    {
                        case ImageLayoutConstants.ProcessingAction.Move:
                            // In hand mode the method returns before any assignment, so whatever
                            // cursor was set before stays.
                            if (_inHandmode)
                            {
                                return; // action move in handmode should be no cursor
                            }
                            this.Cursor = Cursors.SizeAll;
                            break;

                        case ImageLayoutConstants.ProcessingAction.CropTop:
                        case ImageLayoutConstants.ProcessingAction.CropBottom:
                            this.Cursor = Cursors.HSplit;
                            break;

                        case ImageLayoutConstants.ProcessingAction.CropLeft:
                        case ImageLayoutConstants.ProcessingAction.CropRight:
                            this.Cursor = Cursors.VSplit;
                            break;

                        case ImageLayoutConstants.ProcessingAction.ScaleTop:
                        case ImageLayoutConstants.ProcessingAction.ScaleBottom:
                            this.Cursor = Cursors.SizeNS;
                            break;

                        case ImageLayoutConstants.ProcessingAction.ScaleLeft:
                        case ImageLayoutConstants.ProcessingAction.ScaleRight:
                            this.Cursor = Cursors.SizeWE;
                            break;

                        case ImageLayoutConstants.ProcessingAction.ScaleNESWTop:
                        case ImageLayoutConstants.ProcessingAction.ScaleNESWBottom:
                            this.Cursor = Cursors.SizeNESW;
                            break;

                        case ImageLayoutConstants.ProcessingAction.ScaleNWSETop:
                        case ImageLayoutConstants.ProcessingAction.ScaleNWSEBottom:
                            this.Cursor = Cursors.SizeNWSE;
                            break;

                        // The rotate cursors come from _customCursors, looked up by the matching
                        // CustomCursors key.
                        case ImageLayoutConstants.ProcessingAction.RotateLowerLeft:
                            this.Cursor = _customCursors[ImageLayoutConstants.CustomCursors.RotateLowerLeft];
                            break;

                        case ImageLayoutConstants.ProcessingAction.RotateLowerRight:
                            this.Cursor = _customCursors[ImageLayoutConstants.CustomCursors.RotateLowerRight];
                            break;

                        case ImageLayoutConstants.ProcessingAction.RotateUpperLeft:
                            this.Cursor = _customCursors[ImageLayoutConstants.CustomCursors.RotateUpperLeft];
                            break;

                        case ImageLayoutConstants.ProcessingAction.RotateUpperRight:
                            this.Cursor = _customCursors[ImageLayoutConstants.CustomCursors.RotateUpperRight];
                            break;

                        // NoAction and any action not listed fall back to the default cursor.
                        case ImageLayoutConstants.ProcessingAction.NoAction:
                        default:
                            this.Cursor = Cursors.Default;
                            break;
                    }
                }
            }
            else
            {
                // Nothing under the mouse resets the cursor to the default.
                this.Cursor = Cursors.Default;
            }
        }
        #endregion
    }
}
