/*
 * Places the image frames of a job on a rectangular print area by keeping a list of free
 * rectangles and putting each frame into the free rectangle that gives it the lowest bottom edge.
 * PackFrames first builds a RotationPositionItem per image frame, holding its size plus frame
 * spacing, its rotated size and offset limits taken from internally measured strips.
 * PackFramesInternal then resets the free list through Init, sorts the elements and calls
 * PackFrameInternal for each image frame in turn. Each placement picks an orientation, searches a
 * free area and may sink the frame into a higher one, records the position in the item, and splits
 * the used area according to the cutting optimization. Positions and rotations reach the frames
 * only after every frame was placed; on failure the caller's union rectangle is restored instead.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.Printers.IntegratedMeasurementDevices;

namespace QUARORIO.CacheStructure.Packaging
{
    /// <summary>
    /// Packer for image frames whose free-area splitting follows a CuttingOptimization setting. All
    /// coordinates are integers in the default length unit, and the free-area list plus the two
    /// saved-rectangle maps are instance state rebuilt by Init at the start of every packing pass.
    /// </summary>
    public class CuttingLinesEnhancedPacking : IEnhancedPacking
    {
        #region Fields

        protected Point _nextFramePosition;
        /// <summary>
        /// Print area in default-unit integer coordinates. Its width bounds the right edge checked
        /// when sinking and the orientation tests in FindOptimizedOrientation, and Init seeds the
        /// first free area from it.
        /// </summary>
        protected Rectangle _printArea;
        /// <summary>
        /// Spacing between frames (X horizontal, Y vertical). It is added to every frame size and
        /// to the first free area; a value of zero or less is replaced by 1 on frame sizes.
        /// </summary>
        protected Point _frameDistance;

        protected LengthUnit _defaultUnit;
        /// <summary>
        /// Maps each length unit to the ID passed to Layout.GetLayoutUnit, so strip widths and
        /// offsets can be read in their own unit and converted to the default unit.
        /// </summary>
        protected Dictionary<LengthUnit, Guid> _unitList;

        /// <summary>
        /// Free rectangles still available for placement. Order matters: sinking is only tried when
        /// the chosen area is the last entry, GetPaperUsage treats the last entry as the open
        /// remainder below everything placed, and the cut-up methods insert new pieces before it so
        /// it stays last.
        /// </summary>
        protected List<Rectangle> _freeArea;

        /// <summary>
        /// Forced back to true by Init whenever the orientation is ioAuto, so a false value set
        /// through the property only survives in the other orientation modes.
        /// </summary>
        protected bool _rotateLargeImages = true;

        protected ImageOrientation _orientation;
        /// <summary>
        /// Only read when vertical translation is forbidden; a free area whose X lies beyond this
        /// percentage of the print area's right edge makes placement fail with a warning.
        /// </summary>
        protected int _percentageOfWidthFreeForUse = 100;

        /// <summary>
        /// Progress callback; it receives a fraction, a text and a cancel flag by reference, and a
        /// cancel flag set to true aborts packing.
        /// </summary>
        protected SetInfoDelegate _operationInfo;

        /// <summary>
        /// When set, a frame may only be placed in a free area whose top is at Y 0 or above, that
        /// is, in the first row.
        /// </summary>
        protected bool _noVerticalTranslationAllowed;

        /// <summary>
        /// Last placed rectangle per frame ID for the unrotated size, written by SaveFrameRects
        /// after each successful placement and read back by GetFrameRects; _rotFrameRects holds the
        /// same for the rotated size.
        /// </summary>
        private Dictionary<Guid, Rectangle> _frameRects;
        private Dictionary<Guid, Rectangle> _rotFrameRects;

        /// <summary>
        /// Orders the elements before packing. If it also implements IFrameCompareExtension it is
        /// told the print area width and the rotation flag right before sorting.
        /// </summary>
        protected IComparer<IJobElement> _comparer;
        /// <summary>
        /// Chooses which CutUpFreeArea variant splits the used area. Only None enables sinking and
        /// the precomputed recommended orientations.
        /// </summary>
        protected CuttingOptimization _cuttingOptimization;

        /// <summary>
        /// May be null; then no offset limits apply and every item gets int.MaxValue as maximum X
        /// and int.MinValue as minimum Y.
        /// </summary>
        protected IPrinterInternalMeasurementDeviceConstraints _measurableAreaConstraints;

        #endregion

        /// <summary>
        /// Factory returning the concrete packer through the interface; it runs the same
        /// constructor and therefore Init.
        /// </summary>
        public static IEnhancedPacking Create(Rectangle printArea, Point frameDistance, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, CuttingOptimization cuttingOptimization, IComparer<IJobElement> comparer, IPrinterInternalMeasurementDeviceConstraints measurableAreaConstraints)
        {
            return new CuttingLinesEnhancedPacking(printArea, frameDistance, defaultUnit, unitList, cuttingOptimization, comparer, measurableAreaConstraints);
        }

        public SetInfoDelegate OperationInfo
        {
            get { return _operationInfo; }
            set { _operationInfo = value; }
        }

        /// <summary>
        /// Changing the orientation does not reset _rotateLargeImages at once; Init applies the
        /// ioAuto rule at the start of the next packing pass.
        /// </summary>
        public virtual ImageOrientation ImageOrientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

        /// <summary>
        /// A false value set here is overwritten by Init whenever ImageOrientation is ioAuto.
        /// </summary>
        public virtual bool RotateLargeImages
        {
            get { return _rotateLargeImages; }
            set { _rotateLargeImages = value; }
        }

        public bool NoVerticalTranslationAllowed
        {
            get { return _noVerticalTranslationAllowed; }
            set { _noVerticalTranslationAllowed = value; }
        }

        /// <summary>
        /// Percentage in whole numbers; 100 or more disables the width limit checked in
        /// PackFrameInternal.
        /// </summary>
        public int PercentageOfWidthFreeForUse
        {
            get { return _percentageOfWidthFreeForUse; }
            set { _percentageOfWidthFreeForUse = value; }
        }

        public List<Guid> FixedElements
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CuttingLinesEnhancedPacking(Rectangle printArea, Point frameDistance, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, CuttingOptimization cuttingOptimization, IComparer<IJobElement> comparer, IPrinterInternalMeasurementDeviceConstraints measurableAreaConstraints)
        {
            _printArea = printArea;
            _frameDistance = frameDistance;

            _defaultUnit = defaultUnit;
            _unitList = unitList;

            _comparer = comparer;

            _cuttingOptimization = cuttingOptimization;
            _measurableAreaConstraints = measurableAreaConstraints;

            // Init must run after the fields above are stored, because it builds the first free
            // area from _printArea and _frameDistance.
            Init();
        }

        /// <summary>
        /// Resets all per-pass state: one free area covering the whole print area and empty
        /// saved-rectangle maps. PackFramesInternal calls it before placing anything, so results of
        /// an earlier pass never leak into the next one.
        /// </summary>
        public void Init()
        {
            _nextFramePosition = new Point(0, 0);

            _freeArea = new List<Rectangle>();
            // The first free area is widened and heightened by the frame spacing because every
            // frame size also carries that spacing. Example: print width 1000, spacing 10, frames
            // 495 wide become 505; two of them need 1010, which matches the enlarged area exactly.
            Rectangle firstArea = new Rectangle(_printArea.Location, _printArea.Size);
            firstArea.Width += _frameDistance.X;
            firstArea.Height += _frameDistance.Y;
            _freeArea.Add(firstArea);

            _frameRects = new Dictionary<Guid, Rectangle>();
            _rotFrameRects = new Dictionary<Guid, Rectangle>();

            // In ioAuto mode rotation of large images is always enabled, whatever the property was
            // set to.
            if (_orientation == ImageOrientation.ioAuto)
                _rotateLargeImages = true;
        }

        /// <summary>
        /// Packs all image frames in the list. On success the frames get their offsets and any
        /// needed rotation; currentUnionRect is widened by each placement and, on failure, replaced
        /// by the previous union of the frames.
        /// </summary>
        public IQuarorioResult PackFrames(IList<IJobElement> jobElementIList, ref Rectangle currentUnionRect)
        {
            // Union of the frames before packing, kept so the caller's rectangle can be restored
            // if packing fails.
            var oldRect = FrameUtil.GetImageFrameUnion(jobElementIList);

            EnhancedPackingLogger.WriteDebugMessage("FrameDistance: " + _frameDistance.ToString());
            
            var rotationPositionItemList = new Dictionary<Guid, RotationPositionItem>();
            // Builds one RotationPositionItem per image frame; other elements are skipped. A frame
            // without SizeXml aborts before anything is packed, leaving currentUnionRect
            // unchanged. Two frames with the same ID would make Dictionary.Add throw.
            foreach (IJobElement element in jobElementIList)
            {
                IFrame frame = element as IFrame;
                if (frame == null) continue;
                if (!FrameUtil.IsImageFrame(frame)) continue;

                if (String.IsNullOrEmpty(frame.SizeXml))
                {
                    return QuarorioResultFactory.GetCustomError(FrameUtil.GetImageName(frame) + " page: "
                        + FrameUtil.GetImagePageNo(frame) + ": Missing sizexml!");
                }

                RotationPositionItem rotationPositionItem = CreateRotationPositionItem(frame);
                rotationPositionItemList.Add(frame.ID, rotationPositionItem);
            }

            // Positions are only collected in the dictionary here; no frame is changed until the
            // whole pass has succeeded.
            IQuarorioResult result = PackFramesInternal(jobElementIList, ref currentUnionRect, ref rotationPositionItemList);
            if (!result.Succeeded)
            {
                // Restores the old union grown the same way frame sizes are grown: by the spacing,
                // or by 1 when the spacing is zero or less. Example: width 300 with spacing 0
                // becomes 301.
                oldRect.Width = _frameDistance.X > 0 ? oldRect.Width + _frameDistance.X : oldRect.Width + 1;
                oldRect.Height = _frameDistance.Y > 0 ? oldRect.Height + _frameDistance.Y : oldRect.Height + 1;
                currentUnionRect = oldRect;
                return result;
            }
            else
            {
                // Writes each placed position back to its frame and rotates frames whose item
                // ended up at rot90. A failed rotation returns an error at once, so frames earlier
                // in the list already carry their new offsets.
                foreach (IJobElement element in jobElementIList)
                {
                    IFrame frame = element as IFrame;
                    if (frame == null) continue;
                    if (!FrameUtil.IsImageFrame(frame)) continue;

                    // write positions to the frames
                    frame.Layout.OffsetX = RectUtil.GetRectDouble(rotationPositionItemList[frame.ID].X);
                    frame.Layout.OffsetY = RectUtil.GetRectDouble(rotationPositionItemList[frame.ID].Y);

                    // if layout position item is rotated write rect to the image --> trigger image rotation
                    if ((rotationPositionItemList[frame.ID].Rotation == RecRotation.rot90) &&
                        (!FrameUtil.RotateFrame(frame)))
                    {
                        return QuarorioResultFactory.GetCustomError(FrameUtil.GetImageName(frame) + " page: "
                            + FrameUtil.GetImagePageNo(frame) + ": Unable to rotate image!");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs one packing pass over the sorted elements and stops at the first frame that cannot
        /// be placed. Positions land in the dictionary passed by reference; any exception,
        /// including a cancellation, is reported to the progress callback and rethrown.
        /// </summary>
        private IQuarorioResult PackFramesInternal(IList<IJobElement> jobElementIList, ref Rectangle currentUnionRect, ref Dictionary<Guid, RotationPositionItem> dictionary)
        {
            DateTime dtStart = DateTime.Now;

            EnhancedPackingLogger.WriteDebugMessage("############# Pack Frames #############");
            EnhancedPackingLogger.WriteDebugMessage(jobElementIList.Count + " Frames on print area: (" +
                _printArea.ToString() + ")");

            // Init arrays
            Init();

            // The sort below works on the caller's list object itself, so the order of
            // jobElementIList changes for the caller.
            List<IJobElement> sortedFrames = jobElementIList as List<IJobElement>;
            try
            {
                // Only traced; the sort still runs with a null comparer.
                Trace.WriteLineIf(_comparer == null, "No comparer object available for packing of frames.");
                IFrameCompareExtension frameCompareExtension = _comparer as IFrameCompareExtension;
                if (frameCompareExtension != null)
                {
                    // The comparer extension needs the print width and rotation setting before
                    // sorting, since its order may depend on whether a frame fits across the
                    // width.
                    frameCompareExtension.MaxWidth = _printArea.Width;
                    frameCompareExtension.WithRotation = _rotateLargeImages;
                }

                sortedFrames.Sort(_comparer);
                EnhancedPackingLogger.WriteDebugSortedJobElements(sortedFrames, _defaultUnit);

                IQuarorioResult result = QuarorioResultFactory.GetSuccess();
                List<KeyValuePair<Guid, RecRotation>> recRotationList = new List<KeyValuePair<Guid, RecRotation>>();
                // Recommended rotations are only computed in ioAuto mode without cutting
                // optimization; otherwise the list stays empty and every frame gets
                // RecRotation.none.
                if (_orientation == ImageOrientation.ioAuto && _cuttingOptimization == CuttingOptimization.None)
                {
                    recRotationList = EnhancedPackingHelper.GetRecommendedOrientation(sortedFrames, _printArea,
                        _defaultUnit, _frameDistance.X, _frameDistance.Y);
                }

                // now all the real packing starts
                double count = 0;
                // Progress counts only image frames already handled but divides by the count of
                // all elements. Example: four elements of which two are images report 0 and then
                // 0.25.
                for (int i = 0; i < sortedFrames.Count; i++)
                {
                    if (FrameUtil.IsImageFrame(sortedFrames[i]))
                    {
                        // May throw JobElementOperationCanceledException when the callback asks to
                        // cancel; the catch below handles it like any other exception.
                        CheckOperationInfo(FrameUtil.GetImageFromFrame(sortedFrames[i]), count / sortedFrames.Count);
                        count++;

                        RecRotation mustBeRotated = GetRecommendedRotation(sortedFrames[i].ID, ref recRotationList);
                        // A failed placement ends the loop, so the remaining frames keep no
                        // position and the failure result is returned.
                        result = PackFrameInternal(sortedFrames[i] as IFrame, ref currentUnionRect, mustBeRotated, ref dictionary);
                        if (!result.Succeeded)
                        {
                            break;
                        }
                    }
                }

                TimeSpan elapsedTimeDiff = DateTime.Now - dtStart;
                EnhancedPackingLogger.WriteDebugMessage("############# " + elapsedTimeDiff.TotalSeconds.ToString() + " s #############");
                return result;
            }
            catch (Exception)
            {
                // Reports progress 1 with the cancel flag set; any exception from the callback
                // itself is swallowed so that the original exception is the one rethrown.
                bool cancel = true;
                try
                {
                    if (_operationInfo != null)
                    {
                        _operationInfo(1, string.Empty, ref cancel);
                    }
                }
                catch (Exception)
                {
                    // do nothing
                }
                throw;
            }
        }

        /// <summary>
        /// Places one frame: fixes its orientation, looks for the free area with the lowest
        /// resulting bottom, may sink it into a higher area, records its X and Y in the item, then
        /// splits the used free area. It returns an error when no area fits and a warning when the
        /// no-vertical-translation rules are broken.
        /// </summary>
        private IQuarorioResult PackFrameInternal(IFrame frame, ref Rectangle currentUnionRect, RecRotation recRotation, ref Dictionary<Guid, RotationPositionItem> dictionary)
        {
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            EnhancedPackingLogger.WriteDebugMessage("+++++++++++++ Pack Frame +++++++++++++");
            EnhancedPackingLogger.WriteDebugFrameInfo(frame, dictionary[frame.ID].FrameSize, recRotation);

            bool rotated = false;

            // determine if rotation is allowed or needed from print settings
            bool allowRotation = true;
            // Sets rotated from the image layout, may rotate the item to match the orientation
            // mode, and clears allowRotation when that mode fixes the orientation.
            result = CheckOrientation(frame, ref rotated, recRotation, ref dictionary, ref allowRotation);
            if(result.IsError)
            {
                return result;
            }

            // init
            int areaIndex = -1;
            bool sinked = false;
            bool doRotation = false;

            // search for free area
            areaIndex = SearchFreeArea(frame.ID, ref doRotation, dictionary, allowRotation);

            // try to sink the frame, in best case it's possible
            int unsinkedAreaIndex = areaIndex;

            // Sinking is only tried without cutting optimization and only when the chosen area is
            // the last, open one; frames placed into inner areas stay where the search put them.
            if ((_cuttingOptimization == CuttingOptimization.None) && ((areaIndex == (_freeArea.Count - 1))) && (areaIndex >= 0))
            {
                sinked = SinkRectangle(frame.ID, ref dictionary, ref areaIndex, ref doRotation, allowRotation);
                if (sinked)
                {
                    EnhancedPackingLogger.WriteDebugMessage("Found sinkable frame at " + areaIndex);
                }
            }

            // do the rotation now, dependent of the decision
            if (_orientation == ImageOrientation.ioAuto)
            {
                if (rotated && doRotation)
                {
                    dictionary[frame.ID].Rotate();

                    // DEBUG!!!
                    EnhancedPackingLogger.WriteDebugMessage("Frame was rotated and frame fits unrotated in an area --> Rotate back");
                    EnhancedPackingLogger.WriteDebugFrameSizes(dictionary[frame.ID].FrameSize, dictionary[frame.ID].FrameSizeRotated);
                }
                else if (!rotated && doRotation)
                {
                    dictionary[frame.ID].Rotate();

                    rotated = true;

                    // DEBUG!!!
                    EnhancedPackingLogger.WriteDebugMessage("Frame was unrotated and frame fits rotated in an area --> Rotate");
                    EnhancedPackingLogger.WriteDebugFrameSizes(dictionary[frame.ID].FrameSize, dictionary[frame.ID].FrameSizeRotated);
                }
            }

            // After sinking, the target area and the last area must be reshaped first, because the
            // position below is read from _freeArea[areaIndex] and must already hold the shrunk
            // target.
            if (sinked == true)
            {
                ComputeFreeAreas(frame.ID, ref dictionary, unsinkedAreaIndex, areaIndex);
            }

            Size firstRectSize = new Size();
            Size secondRectSize = new Size();
            // If the area starts above the minimum Y of the measured strips, the placed height is
            // increased by that minimum so the space above the frame stays reserved. Example:
            // MinOffsetY 50, frame height 200 and area Y 0 give a height of 250.
            if ((areaIndex == -1) || (_freeArea[areaIndex].Y < dictionary[frame.ID].MinOffsetY))
            {
                // free area is lower then offsetY from the frame -> we need to increase the height from the area
                // so the frame will be printed lower in the area with reserved space at the top
                firstRectSize = new Size(dictionary[frame.ID].FrameSize.Width, dictionary[frame.ID].FrameSize.Height + dictionary[frame.ID].MinOffsetY);
                secondRectSize = new Size(dictionary[frame.ID].FrameSizeRotated.Width, dictionary[frame.ID].FrameSizeRotated.Height + dictionary[frame.ID].MinOffsetYRotated);
            }
            else
            {
                firstRectSize = dictionary[frame.ID].FrameSize;
                secondRectSize = dictionary[frame.ID].FrameSizeRotated;
            }

            // set new position of frame
            Rectangle availableSpace = Rectangle.Empty;
            // Without an area the rectangle at the origin only feeds the union and the log; the
            // error is returned a few steps later and PackFrames then restores the union.
            if (areaIndex == -1)
            {
                availableSpace = new Rectangle(availableSpace.Location, firstRectSize);
            }
            else
            {
                availableSpace = _freeArea[areaIndex];
            }

            // Occupied rectangle at the area's top-left corner; its height may include the
            // reserved space above the frame.
            Rectangle newFramePositionRect = new Rectangle(new Point(availableSpace.X, availableSpace.Y), firstRectSize);

            currentUnionRect = Rectangle.Union(currentUnionRect, newFramePositionRect);

            EnhancedPackingLogger.WriteDebugMessage(
                "New Location: " + newFramePositionRect.ToString() + " in Area " + areaIndex + " " + availableSpace);

            // If no vertical translation is allowed the source rect must be placed on the top left of the print area
            if (_noVerticalTranslationAllowed)
            {
                // Any area below the top edge breaks the rule and returns the ObjectsTooBig
                // warning without recording a position.
                if (0 < availableSpace.Y)
                {
                    return QuarorioResultFactory.GetWarning(QuarorioResultType.ObjectsTooBig);
                }

                if (_percentageOfWidthFreeForUse < 100)
                {
                    // Example: 50 per cent with a print area right edge of 1000 rejects areas
                    // whose X is above 500.
                    if (availableSpace.X > (_percentageOfWidthFreeForUse * _printArea.Right) / 100)
                    {
                        return QuarorioResultFactory.GetWarning(QuarorioResultType.ObjectsTooBig);
                    }
                }
            }

            // X is the area's left edge; Y is pushed down to MinOffsetY when the area starts
            // higher. Example: area Y 20 with MinOffsetY 50 gives Y 50.
            dictionary[frame.ID].X = availableSpace.X;

            if (availableSpace.Y < dictionary[frame.ID].MinOffsetY)
            {
                dictionary[frame.ID].Y = dictionary[frame.ID].MinOffsetY;
            }
            else
            {
                dictionary[frame.ID].Y = availableSpace.Y;
            }

            // No usable area: returns a localized error with a nested UnableToPlace error. The X
            // and Y just written to the item are never copied to the frame, since PackFrames only
            // writes positions after success.
            if ((areaIndex == -1) || (areaIndex >= _freeArea.Count))
            {
                result = QuarorioResultFactory.GetCustomError(string.Format(QUARORIO.Localized.Resources.Properties.Resources.Nesting_UnableToPlace, FrameUtil.GetImageName(frame), FrameUtil.GetImagePageNo(frame)));
                EnhancedPackingLogger.WriteDebugMessage(result.UserMessage);
                result.NestedResults.Add(QuarorioResultFactory.GetError(QuarorioResultType.UnableToPlace));
                return result;
            }

            // Cut unsed free ares
            AddFreeFrameArea(newFramePositionRect, availableSpace, areaIndex);

            // get paper usage
            double paperUsage = GetPaperUsage(currentUnionRect);
            // Truncated to whole per cent by the int cast; a usage of 0.876 is shown as 87.
            int iPrztage = (int)(paperUsage * (double)100);
            result = QuarorioResultFactory.GetSuccess(string.Format(QUARORIO.Localized.Resources.Properties.Resources.NestingImagePlacedPaperUsage, iPrztage));
            
            // save the rectangles for the frame for the packerinfo
            SaveFrameRects(frame.ID, new Rectangle(dictionary[frame.ID].Position, firstRectSize),
                new Rectangle(dictionary[frame.ID].Position, secondRectSize));

            EnhancedPackingLogger.WriteDebugFreeAreas(_freeArea, paperUsage * (double)100);

            return result;
        }

        /// <summary>
        /// Reads the unrotated and rotated layout sizes and adds the frame spacing to both. A
        /// failure reading the sizes is only traced and packing goes on with whatever sizes came
        /// back.
        /// </summary>
        private RotationPositionItem CreateRotationPositionItem(IFrame frame)
        {
            Rectangle frameRect = Rectangle.Empty;
            Rectangle rotFrameRect = Rectangle.Empty;

            IQuarorioResult result = EnhancedPackingHelper.GetLayoutSizeRectangles(frame,
                ref frameRect,
                ref rotFrameRect,
                _defaultUnit);

            if (!result.Succeeded)
            {
                Trace.TraceError(String.Format("Layout size error, frameRect.Width: {0}, frameRect.Height: {1}, rotFrameRect.Width: {2}, rotFrameRect.Height: {3}",
                    frameRect.Width, frameRect.Height, rotFrameRect.Width, rotFrameRect.Height));
            }

            // Spacing of zero or less still adds 1 in that direction. Example: spacing (0, 5) adds
            // 1 to the widths and 5 to the heights.
            if (_frameDistance.X > 0)
            {
                frameRect.Width += _frameDistance.X;
                rotFrameRect.Width += _frameDistance.X;
            }
            else
            {
                frameRect.Width += 1;
                rotFrameRect.Width += 1;
            }

            if (_frameDistance.Y > 0)
            {
                frameRect.Height += _frameDistance.Y;
                rotFrameRect.Height += _frameDistance.Y;
            }
            else
            {
                frameRect.Height += 1;
                rotFrameRect.Height += 1;
            }

            var imageOrientation = FrameUtil.GetOrientationFromImage(frame);

            // Only active strips that are measured internally restrict where the frame may sit.
            var internalMeasurementStrips = GetActiveInternalImageStrips(frame);

            var maxOffsetXRelatedToMeasurableArea = CalculateMaxOffsetXRelatedToMeasurableArea(internalMeasurementStrips);
            var minOffsetYRelatedToMeasurableArea = CalculateMinOffsetYRelatedToMeasurableArea(internalMeasurementStrips);

            return new RotationPositionItem(imageOrientation, frameRect.Size, rotFrameRect.Size, maxOffsetXRelatedToMeasurableArea, minOffsetYRelatedToMeasurableArea);
        }

        /// <summary>
        /// Largest X a free area may start at so the widest measured strip still ends inside the
        /// device's reachable right edge: MaxRight minus that strip's width minus a fixed 7 mm, all
        /// in the default unit. Example with millimetres throughout: MaxRight 600 and strip width
        /// 100 give 493.
        /// </summary>
        private int CalculateMaxOffsetXRelatedToMeasurableArea(List<IStrip> internalMeasurementStrips)
        {
            if(internalMeasurementStrips.Count == 0 || _measurableAreaConstraints == null) { return int.MaxValue; }

            // Sorts the strips by width, widest first, so index 0 is the widest one; the list
            // belongs to this call only.
            internalMeasurementStrips.Sort(delegate (IStrip strip1, IStrip strip2) { return -1 * strip1.Layout.Width.CompareTo(strip2.Layout.Width); });

            var mdConstraintsRemoteRightUnit = _measurableAreaConstraints.ProofJobLimits.Unit;
            var mdConstraintsRemoteRight = UnitConverter.Convert(_measurableAreaConstraints.ProofJobLimits.MaxRight, mdConstraintsRemoteRightUnit, _defaultUnit);

            var internalMeasurementImageWidthUnit = internalMeasurementStrips[0].Layout.GetLayoutUnit(_unitList);
            var internalMeasurementImageWidth = UnitConverter.Convert(internalMeasurementStrips[0].Layout.Width, internalMeasurementImageWidthUnit, _defaultUnit);

            const double _offsetX = 7; // mm
            return RectUtil.GetRectInt(mdConstraintsRemoteRight - internalMeasurementImageWidth - UnitConverter.Convert(_offsetX, LengthUnit.mm, _defaultUnit));
        }

        /// <summary>
        /// Smallest Y the frame may start at so the topmost measured strip lies at or below the
        /// device's MinTop: MinTop minus that strip's OffsetY, plus 7 mm when MinTop is positive,
        /// plus 0.5 mm. Example with millimetres: MinTop 30 and OffsetY 10 give 27.5 before
        /// GetRectInt. int.MinValue means no free area is ever treated as starting above the limit.
        /// </summary>
        private int CalculateMinOffsetYRelatedToMeasurableArea(List<IStrip> internalMeasurementStrips)
        {
            if (internalMeasurementStrips.Count == 0 || _measurableAreaConstraints == null) { return int.MinValue; }

            // Sorts the strips by their raw OffsetY values, smallest first, so index 0 is the
            // topmost one.
            internalMeasurementStrips.Sort(delegate (IStrip strip1, IStrip strip2) { return (strip1.Layout.OffsetY.CompareTo(strip2.Layout.OffsetY)); });

            var mdConstraintsLocalMinTopUnit = _measurableAreaConstraints.ProofJobLimits.Unit;
            var mdConstraintsLocalMinTop = UnitConverter.Convert(_measurableAreaConstraints.ProofJobLimits.MinTop, mdConstraintsLocalMinTopUnit, _defaultUnit);
            var centerAndRightMetadataDifference = 0d;
            if (mdConstraintsLocalMinTop > 0)
            {
                const double _offsetY = 7; // mm
                centerAndRightMetadataDifference = UnitConverter.Convert(_offsetY, LengthUnit.mm, _defaultUnit);
            }

            var numericalImageOffsetY = internalMeasurementStrips[0].Layout.OffsetY;
            var numericalImageOffsetYUnit = internalMeasurementStrips[0].Layout.GetLayoutUnit(_unitList);
            var internalMeasurementImageOffsetY = UnitConverter.Convert(numericalImageOffsetY, numericalImageOffsetYUnit, _defaultUnit);

            var roundingOffset = UnitConverter.Convert(0.5, LengthUnit.mm, _defaultUnit);
            return RectUtil.GetRectInt(mdConstraintsLocalMinTop - internalMeasurementImageOffsetY + centerAndRightMetadataDifference + roundingOffset);
        }

        /// <summary>
        /// Collects the frame's direct children that are active strips and report MeasureInternal
        /// as true.
        /// </summary>
        private List<IStrip> GetActiveInternalImageStrips(IFrame frame)
        {
            var result = new List<IStrip>();

            foreach (IJobElement child in frame.ReadOnlyChildsList)
            {
                if(child.Active && child is IStrip && (child as IMeasureInternal).MeasureInternal)
                {
                    result.Add(child as IStrip);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the index of the free area in which the frame's bottom would end highest, trying
        /// the unrotated size and, if allowed, the rotated size in each area. Areas starting right
        /// of MaxOffsetX are skipped, and -1 means no fit. Ties keep the earlier area and the
        /// unrotated size because only a strictly smaller bottom wins, and rotate is only written
        /// when a better candidate appears.
        /// </summary>
        private int SearchFreeArea(Guid frameID, ref bool rotate, Dictionary<Guid, RotationPositionItem> dictionary, bool rotationAllowed)
        {
            int pos = -1;
            double bottom = double.MaxValue;

            for (int i = 0; i < _freeArea.Count; i++)
            {
                if (_freeArea[i].X > dictionary[frameID].MaxOffsetX)
                {
                    // Free Area is not inside the printer's internal measurement device constraint -> skip it
                    continue;
                }

                Size firstRectSize = dictionary[frameID].FrameSize;
                if (_freeArea[i].Y < dictionary[frameID].MinOffsetY)
                {
                    // free area is lower then offsetY from the frame -> we need to increase the height from the area
                    firstRectSize = new Size(firstRectSize.Width, firstRectSize.Height + dictionary[frameID].MinOffsetY);
                }
                // Score is the area top plus the needed height. Example: area A at top 0 with
                // height 200 scores 200, area B at top 100 with height 80 scores 180, so B wins.
                double b = RectUtil.SizeFitInArea(firstRectSize, _freeArea[i]) ? (firstRectSize.Height + _freeArea[i].Top) : double.MaxValue;
                if (b != double.MaxValue && b < bottom)
                {
                    bottom = b;
                    pos = i;
                    rotate = false;
                }

                if (!rotationAllowed)
                {
                    // Print only unrotated images
                    continue;
                }

                Size secondRectSize = dictionary[frameID].FrameSizeRotated;
                if (_freeArea[i].Y < dictionary[frameID].MinOffsetYRotated)
                {
                    // free area is lower then offsetY from the frame -> we need to increase the height from the area
                    secondRectSize = new Size(secondRectSize.Width, secondRectSize.Height + dictionary[frameID].MinOffsetYRotated);
                }

                b = RectUtil.SizeFitInArea(secondRectSize, _freeArea[i]) ? (secondRectSize.Height + _freeArea[i].Top) : double.MaxValue;
                if (b != double.MaxValue && b < bottom)
                {
                    bottom = b;
                    pos = i;
                    rotate = true;
                }
            }

            return pos;
        }

        /// <summary>
        /// returns rectRotationOption that arise from the deviding visually of images in the recommendedOrientationList
        /// </summary>
        private RecRotation GetRecommendedRotation(Guid id, ref List<KeyValuePair<Guid, RecRotation>> list)
        {
            foreach (KeyValuePair<Guid, RecRotation> pair in list)
            {
                if (pair.Key == id)
                {
                    return pair.Value;
                }
            }
            list.Clear();
            return RecRotation.none;
        }

        /// <summary>
        /// Returns 1 minus the free space left above the open remainder, divided by the paper used
        /// so far. The used paper is the last area's width times its Y; the unused space is the sum
        /// of the areas of all other free rectangles. Example: last area width 1000 at Y 400 gives
        /// 400000; other free areas totalling 40000 give 0.9.
        /// </summary>
        private double GetPaperUsage(Rectangle currentUnionRect)
        {
            int lastIndex = _freeArea.Count - 1;
            double led = 0;
            for (int i = 0; i < lastIndex; i++)
            {
                led += RectUtil.GetRectDouble(_freeArea[i].Width) * RectUtil.GetRectDouble(_freeArea[i].Height);
            }

            double ledPaper = led;
            if (lastIndex > -1)
            {
                ledPaper = RectUtil.GetRectDouble(_freeArea[lastIndex].Width) * RectUtil.GetRectDouble(_freeArea[lastIndex].Y);
            }
            return 1.0d - (led / ledPaper);
        }

        /// <summary>
        /// Check operation info if canceled
        /// </summary>
        private void CheckOperationInfo(IImage image, double progress)
        {
            // Reports progress with the image name, or an empty text when the frame has no image;
            // a cancel request becomes JobElementOperationCanceledException.
            if (_operationInfo != null)
            {
                string processingText = String.Empty;
                if (image != null) { processingText = image.Name; }
                bool cancel = false;
                _operationInfo(progress, processingText, ref cancel);
                if (cancel)
                {
                    throw new JobElementOperationCanceledException();
                }
            }
        }
        
        /// <summary>
        /// Sets rotated from the image layout's Rotate option (Hor and MaxHor count as rotated,
        /// rot0 and Ver as not, other values leave the passed-in value), then decides per
        /// orientation mode whether to turn the item now and whether the area search may still flip
        /// it. Turning rotates the item and inverts rotated.
        /// </summary>
        private IQuarorioResult CheckOrientation(IFrame frame, ref bool rotated, RecRotation recRotation, ref Dictionary<Guid, RotationPositionItem> dictionary, ref bool allowRotation)
        {
            bool turnImage = false;

            switch (FrameUtil.GetImageFromFrame(frame).Layout.Rotate)
            {
                case RotationOption.rot0:
                    rotated = false;
                    break;
                case RotationOption.Hor:
                    rotated = true;
                    break;
                case RotationOption.Ver:
                    rotated = false;
                    break;
                case RotationOption.MaxHor:
                    rotated = true;
                    break;
                default:
                    // do nothing
                    break;
            }

            if (_orientation == ImageOrientation.ioNoRotate)
            {
                // No rotation allowed -> choose it unrotated
                turnImage = false;
                allowRotation = false;
            }
            else if (_orientation == ImageOrientation.ioReset)
            {
                // Rotation allowed -> rotate with recommended orientation list or chose it unrotated
                turnImage = rotated;
                allowRotation = false;
            }
            else if (_orientation == ImageOrientation.ioPortrait)
            {
                if (dictionary[frame.ID].ImageOrientation != Orientation.Vertical)
                {
                    // som rotation needed to make image portrait
                    turnImage = true;
                }
                allowRotation = false;
            }
            else if (_orientation == ImageOrientation.ioLandscape)
            {
                if (dictionary[frame.ID].ImageOrientation != Orientation.Horizontal)
                {
                    // som rotation needed to make image landscape
                    turnImage = true;
                }
                allowRotation = false;
            }
            else if (_orientation == ImageOrientation.ioAuto)
            {
                switch (recRotation)
                {
                    case RecRotation.none:
                        // Only here does allowRotation stay true, so the later area search may
                        // still flip the orientation chosen by FindOptimizedOrientation.
                        FindOptimizedOrientation(frame, ref turnImage, ref dictionary);
                        break;
                    case RecRotation.rot0:
                        turnImage = false;
                        allowRotation = false;
                        break;
                    case RecRotation.rot90:
                        turnImage = true;
                        allowRotation = false;
                        break;
                }
            }

            if (turnImage)
            {
                // rotate the frame
                dictionary[frame.ID].Rotate();
                rotated = !rotated;

                EnhancedPackingLogger.WriteDebugMessage("Performed Rotation");
                EnhancedPackingLogger.WriteDebugFrameSizes(dictionary[frame.ID].FrameSize, dictionary[frame.ID].FrameSizeRotated);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Chooses an orientation for ioAuto frames without a recommendation. It keeps the frame
        /// unrotated when its height exceeds the print width, rotates it when its width does, and
        /// keeps it unrotated when a non-last free area has exactly its height. Otherwise the two
        /// sizes' areas are compared, then their heights, and finally large unrotated frames are
        /// turned by RectUtil.IsLargeArea.
        /// </summary>
        private void FindOptimizedOrientation(IFrame frame, ref bool doRotation, ref Dictionary<Guid, RotationPositionItem> dictionary)
        {
            Size sizeUnRotated = dictionary[frame.ID].FrameSize;
            Size sizeRotated = dictionary[frame.ID].FrameSizeRotated;

            // check for that if we rotate to the width, the image will still fit into the print area
            if (sizeUnRotated.Height > _printArea.Width)
            {
                return;
            }

            ///if the image has the size of the layout, we must rotate it when it needs much more space when unrotated
            ///for example grayscaleramp: oversized image with deep scale, but no translation specified 
            if (sizeUnRotated.Width > _printArea.Width)
            {
                EnhancedPackingLogger.WriteDebugMessage("Auto rotate oversized frame to portrait.");
                doRotation = true;
                return;
            }

            // Check if a area exist where the image fits when rotated or not
            bool rotate = false;
            // The rotation result of this search is ignored; only the index is used, to find an
            // inner area matching the unrotated height.
            int unrotatedAreaIndex = SearchFreeArea(frame.ID, ref rotate, dictionary, true);
            bool isNotLastArea = unrotatedAreaIndex >= 0 && unrotatedAreaIndex != _freeArea.Count - 1;
            bool areaHasTheSameHeight = isNotLastArea && _freeArea[unrotatedAreaIndex].Height == sizeUnRotated.Height;
            if (isNotLastArea && areaHasTheSameHeight)
            {
                doRotation = false;
                return;
            }

            // These two names are paired with the opposite sizes: unrotatedArea is computed from
            // the rotated size and rotatedArea from the unrotated size.
            int unrotatedArea = sizeRotated.Width * sizeRotated.Height;
            int rotatedArea = sizeUnRotated.Width * sizeUnRotated.Height;

            double MIN_SIZE_DIFFERENCE_IN_PERCENT = 5;
            double differenceInPercent = RectUtil.GetDifferenceInPercent(sizeUnRotated, sizeRotated);
            
            // Try to rotate to a higher portrait page. TI mode, not the pretest mode.
            if (rotatedArea > unrotatedArea && differenceInPercent > MIN_SIZE_DIFFERENCE_IN_PERCENT)
            {
                doRotation = true;
            }
            // allow producing pages higher for space saving purpose. User can always switch on/off rotation manually.
            else if (rotatedArea < unrotatedArea && differenceInPercent > MIN_SIZE_DIFFERENCE_IN_PERCENT)
            {
                doRotation = false;
            }
            // If we have the same area size, rotates to the smaller height, if equale, rotate for saving paper
            else if (sizeUnRotated.Height > sizeRotated.Height)
            {
                doRotation = true;
            }
            else if (sizeUnRotated.Height < sizeRotated.Height)
            {
                doRotation = false;
            }
            else
            {
                doRotation = false;
            }

            // Rotate possibly large image to landscape. Fit to portrait wide rolls
            if (!doRotation)
            {
                if (RectUtil.IsLargeArea(sizeUnRotated.Width, sizeUnRotated.Height, _printArea.Width) == 1)
                {
                    EnhancedPackingLogger.WriteDebugMessage("Auto rotate large frame to landscape.");
                    doRotation = true;
                    return;
                }
            }
            else
            {
                EnhancedPackingLogger.WriteDebugMessage("Auto rotate to smaller size.");
            }
        }

        /// <summary>
        /// Returns true as soon as any child strip has Enable set, false for a frame without such a
        /// child.
        /// </summary>
        private bool HasEnabledStrips(IFrame frame)
        {
            foreach (IJobElement child in frame.ReadOnlyChildsList)
            {
                IStrip strip = child as IStrip;
                if (strip != null && strip.Enable) return true;
            }

            return false;
        }

        /// <summary>
        /// Looks among the areas before areaIndex for the first one whose bottom equals the current
        /// area's top, which starts within MaxOffsetX and is wide enough for one orientation. On
        /// success and after ValidateSinking it replaces areaIndex and doRotation through the
        /// references.
        /// </summary>
        private bool SinkRectangle(Guid frameID, ref Dictionary<Guid, RotationPositionItem> dictionary, ref int areaIndex, ref bool doRotation, bool rotationAllowed)
        {
            // init
            RotationPositionItem frame = dictionary[frameID];
            int bestArea = -1;
            bool bestRotation = doRotation;
            int bottomOfCurrent = _freeArea[areaIndex].Top;

            // start search from first to current free area
            for (int i = 0; i < areaIndex; i++)
            {
                if (_freeArea[i].X > frame.MaxOffsetX)
                {
                    // Free Area is not inside the printer's internal measurement device constraint -> skip it
                    continue;
                }

                // search lowest of all free area
                if (bottomOfCurrent != _freeArea[i].Bottom)
                {
                    continue;
                }

                if (rotationAllowed)
                {
                    // Width left over for each orientation; a negative value means that
                    // orientation does not fit. Example: area width 400, unrotated width 300 and
                    // rotated width 350 leave 100 and 50, so the rotated one is chosen; equal
                    // leftovers also pick rotated.
                    int unrotatedRatioDiff = _freeArea[i].Width - frame.FrameSize.Width;
                    int rotatedRatioDiff = _freeArea[i].Width - frame.FrameSizeRotated.Width;
                    if (unrotatedRatioDiff < 0 && rotatedRatioDiff < 0)
                    {
                        continue;
                    }
                    if (unrotatedRatioDiff < 0)
                    {
                        bestRotation = true;
                    }
                    else if (rotatedRatioDiff < 0)
                    {
                        bestRotation = false;
                    }
                    // The unrotated fits better
                    else if (unrotatedRatioDiff < rotatedRatioDiff)
                    {
                        bestRotation = false;
                    }
                    // The rotated fits better
                    else
                    {
                        bestRotation = true;
                    }
                }
                else
                {
                    if (_freeArea[i].Width - frame.FrameSize.Width < 0)
                    {
                        continue;
                    }
                    bestRotation = false;
                }

                bestArea = i;
                break;
            }

            // no sinkable area found
            if (bestArea == -1)
            {
                return false;
            }

            // check for sinking
            if (!ValidateSinking(frame, areaIndex, ref bestArea, doRotation, ref bestRotation))
            {
                return false;
            }

            // set currentRectangle to best found
            areaIndex = bestArea;
            doRotation = bestRotation;

            return true;
        }

        /// <summary>
        /// check if areaToBeSink is still higher than current free area
        /// </summary>
        private bool ValidateSinking(RotationPositionItem rotationPositionItem, int unsinkedAreaIndex, ref int sinkedAreaIndex, bool unsinkedDoRotation, ref bool sinkedDoRotation)
        {
            if (unsinkedAreaIndex == sinkedAreaIndex)
            {
                return true;
            }
            if (unsinkedDoRotation == sinkedDoRotation)
            {
                return true;
            }
            switch (_orientation)
            {
                case ImageOrientation.ioLandscape:
                case ImageOrientation.ioPortrait:
                case ImageOrientation.ioReset:
                case ImageOrientation.ioNoRotate:
                    if (sinkedDoRotation == true)
                    {
                        return false;
                    }
                    break;
                case ImageOrientation.ioAuto:
                default:
                    // this is alright
                    break;
            }

            int bottomOfCurrent = GetBottom(rotationPositionItem, unsinkedAreaIndex, unsinkedDoRotation);
            int bottomOfSinked = GetBottom(rotationPositionItem, sinkedAreaIndex, sinkedDoRotation);
            // A sink that would end lower than staying in the original area is refused.
            if (bottomOfSinked > bottomOfCurrent)
            {
                EnhancedPackingLogger.WriteDebugMessage(
                    "Sinked frame bottom is lower than unsiked frame bottom -> so don't perform sinking");
                return false;
            }
            int rightOfSinked = GetRight(rotationPositionItem, sinkedAreaIndex, sinkedDoRotation);
            // Refused when the sunk frame would stick out beyond the print area width.
            if (rightOfSinked > _printArea.Width)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Bottom the item would reach in the given area: area top plus the height of the chosen
        /// rectangle of the item.
        /// </summary>
        private int GetBottom(RotationPositionItem rotationPositionItem, int areaIndex, bool doRotation)
        {
            Rectangle sinkArea = _freeArea[areaIndex];
            int rectHeight = rotationPositionItem.FrameRectangle.Height;
            if (doRotation)
            {
                rectHeight = rotationPositionItem.FrameRectangleRotated.Height;
            }
            return sinkArea.Top + rectHeight;
        }

        /// <summary>
        /// Right edge the item would reach in the given area: area left plus the width of the
        /// chosen rectangle.
        /// </summary>
        private int GetRight(RotationPositionItem rotationPositionItem, int areaIndex, bool doRotation)
        {
            Rectangle sinkArea = _freeArea[areaIndex];
            int rectWidth = rotationPositionItem.FrameRectangle.Width;
            if (doRotation)
            {
                rectWidth = rotationPositionItem.FrameRectangleRotated.Width;
            }
            return sinkArea.Location.X + rectWidth;
        }

        /// <summary>
        /// Reshapes the free areas after a frame was sunk into the higher area foundIndex and
        /// reaches down into the last area lastArea. The target area gets the frame's height, the
        /// last area is moved down by the overhang, and the strips left and right of the frame in
        /// the overhang are inserted after foundIndex. It returns true in every case.
        /// </summary>
        private bool ComputeFreeAreas(Guid frameID, ref Dictionary<Guid, RotationPositionItem> dictionary, int lastArea, int foundIndex)
        {
            if (lastArea < 0)
            {
                lastArea = foundIndex;
            }

            RotationPositionItem frame = dictionary[frameID];
            Rectangle horizontalRect = Rectangle.Empty;
            Rectangle firstVerticalRec = Rectangle.Empty;
            Rectangle verticalRect = Rectangle.Empty;
            Rectangle lastVerticalRect = Rectangle.Empty;

            // Overhang height is the frame height minus the target area's height. Example: target
            // (200,0,300,100), last area (0,100,1000,900) and frame height 150 give overhang 50,
            // left strip (0,100,200,50), right strip (500,100,500,50), last area (0,150,1000,850)
            // and target (200,0,300,150).
            int newWidth = _freeArea[foundIndex].X;
            int newHeight = frame.FrameSize.Height - _freeArea[foundIndex].Height;
            firstVerticalRec = new Rectangle(0, _freeArea[lastArea].Y, newWidth, newHeight);

            newWidth = _freeArea[foundIndex].X + _freeArea[foundIndex].Width;
            int newRectWidth = _freeArea[lastArea].Width - newWidth;
            lastVerticalRect = new Rectangle(newWidth, _freeArea[lastArea].Y, newRectWidth, newHeight);

            horizontalRect = _freeArea[lastArea];
            horizontalRect.Y = _freeArea[foundIndex].Y + frame.FrameSize.Height;
            horizontalRect.Height = _freeArea[lastArea].Height - newHeight;

            verticalRect = _freeArea[foundIndex];
            verticalRect.Height = frame.FrameSize.Height;

            // The reshaped last area stays at its index; the inserts below lie after foundIndex,
            // which is before it, so it moves back and remains the last entry.
            _freeArea[lastArea] = horizontalRect;
            EnhancedPackingLogger.WriteDebugMessage("Change free area at index " + lastArea.ToString() +
                "(" + horizontalRect.ToString() + ")");

            _freeArea[foundIndex] = verticalRect;
            EnhancedPackingLogger.WriteDebugMessage("Change free area in " + foundIndex.ToString() +
                "(" + verticalRect.ToString() + ")");
            if ((lastVerticalRect.Width > 0) && (lastVerticalRect.Height > 0))
            {
                EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + (foundIndex + 1).ToString() +
                    "(" + lastVerticalRect.ToString() + ")");
                _freeArea.Insert(foundIndex + 1, lastVerticalRect);
            }
            if ((firstVerticalRec.Width > 0) && (firstVerticalRec.Height > 0))
            {
                EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + (foundIndex + 1).ToString() +
                    "(" + firstVerticalRec.ToString() + ")");
                // Inserted after the right strip at the same index, so the left strip ends up
                // first.
                _freeArea.Insert(foundIndex + 1, firstVerticalRec);
            }
            return true;
        }

        /// <summary>
        /// Removes the used area, then lets the cutting-optimization variant insert the leftover
        /// pieces. After the removal, index equals the list count exactly when the used area was
        /// the last, open one, which is how the variants below tell the two cases apart.
        /// </summary>
        private void AddFreeFrameArea(Rectangle frameRect, Rectangle frameArea, int index)
        {
            Trace.WriteLineIf((index > _freeArea.Count), ToString() + "AddFreeFrameArea");
            if (index <= _freeArea.Count)
            {
                _freeArea.RemoveAt(index);
            }
            else
            {
                return;
            }
            switch (_cuttingOptimization)
            {
                case CuttingOptimization.BothCut:
                    CutUpFreeAreaForBoth(ref frameRect, ref frameArea, index);
                    break;
                case CuttingOptimization.VerticalCut:
                    CutUpFreeAreaForVertical(ref frameRect, ref frameArea, index);
                    break;
                case CuttingOptimization.HorizontalCut:
                    CutUpFreeAreaForHorizontal(ref frameRect, ref frameArea, index);
                    break;
                default:
                    CutUpFreeArea(ref frameRect, ref frameArea, index);
                    break;
            }
        }

        /// <summary>
        /// Splitting without cutting optimization. For the last area it adds the full-width piece
        /// below the frame plus the piece right of the frame with the frame's height, the latter
        /// possibly merged into an area above it. For an inner area only the right piece is kept.
        /// Example: area (0,0,1000,1000) and frame 300 by 200 give [(300,0,700,200),
        /// (0,200,1000,800)].
        /// </summary>
        private void CutUpFreeArea(ref Rectangle frameRect, ref Rectangle frameArea, int index)
        {
            if (index >= _freeArea.Count)
            {
                Rectangle horizontalAccessArea = new Rectangle(frameArea.X, frameArea.Y + frameRect.Height, frameArea.Width, frameArea.Height - frameRect.Height);
                if (horizontalAccessArea.Height > 0)
                {
                    // With the last area used, start equals the list count and the piece is
                    // appended, so the open remainder stays last.
                    int pos = GetIndexOfLastUpperArea(index, horizontalAccessArea);
                    _freeArea.Insert(pos, horizontalAccessArea);
                    EnhancedPackingLogger.WriteDebugMessage("Added free area at index " + pos.ToString() +
                                    "(" + horizontalAccessArea.ToString() + ")");
                }
            }
            Rectangle verticalAccessArea = new Rectangle(frameArea.X + frameRect.Width, frameArea.Y, frameArea.Width - frameRect.Width, frameRect.Height);
            if (verticalAccessArea.Width > 0)
            {
                MergeHorizontalArea(verticalAccessArea, frameArea, frameRect, index);
            }
        }

        /// <summary>
        /// Horizontal cuts. From the last area it inserts the full-width piece below the frame and
        /// then the frame-height piece right of it, both at index, so the right piece comes first.
        /// From an inner area only the right piece over the area's full height is kept.
        /// </summary>
        private void CutUpFreeAreaForHorizontal(ref Rectangle frameRect, ref Rectangle frameArea, int index)
        {
            if (index >= _freeArea.Count)
            {

                Rectangle horizontalAccessArea = new Rectangle(frameArea.X, frameArea.Y + frameRect.Height, frameArea.Width, frameArea.Height - frameRect.Height);
                if (horizontalAccessArea.Height > 0)
                {
                    _freeArea.Insert(index, horizontalAccessArea);
                    EnhancedPackingLogger.WriteDebugMessage("Added free area at index " + index.ToString() +
                                    "(" + horizontalAccessArea.ToString() + ")");
                }
                Rectangle verticalAccessArea = new Rectangle(frameArea.X + frameRect.Width, frameArea.Y, frameArea.Width - frameRect.Width, frameRect.Height);
                if (verticalAccessArea.Width > 0)
                {
                    _freeArea.Insert(index, verticalAccessArea);
                    EnhancedPackingLogger.WriteDebugMessage("Added free area at index " + index.ToString() +
                                    "(" + verticalAccessArea.ToString() + ")");
                }
                return;
            }

            Rectangle accessArea = new Rectangle(frameArea.X + frameRect.Width, frameArea.Y, frameArea.Width - frameRect.Width, frameArea.Height);
            if (accessArea.Width > 0)
            {
                _freeArea.Insert(index, accessArea);
                EnhancedPackingLogger.WriteDebugMessage("Added free area at index " + index.ToString() +
                    "(" + accessArea.ToString() + ")");
            }
        }

        /// <summary>
        /// Vertical cuts. From the last area it inserts the full-height piece right of the frame
        /// and then the frame-width piece below it, both at index, so the piece below comes first
        /// and the right piece is last. From an inner area only the full-width piece below the
        /// frame is kept.
        /// </summary>
        private void CutUpFreeAreaForVertical(ref Rectangle frameRect, ref Rectangle frameArea, int index)
        {

            if (index >= _freeArea.Count)
            {

                Rectangle verticalAccessArea = new Rectangle(frameArea.X + frameRect.Width, frameArea.Y, frameArea.Width - frameRect.Width, frameArea.Height);
                if (verticalAccessArea.Width > 0)
                {
                    EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + index.ToString() +
                                    "(" + verticalAccessArea.ToString() + ")");
                    _freeArea.Insert(index, verticalAccessArea);
                }
                Rectangle horizontalAccessArea = new Rectangle(frameArea.X, frameArea.Y + frameRect.Height, frameRect.Width, frameArea.Height - frameRect.Height);
                if (horizontalAccessArea.Height > 0)
                {
                    _freeArea.Insert(index, horizontalAccessArea);
                    EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + index.ToString() +
                                    "(" + horizontalAccessArea.ToString() + ")");
                }
                return;
            }
            Rectangle newFreeArea = new Rectangle(frameArea.X, frameArea.Y + frameRect.Height, frameArea.Width, frameArea.Height - frameRect.Height);
            if (newFreeArea.Height > 0)
            {
                _freeArea.Insert(index, newFreeArea);
                EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + index.ToString() +
                                    "(" + newFreeArea.ToString() + ")");
            }
        }

        /// <summary>
        /// Cuts in both directions. For an inner area it keeps the right rest when the area is as
        /// wide as the last area, otherwise the rest below when it is as tall, and then splits
        /// other free areas sharing the used area's row or column at the frame's height or width.
        /// For the last area it inserts three pieces, ending in the order below the frame, right of
        /// the frame, and the lower-right corner.
        /// </summary>
        private void CutUpFreeAreaForBoth(ref Rectangle frameRect, ref Rectangle frameArea, int index)
        {
            if (index < _freeArea.Count)
            {
                bool checkRest = false;

                if (frameArea.Width == _freeArea[_freeArea.Count - 1].Width)
                {
                    Rectangle verticalRest = new Rectangle(frameArea.X + frameRect.Width, frameArea.Y, frameArea.Width - frameRect.Width, frameArea.Height);
                    if (verticalRest.Width > 0)
                    {
                        _freeArea.Insert(index, verticalRest);
                        EnhancedPackingLogger.WriteDebugMessage("Added free area at index " + index.ToString() +
                                    "(" + verticalRest.ToString() + ")");
                    }
                }
                else if (frameArea.Height == _freeArea[_freeArea.Count - 1].Height)
                {
                    Rectangle horizontalRest = new Rectangle(frameArea.X, frameArea.Y + frameRect.Height, frameArea.Width, frameArea.Height - frameRect.Height);
                    if (horizontalRest.Height > 0)
                    {
                        _freeArea.Insert(index, horizontalRest);
                        EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + index.ToString() +
                                    "(" + horizontalRest.ToString() + ")");
                    }
                }
                else
                {
                    checkRest = true;
                }

                if (!checkRest)
                {
                    for (int i = 0; i < _freeArea.Count; i++)
                    {
                        // An area in the same row with the same height is cut at the frame's
                        // height, keeping its lower part as a new entry right after it.
                        if ((_freeArea[i].Y == frameArea.Y) && (_freeArea[i].Height == frameArea.Height) && (_freeArea[i].Width != frameArea.Width - frameRect.Width))
                        {
                            Rectangle old = _freeArea[i];
                            _freeArea[i] = new Rectangle(old.X, old.Y, old.Width, frameRect.Height);

                            Rectangle newRect = new Rectangle(old.X, old.Y + frameRect.Height, old.Width, old.Height - frameRect.Height);
                            if (newRect.Height > 0)
                            {
                                _freeArea.Insert(i + 1, newRect);
                            }
                            continue;
                        }
                        // An area in the same column with the same width is cut at the frame's
                        // width, keeping its right part as a new entry right after it.
                        if ((_freeArea[i].X == frameArea.X) && (_freeArea[i].Width == frameArea.Width) && (_freeArea[i].Height != frameArea.Height - frameRect.Height))
                        {
                            Rectangle old = _freeArea[i];
                            _freeArea[i] = new Rectangle(old.X, old.Y, frameRect.Width, old.Height);

                            Rectangle newRect = new Rectangle(old.X + frameRect.Width, old.Y, old.Width - frameRect.Width, old.Height);
                            if (newRect.Width > 0)
                            {
                                _freeArea.Insert(i + 1, newRect);
                            }
                        }
                    }
                }
            }
            else
            {
                Rectangle horizontalAccessArea = new Rectangle(frameArea.X + frameRect.Width, frameArea.Y + frameRect.Height, frameArea.Width - frameRect.Width, frameArea.Height - frameRect.Height);
                if (horizontalAccessArea.Width > 0)
                {
                    EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + index.ToString() +
                                    "(" + horizontalAccessArea.ToString() + ")");
                    _freeArea.Insert(index, horizontalAccessArea);
                }

                Rectangle verticalAccessArea = new Rectangle(frameArea.X + frameRect.Width, frameArea.Y, frameArea.Width - frameRect.Width, frameRect.Height);
                if (verticalAccessArea.Width > 0)
                {
                    EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + index.ToString() +
                                    "(" + verticalAccessArea.ToString() + ")");
                    _freeArea.Insert(index, verticalAccessArea);
                }

                Rectangle horizontalAccessArea1 = new Rectangle(frameArea.X, frameArea.Y + frameRect.Height, frameRect.Width, frameArea.Height - frameRect.Height);
                if (horizontalAccessArea1.Height > 0)
                {
                    _freeArea.Insert(index, horizontalAccessArea1);
                    EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + index.ToString() +
                                    "(" + horizontalAccessArea1.ToString() + ")");
                }
            }
        }

        /// <summary>
        /// Returns the first index from start whose area lies lower than the given rectangle, start
        /// itself when it equals the list count, or 0 when only one area exists. If none is lower
        /// it traces an error and returns start.
        /// </summary>
        private int GetIndexOfLastUpperArea(int start, Rectangle verticalRect)
        {
            if (start == _freeArea.Count)
            {
                return start;
            }
            if (_freeArea.Count == 1)
            {
                return 0;
            }
            for (int i = start; i < _freeArea.Count; i++)
            {
                if (_freeArea[i].Y > verticalRect.Y)
                {
                    return i;
                }
            }
            
            Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "GetIndexOfLastUpperArea", "EnhancedPacking: failed to get a upper free area."));
            return start;
        }

        /// <summary>
        /// Tries to join the piece with a free area whose bottom touches the piece's top, whose
        /// width is at most 5000 below the piece's width and which shares a left or right edge with
        /// it. A merge that would shrink the existing area is skipped; the first accepted merge
        /// replaces that area and returns. Without any merge the piece is inserted at index.
        /// </summary>
        private void MergeHorizontalArea(Rectangle horizontalRect, Rectangle frameArea, Rectangle frameRect, int index)
        {
            int bottom = horizontalRect.Top;
            int maxMergeDif = 5000;
            for (int i = 0; i < _freeArea.Count; i++)
            {
                if (bottom == _freeArea[i].Bottom)
                {
                    if (horizontalRect.Width - _freeArea[i].Width <= maxMergeDif)
                    {
                        Rectangle mergedRect, remainRect;
                        // Example: existing (300,0,700,200) and piece (300,200,700,100) share both
                        // edges, so the union (300,0,700,300) replaces the existing area.
                        if (GetMergedRects(_freeArea[i], horizontalRect, out mergedRect, out remainRect))
                        {
                            double r1 = (double)mergedRect.Height * (double)mergedRect.Width;
                            double r2 = (double)_freeArea[i].Height * (double)_freeArea[i].Width;
                            if (r1 < r2) continue;

                            // A leftover strip from unequal widths stays at i and the merged
                            // rectangle goes right after it.
                            if (remainRect.Width > 0)  // remain bigger difference
                            {
                                _freeArea[i] = remainRect;
                                EnhancedPackingLogger.WriteDebugMessage("Merge: Change free area at index " + i.ToString() +
                                    "(" + remainRect.ToString() + ")");
                                _freeArea.Insert(i + 1, mergedRect);
                                EnhancedPackingLogger.WriteDebugMessage("Merge: Added free area at index " + (i + 1).ToString() +
                                                    "(" + mergedRect.ToString() + ")");
                            }
                            else
                            {
                                _freeArea[i] = mergedRect;
                                EnhancedPackingLogger.WriteDebugMessage("Merge: Change free area at index " + i.ToString() +
                                                    "(" + mergedRect.ToString() + ")");
                            }
                            return;
                        }
                    }
                }
            }
            if (horizontalRect.Width > 0)
            {
                _freeArea.Insert(index, horizontalRect);
                EnhancedPackingLogger.WriteDebugMessage("Added free area at index " + index.ToString() +
                                    "(" + horizontalRect.ToString() + ")");
            }
        }
        /// <summary>
        /// Joins two vertically touching rectangles along a shared left or right edge. Equal both
        /// edges gives their union. With a shared edge only, the merged part takes the narrower
        /// width and the summed heights from the upper top, and the part of the wider one beyond it
        /// is returned as remainder. Without a shared edge it returns false with empty rectangles.
        /// </summary>
        private static bool GetMergedRects(Rectangle rect1, Rectangle rect2, out Rectangle mergedRect, out Rectangle remainRect)
        {
            if (rect1.X == rect2.X && rect1.Right == rect2.Right)// Equal Width
            {
                mergedRect = Rectangle.Union(rect1, rect2);
                remainRect = new Rectangle();
            }
            else if (rect1.X == rect2.X)  // Equal Left
            {
                // Here leftBigRect holds the narrower rectangle. Example: (0,0,400,100) and
                // (0,100,300,50) merge to (0,0,300,150) with remainder (300,0,100,100).
                Rectangle leftBigRect = rect1.Width < rect2.Width ? rect1 : rect2;
                Rectangle rightBigRect = rect1.Width > rect2.Width ? rect1 : rect2;

                Rectangle topRect = rect1.Y < rect2.Y ? rect1 : rect2;

                mergedRect = new Rectangle(rect1.X, topRect.Y, leftBigRect.Width, rect1.Height + rect2.Height);
                remainRect = new Rectangle(leftBigRect.X + leftBigRect.Width, rightBigRect.Y,
                    rightBigRect.Width - leftBigRect.Width, rightBigRect.Height);
            }
            else if (rect1.Right == rect2.Right)  // Equal Right
            {
                // Here leftBigRect holds the rectangle starting further left, the wider one.
                // Example: (0,0,400,100) and (100,100,300,50) merge to (100,0,300,150) with
                // remainder (0,0,100,100).
                Rectangle leftBigRect = rect1.Left < rect2.Left ? rect1 : rect2;
                Rectangle rightBigRect = rect1.Left > rect2.Left ? rect1 : rect2;

                Rectangle topRect = rect1.Y < rect2.Y ? rect1 : rect2;

                mergedRect = new Rectangle(rightBigRect.X, topRect.Y, rightBigRect.Width, rect1.Height + rect2.Height);
                remainRect = new Rectangle(leftBigRect.X, leftBigRect.Y, leftBigRect.Width - rightBigRect.Width, leftBigRect.Height);
            }
            else
            {
                mergedRect = new Rectangle();
                remainRect = new Rectangle();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds or overwrites both rectangles for the frame, so packing the same frame again keeps
        /// only the latest placement.
        /// </summary>
        private void SaveFrameRects(Guid id, Rectangle frameRect, Rectangle rotFrameRect)
        {
            if (_frameRects.ContainsKey(id))
            {
                _frameRects[id] = frameRect;
            }
            else
            {
                _frameRects.Add(id, frameRect);
            }
            if (_rotFrameRects.ContainsKey(id))
            {
                _rotFrameRects[id] = rotFrameRect;
            }
            else
            {
                _rotFrameRects.Add(id, rotFrameRect);
            }
        }

        /// <summary>
        /// Returns the saved rectangles for the frame. If either is missing or empty, both are read
        /// afresh from the layout sizes, which carry no placement position and no frame spacing; a
        /// read failure is only traced.
        /// </summary>
        private void GetFrameRects(IFrame frame, out Rectangle frameRect, out Rectangle rotFrameRect)
        {
            frameRect = Rectangle.Empty;
            rotFrameRect = Rectangle.Empty;

            if (_frameRects.ContainsKey(frame.ID))
            {
                frameRect = _frameRects[frame.ID];
            }
            if (_rotFrameRects.ContainsKey(frame.ID))
            {
                rotFrameRect = _rotFrameRects[frame.ID];
            }
            if (frameRect == Rectangle.Empty || rotFrameRect == Rectangle.Empty)
            {
                IQuarorioResult result = EnhancedPackingHelper.GetLayoutSizeRectangles(frame,
                    ref frameRect,
                    ref rotFrameRect,
                    _defaultUnit);
                if (!result.Succeeded)
                {
                    Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "GetFrameRects", "Unable to read rotated layout size."));
                }
            }
        }
    }
}
