using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CacheStructure.Packaging
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    /// <summary>
    /// A simple packing algorithm, which places the frames from the origin to the right boundary of the available area and then begins a new line below all frames placed so far.
    /// </summary>
    public class SimplePacking : ISimplePacking, IPacking
    {
        private bool PACKING_DEBUG_TRACE;
        /// <summary>
        /// The position, where the next not yet packed frame has to be placed.
        /// </summary>
        private Point _nextFramePosition;

    #region Members
        /// <summary>
        /// The area, where the frames on the print media can be placed. Relative to the origin of the print.
        /// </summary>
        private Rectangle _printArea;

        /// <summary>
        /// The distances of the frames in x and in Y direction. This values don't include the webstandard margins of the frames.
        /// </summary>
        private Point _frameDistance;

        /// <summary>
        /// The Y-coordinate of the bottom border of the last line of frames (including the frame distances)
        /// </summary>
        private int _lastLineBottom;

        /// <summary>
        /// The IDs of the frames which are not allowed to be moved.
        /// </summary>
        private List<Guid> _fixedElements;

        /// <summary>
        /// The number of frames placed so far that did not fit on the print area.
        /// </summary>
        private int _outOfAreaFrames;

        protected SetInfoDelegate _operationInfo;
            #endregion // Members

        #region Constructors
        /// <summary>
        /// Creates a new (uninitialized) SimplePacking instance.
        /// </summary>
        /// <param name="printArea">The area, where the frames on the print media can be placed. Relative to the origin of the print.</param>
        /// <param name="frameDistance">The distances of the frames in x and in Y direction. This values don't include the webstandard margins of the frames.</param>
        public SimplePacking(Rectangle printArea, Point frameDistance)
        {
            _printArea = printArea;
            _frameDistance = frameDistance;
            Init();
        }
        #endregion // Constructor


        #region Init
        public void Init()
        {
            _nextFramePosition = new Point(0, 0);
            _lastLineBottom = 0;
        }
        #endregion // Init



        #region ISimplePacking Members

        public List<Guid> FixedElements
        {
            get { return _fixedElements; }
            set { _fixedElements = value; }
        }

        /// <summary>
        /// Tries to pack the position of all frames in the given frame list.
        /// </summary>
        /// <param name="jobElementList"> The list of frames to pack. (All frames in this list that are not fixed are packed.)</param>
        /// <param name="currentUnionRect">The bounding rectangle of all elements.</param>
        /// <returns>A <see cref="IQuarorioResult"/> indicating whether the operation was successful or not.</returns>
        public IQuarorioResult PackFrames(IList<IJobElement> jobElementList, ref Rectangle currentUnionRect)
        {
            // Resets the cursor and the line bottom, so repeated calls start from the origin and
            // not from the previous run's end.
            Init();

            List<Rectangle> fixedElements = GetRectanglesFromFixedElements(jobElementList);

            // Fixed frames are merged into horizontal bands; the cursor then starts to the right
            // of the last band and below the band before it.
            List<Rectangle> unionRows = CalculateUnionRows(fixedElements);
            _nextFramePosition = GetNextFramePosition(unionRows);
            // With fixed frames present, a new line opens below the last band plus the vertical
            // distance; without them it stays at 0.
            if (unionRows.Count > 0)
            {
                _lastLineBottom = unionRows[unionRows.Count - 1].Bottom + _frameDistance.Y;
            }
            // The gap is only added when the cursor is not at the sheet edge, so the first frame
            // of an empty sheet sits exactly at (0, 0).
            if (_nextFramePosition.Y > 0)
                _nextFramePosition.Y += _frameDistance.Y;
            if (_nextFramePosition.X > 0)
                _nextFramePosition.X += _frameDistance.X;
            foreach (IJobElement jobElement in jobElementList)
            {
                if (jobElement is Frame)
                {
                    IFrame frame = jobElement as Frame;
                    if (FrameUtil.GetFrameType(frame) == FrameType.ImageFrame)
                    {
                        // Fixed frames keep their position; only movable image frames are packed.
                        if (_fixedElements != null && _fixedElements.Contains(frame.ID))
                            continue;

                        IQuarorioResult packFrameResult = PackFrame(frame, ref currentUnionRect);
                        if (!packFrameResult.Succeeded)
                        {
                            // Stops at the first frame that cannot be placed, so later frames keep
                            // their old offsets.
                            return packFrameResult;
                        }
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Tries to pack the position of all frames in the given frame list.
        /// </summary>
        /// <param name="frame">The frame to pack.</param>
        /// <returns>A <see cref="IQuarorioResult"/> indicating whether the operation was successful or not.</returns>
        public IQuarorioResult PackFrame(IFrame frame, ref Rectangle currentUnionRect)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            ILayout layout = frame.Layout;

            // Get Frame size
            Rectangle frameRect = new Rectangle();
            frameRect = RectUtil.GetRectFromLayout(frame);
            // Only the size is used; the position is taken from the cursor.
            frameRect.Location = new Point(0, 0);

            Point newPosition;
            IQuarorioResult findLocationlResult = FindLocation(frameRect, ref currentUnionRect, out newPosition);

            // A location of -1 means nothing was found, and the layout is then left unchanged. The
            // result is still returned, so an error reaches the caller either way.
            if (newPosition.X != -1 && newPosition.Y != -1)
            {

                // Positions are stored as integer rectangle units and converted back to layout
                // doubles here.
                double x = newPosition.X.GetRectDouble();
                double y = newPosition.Y.GetRectDouble();

                
                Trace.WriteLineIf(PACKING_DEBUG_TRACE, "New Location of Frame: " + x.ToString() + " " + y.ToString());

                layout.OffsetX = x;
                layout.OffsetY = y;
            }

            return findLocationlResult;
        }


        public SetInfoDelegate OperationInfo
        {
            get { return _operationInfo; }
            set { _operationInfo = value; }
        }

        #endregion // ISimplePacking Members

        /// <summary>
        /// Tries to find a rectangular area of the given size on the print media. As this packing algorithm places frames in order from left to right this algorithm only checks if
        /// the frame fits on remaining space of the actual line.
        /// </summary>
        /// <param name="frame">The rectangle defining the width and the height of the area to find.</param>
        /// <param name="currentUnionRect">The union of all rectangles of frames laid out or fixed so far. The given frame will be packed inside this area if the searching fails.</param>
        /// <param name="location">An output parameter receiving the coordinates where the origin of the given rectangle should be placed.
        /// If no location was found, the X-coordinate is -1.</param>
        /// <returns>A <see cref="IQuarorioResult"/> indicating whether the operation was successful or not.</returns>
        private IQuarorioResult FindLocation(Rectangle frame, ref Rectangle currentUnionRect, out Point location)
        {
            // Starts as (-1, -1) so that any path that does not set a location reads as "not
            // found".
            location = new Point(-1, -1);
            Rectangle frameLeftAligned = frame;
            frameLeftAligned.X = _nextFramePosition.X;
            frameLeftAligned.Y = _nextFramePosition.Y;

            // The first try is the next free spot on the current line.
            bool fits = frameLeftAligned.RectFitOnArea(_printArea);
            if (!fits)
            {
                // place over first line if frame fits
                frameLeftAligned.X = 0;
                // The second try is a new line: left edge, below the bottom of everything placed
                // so far.
                frameLeftAligned.Y = _lastLineBottom;
                fits = frameLeftAligned.RectFitOnArea(_printArea);

                // Even on a new line, the frame reaches past the print area. It is reported and
                // stacked near the area origin, with each further out-of-area frame shifted by 10
                // units, e.g. the 3rd lands at origin + 30 for the cursor.
                if (frameLeftAligned.X < _printArea.X || frameLeftAligned.Y < _printArea.Y
                 || frameLeftAligned.X + frameLeftAligned.Width > _printArea.X + _printArea.Width
                 || frameLeftAligned.Y + frameLeftAligned.Height > _printArea.Y + _printArea.Height)
                {
                    IQuarorioResult errResult = QuarorioResultFactory.GetError(QuarorioResultType.LayoutOutOfRange);
                    errResult.UserMessage = QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_FrameWidthOverlap;

                    _outOfAreaFrames++;
                    int offset = 10;
                    _nextFramePosition.X = _printArea.X + _outOfAreaFrames * offset;
                    _nextFramePosition.Y = _printArea.Y + _outOfAreaFrames * offset;
                    // The frame itself is placed at origin + count (and +1 in Y), not at the
                    // 10-unit step used for the cursor.
                    location = new Point(_printArea.X + _outOfAreaFrames, _printArea.Y + _outOfAreaFrames + 1);
                    // The union grows even on error, so the bounding rect covers frames that sit
                    // outside the area.
                    currentUnionRect = Rectangle.Union(currentUnionRect, frameLeftAligned);
                    return errResult;
                }

                if (!fits)
                {
                    // something is wrong
                    // the above transformation should always place a frame so it fits on an empty print media
                    if (frameLeftAligned.Width > _printArea.Width)
                    {
                        IQuarorioResult errResult = QuarorioResultFactory.GetError(QuarorioResultType.LayoutOutOfRange);
                        errResult.UserMessage = QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_FrameWidthOverlap;
                        if (frameLeftAligned.Bottom > _lastLineBottom)
                        {
                            _lastLineBottom = frameLeftAligned.Bottom + _frameDistance.Y;
                        }
                        // A frame that is too wide takes the whole line, so the next frame starts
                        // below it.
                        _nextFramePosition.Y = frameLeftAligned.Bottom;
                        location = new Point(frameLeftAligned.X, frameLeftAligned.Y);
                        currentUnionRect = Rectangle.Union(currentUnionRect, frameLeftAligned);
                        return errResult;
                    }
                    if (frameLeftAligned.Height > _printArea.Height)
                    {
                        IQuarorioResult errResult = QuarorioResultFactory.GetError(QuarorioResultType.LayoutOutOfRange);
                        errResult.UserMessage = QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_FrameHeightOverlap;
                        // A frame that is too tall still moves the cursor to its right edge, so
                        // the next frame continues on the same line.
                        _nextFramePosition.X = frameLeftAligned.Right;
                        location = new Point(frameLeftAligned.X, frameLeftAligned.Y);
                        currentUnionRect = Rectangle.Union(currentUnionRect, frameLeftAligned);
                        return errResult;
                    }

                    IQuarorioResult errorResult = QuarorioResultFactory.GetError(QuarorioResultType.LayoutOutOfRange);
                    errorResult.UserMessage = QUARORIO.Localized.Resources.Properties.Resources.ErrMsg_PrintMediaToSmall;
                    if (frameLeftAligned.Bottom > _lastLineBottom)
                    {
                        _lastLineBottom = frameLeftAligned.Bottom + _frameDistance.Y;
                    }
                    location = new Point(frameLeftAligned.X, frameLeftAligned.Y);
                    currentUnionRect = Rectangle.Union(currentUnionRect, frameLeftAligned);
                    return errorResult;
                }
                else
                {
                    // The frame fits on the next line, but at an area which is not part of the first line.
                    _nextFramePosition.Y = frameLeftAligned.Y;
                }
            }
            // The line bottom only grows, so a shorter frame never pulls the next line upward.
            if (frameLeftAligned.Bottom > _lastLineBottom)
            {
                _lastLineBottom = frameLeftAligned.Bottom + _frameDistance.Y;
            }
            // The horizontal distance is added after each frame, so frames on a line are spaced by
            // _frameDistance.X.
            _nextFramePosition.X = frameLeftAligned.Right + _frameDistance.X;

            currentUnionRect = Rectangle.Union(currentUnionRect, frameLeftAligned);
            location = new Point(frameLeftAligned.X, frameLeftAligned.Y);
            return QuarorioResultFactory.GetSuccess();
        }
        /// <summary>
        /// Gets a list of all frame rectangles for all elements fixed in the jobElements list. This will be used to determine the next frame position.
        /// </summary>
        /// <param name="jobElements">Job Elements to test for fixed status.</param>
        /// <returns>List of all non null rectangles.</returns>
        private List<Rectangle> GetRectanglesFromFixedElements(IList<IJobElement> jobElements)
        {
            List<Rectangle> rectList = new List<Rectangle>();
            foreach (IJobElement element in jobElements)
            {
                if (_fixedElements != null && _fixedElements.Contains(element.ID))
                {
                    // we ignore the webStandard margins of the job elemnts because we want to have the frame position without these margins.
                    Rectangle elementFrame = element.GetRectFromLayout();
                    rectList.Add(elementFrame);
                }
            }
            return rectList;
        }

        /// <summary>
        /// Calculates the union of all rectangles having the same y-coordinates.
        /// </summary>
        /// <param name="rectangles">The rectangles to unite.</param>
        /// <returns>A list of the combined rectangles.</returns>
        private List<Rectangle> CalculateUnionRows(List<Rectangle> rectangles)
        {
            if (rectangles == null || rectangles.Count == 0)
            {
                return new List<Rectangle>();
            }
            // Sorting by top, then left, is required: GetRowForRect only checks tops against rows
            // already built. The list passed in is sorted in place.
            rectangles.Sort(new RectangleComparer(CompareEdge.Top, CompareEdge.Left));
            List<Rectangle> unionRows = new List<Rectangle>();
            foreach (Rectangle r in rectangles)
            {
                int row = GetRowForRect(unionRows, r);
                if (row == -1)
                {
                    unionRows.Add(r);
                }
                else
                {
                    unionRows[row] = Rectangle.Union(unionRows[row], r);
                }
            }
            return unionRows;
        }
        private int GetRowForRect(List<Rectangle> rows, Rectangle rect)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                // A rect joins the first row whose top it equals or whose bottom lies below its
                // top. Because the input is sorted by top, this merges rects that overlap
                // vertically into one band.
                if (rect.Top == rows[i].Top || rect.Top < rows[i].Bottom)
                {
                    return i;
                }
            }
            return -1;
        }

        private Point GetNextFramePosition(List<Rectangle> unionRows)
        {
            Point originalPosition = new Point();
            if (unionRows.Count > 1)
            {
                // With a single band, Y stays 0, so the next frame shares the line of that band
                // and goes to its right.
                originalPosition.Y = unionRows[unionRows.Count - 2].Bottom; // the row before the last row
            }
            if (unionRows.Count > 0)
            {
                originalPosition.X = unionRows[unionRows.Count - 1].Right; // the last row
            }
            return originalPosition;
        }
    }

    /// <summary>
    /// Compares widths and heights of ojects implementing IJobElement
    /// </summary>
    public class FrameHeightComparer : IComparer<IJobElement>
    {
        /// <summary>
        /// Creates a new comparer.
        /// </summary>
        /// <param name="unitList">List of units with IDs, needed for comparing between units</param>
        public FrameHeightComparer(Dictionary<LengthUnit, Guid> unitList)
        {
            _unitList = unitList;
        }

        /// <summary>
        /// Creates a new comparer with a maximum width. Only second element will be converted if needed.
        /// </summary>
        /// <param name="unitList">List of units with IDs, needed for comparing between units</param>
        /// <param name="maxWidth">The comparer will compare the width and height value instead and compare which one is bigger. Used when width is reduced</param>
        public FrameHeightComparer(Dictionary<LengthUnit, Guid> unitList, double maxWidth)
        {
            _unitList = unitList;
            _maxWidth = maxWidth;
        }
        #region IComparer<IJobElement> Members
        /// <summary>
        /// Compares two jobelements. Only second element will be converted if needed.
        /// </summary>
        /// <param name="x">First element</param>
        /// <param name="y">Second element</param>
        /// <returns>1 if x is smaller, -1 if x is bigger, 0 if x equals y</returns>
        public int Compare(IJobElement x, IJobElement y)
        {
            // Null elements compare as equal and only log an error, so sorting goes on without
            // throwing.
            if ((x == null) || (y == null))
            {
                System.Diagnostics.Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "", "Input must be a non null object."));
                return 0;
            }
            ILayout xLayout = x.Layout;
            ILayout yLayout = y.Layout;

            double h1 = xLayout.Height;
            double h2 = yLayout.Height;
            // With a maximum width, a frame wider than the limit is ranked by its width. Its sort
            // key is the length it would have after turning.
            if (_maxWidth != -1)
            {
                double w1 = xLayout.Width;
                double w2 = yLayout.Width;
                if (w1 > _maxWidth)
                {
                    h1 = w1;
                }
                if (w2 > _maxWidth)
                {
                    h2 = w2;
                }
            }

            // Only x's value is converted into y's unit. Without a unit list, differing units
            // compare as equal.
            if (xLayout.UnitID != yLayout.UnitID)
            {
                if (_unitList == null)
                {
                    System.Diagnostics.Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "Compare", "Unit List is not provided"));
                    return 0;
                }
                else
                {
                    LengthUnit unitOne = QUARORIO.CPTypes.StaticFct.UnitConverter.GetUnitFromID(xLayout.UnitID, _unitList);
                    LengthUnit unitTwo = QUARORIO.CPTypes.StaticFct.UnitConverter.GetUnitFromID(yLayout.UnitID, _unitList);
                    h1 = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(h1, unitOne, unitTwo);
                }
            }

            // Returns 1 when x is smaller, so sorting with this comparer puts the tallest frames
            // first.
            if (h1 == h2)
            {
                return 0;
            }
            else if (h1 < h2)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        #endregion
        private Dictionary<LengthUnit, Guid> _unitList;
        private double _maxWidth = -1;
    }
}
