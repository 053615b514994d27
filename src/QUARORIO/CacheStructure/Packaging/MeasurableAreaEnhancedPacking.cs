/*
 * Places image frames on a print area using free-rectangle packing, and keeps each frame where a
 * printer's internal measurement device can reach its strips. PackFrames builds one
 * RotationPositionItem per image frame. The item holds the padded size, the rotated size, and the
 * largest X and smallest Y offsets allowed by the frame's active internal measurement strips.
 * PackFramesInternal then resets the free areas through Init, sorts the frames with the comparer
 * and places them one at a time: pick an orientation, search the best-fitting free rectangle,
 * possibly sink the frame into a gap directly above the last free rectangle, and split the chosen
 * rectangle. Offsets and rotations are written back to the frames only when packing succeeds,
 * while ShiftFrame separately clamps a single frame into its allowed range.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using IPrinterInternalMeasurementDeviceConstraints = QUARORIO.Printers.IntegratedMeasurementDevices.IPrinterInternalMeasurementDeviceConstraints;
using QUARORIO.CPTypes.StaticFct;


namespace QUARORIO.CacheStructure.Packaging
{
	public class MeasurableAreaEnhancedPacking : IEnhancedPacking, IMeasurableAreaSimplePacking
	{
		protected Point _nextFramePosition;
		protected Rectangle _printArea;
		protected Point _frameDistance;

		protected LengthUnit _defaultUnit;
		protected Dictionary<LengthUnit, Guid> _unitList;

		/// <summary>
		/// Free rectangles still available for placement. Init seeds the list with one rectangle,
		/// and each placement removes the used rectangle and inserts its leftovers. SinkRectangle,
		/// FindOptimizedOrientation and GetPaperUsage treat the last entry as the open area below
		/// the frames placed so far.
		/// </summary>
		protected List<Rectangle> _freeArea;
		protected ImageOrientation _orientation;
		/// <summary>
		/// Starts true and Init forces it back to true in auto mode; PackFramesInternal hands it to
		/// the comparer extension before sorting.
		/// </summary>
		protected bool _rotateLargeImages = true;
		protected SetInfoDelegate _operationInfo;

		/// <summary>
		/// When set, PackFrameInternal refuses any free rectangle that does not start at Y 0 and
		/// returns a Nesting_IncludingDropping warning instead of placing the frame.
		/// </summary>
		protected bool _noVerticalTranslationAllowed;
		/// <summary>
		/// Only consulted together with NoVerticalTranslationAllowed; values below 100 cap the X at
		/// which a free rectangle may start, as a percentage of the print area's right edge.
		/// </summary>
		protected int _percentageOfWidthFreeForUse = 100;

		/// <summary>
		/// Last placed rectangles per frame ID, unrotated and rotated, at the frame's final
		/// position; written by SaveFrameRects, read by GetFrameRects and cleared by Init.
		/// </summary>
		private Dictionary<Guid, Rectangle> _frameRects;
		private Dictionary<Guid, Rectangle> _rotFrameRects;

		/// <summary>
		/// Orders the frames before placement. A null comparer only produces a trace line, and
		/// List.Sort then falls back to Comparer&lt;IJobElement&gt;.Default.
		/// </summary>
		protected System.Collections.Generic.IComparer<IJobElement> _comparer;
		protected IPrinterInternalMeasurementDeviceConstraints _measurableAreaConstraints;

		/// <summary>
		/// Full packer for PackFrames; the constructor it calls runs Init, so the free area is
		/// ready at once.
		/// </summary>
		public static IEnhancedPacking Create(Rectangle printArea, Point frameDistance, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, System.Collections.Generic.IComparer<IJobElement> comparer, IPrinterInternalMeasurementDeviceConstraints measurableAreaConstraints)
		{
			return new MeasurableAreaEnhancedPacking(printArea, frameDistance, defaultUnit, unitList, comparer, measurableAreaConstraints);
		}

		/// <summary>
		/// Packer for ShiftFrame: print area, frame distance and comparer stay at their defaults
		/// and Init is not run.
		/// </summary>
		public static IMeasurableAreaSimplePacking Create(LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, IPrinterInternalMeasurementDeviceConstraints measurableAreaConstraints)
		{
			return new MeasurableAreaEnhancedPacking(defaultUnit, unitList, measurableAreaConstraints);
		}

		public SetInfoDelegate OperationInfo
		{
			get { return _operationInfo; }
			set { _operationInfo = value; }
		}

		public virtual ImageOrientation ImageOrientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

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
		
		public MeasurableAreaEnhancedPacking(Rectangle printArea, Point frameDistance, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, System.Collections.Generic.IComparer<IJobElement> comparer, IPrinterInternalMeasurementDeviceConstraints measurableAreaConstraints)
		{
			_printArea = printArea;
			_frameDistance = frameDistance;
			_defaultUnit = defaultUnit;
			_unitList = unitList;
			_comparer = comparer;
			_measurableAreaConstraints = measurableAreaConstraints;
			// Init must run after the fields above, because it builds the first free rectangle
			// from _printArea and _frameDistance.
			Init();
		}

		/// <summary>
		/// Leaves _freeArea and the frame-rect dictionaries null until Init runs, which
		/// PackFramesInternal does on every call; ShiftFrame needs only the fields set here, and
		/// the default zero frame distance pads each size by 1.
		/// </summary>
		public MeasurableAreaEnhancedPacking(LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, IPrinterInternalMeasurementDeviceConstraints measurableAreaConstraints)
		{
			_defaultUnit = defaultUnit;
			_unitList = unitList;
			_measurableAreaConstraints = measurableAreaConstraints;
		}

		/// <summary>
		/// Resets all packing state so each packing run starts from an empty print area.
		/// </summary>
		public void Init()
		{
			_nextFramePosition = new Point(0, 0);
			_freeArea = new List<Rectangle>();
			Rectangle first = new Rectangle(_printArea.Location, _printArea.Size);
			// The first free rectangle is enlarged by the frame distance because
			// CreateRotationPositionItem pads every frame size by that distance; without this, a
			// frame touching the right or bottom edge would be rejected for its padding. Example:
			// print area 1000 x 2000 with distance (10, 10) gives a free rectangle 1010 x 2010.
			first.Width += _frameDistance.X;
			first.Height += _frameDistance.Y;
			_freeArea.Add(first);
			_frameRects = new Dictionary<Guid, Rectangle>();
			_rotFrameRects = new Dictionary<Guid, Rectangle>();
			if (_orientation == ImageOrientation.ioAuto)
			{
				//Force frames to be rotated if too large
				_rotateLargeImages = true;
			}
		}


		/// <summary>
		/// Validates and measures all image frames, packs them, and only on success writes the
		/// computed positions and rotations back to the frame layouts, so a failed packing leaves
		/// each frame's layout untouched. Elements that are not image frames are ignored
		/// throughout, and currentUnionRect receives the union of the placed rectangles.
		/// </summary>
		public IQuarorioResult PackFrames(IList<IJobElement> jobElementIList, ref Rectangle currentUnionRect)
		{
			// Union of the frames' positions before packing; it is only used to report the
			// previous extent when packing fails.
			Rectangle packRect = FrameUtil.GetImageFrameUnion(jobElementIList);

			EnhancedPackingLogger.WriteDebugMessage("FrameDistance: " + _frameDistance);

			Dictionary<Guid, RotationPositionItem> dictionary = new Dictionary<Guid, RotationPositionItem>();

			foreach (IJobElement element in jobElementIList)
			{
				if (element is IFrame frame && FrameUtil.IsImageFrame(frame))
				{
					if (String.IsNullOrEmpty(frame.SizeXml))
					{
						return QuarorioResultFactory.GetCustomError(string.Format("{0} page: {1}: {2}", FrameUtil.GetImageName(frame), FrameUtil.GetImagePageNo(frame), "Missing sizexml!"));
					}

					RotationPositionItem rotationPositionItem = CreateRotationPositionItem(frame);
					// Dictionary.Add throws ArgumentException if two image frames share an ID.
					dictionary.Add(frame.ID, rotationPositionItem);
				}
			}

			IQuarorioResult res = PackFramesInternal(jobElementIList, ref currentUnionRect, ref dictionary);
			if (!res.Succeeded)
			{
				// Mirrors the padding in CreateRotationPositionItem: the frame distance when
				// positive, otherwise 1.
				packRect.Width = _frameDistance.X > 0 ? packRect.Width + _frameDistance.X : packRect.Width + 1;
				packRect.Height = _frameDistance.Y > 0 ? packRect.Height + _frameDistance.Y : packRect.Height + 1;
				currentUnionRect = packRect;
				return res;
			}

			foreach (IJobElement element in jobElementIList)
			{
				if (element is IFrame frame && FrameUtil.IsImageFrame(frame))
				{
					// X and Y of the item are the placement chosen by PackFrameInternal, already
					// raised to MinOffsetY where needed.
					frame.Layout.OffsetX = RectUtil.GetRectDouble(dictionary[frame.ID].X);
					frame.Layout.OffsetY = RectUtil.GetRectDouble(dictionary[frame.ID].Y);
					// Rotation reflects the item's final state after CheckOrientation and any
					// later toggles; a rotation failure returns at once, leaving frames before it
					// already updated.
					if (dictionary[frame.ID].Rotation == RecRotation.rot90)
					{
						if (!FrameUtil.RotateFrame(frame))
						{
							return QuarorioResultFactory.GetCustomError(string.Format("{0} page: {1}: {2}", FrameUtil.GetImageName(frame), FrameUtil.GetImagePageNo(frame), "Unable to rotate image!"));
						}
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Moves the frame into the measurable area: raises OffsetY to the minimum offset
		/// and limits OffsetX to the maximum offset.
		/// </summary>
		public IQuarorioResult ShiftFrame(IFrame frame)
		{
			// The item is built fresh from the frame's current layout, so no prior packing run is
			// needed. Without active internal measurement strips the limits fall back to
			// int.MinValue and int.MaxValue.
			RotationPositionItem rotationPositionItem = CreateRotationPositionItem(frame);
			if (frame.Layout.OffsetY < RectUtil.GetRectDouble(rotationPositionItem.MinOffsetY))
			{
				frame.Layout.OffsetY = RectUtil.GetRectDouble(rotationPositionItem.MinOffsetY);
			}
			if (frame.Layout.OffsetX > RectUtil.GetRectDouble(rotationPositionItem.MaxOffsetX))
			{
				frame.Layout.OffsetX = RectUtil.GetRectDouble(rotationPositionItem.MaxOffsetX);
			}
			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Builds the packing record for one frame: the unrotated and rotated layout sizes in
		/// _defaultUnit, each padded by the frame distance, plus the image orientation and the
		/// offset limits from the frame's internal measurement strips.
		/// </summary>
		private RotationPositionItem CreateRotationPositionItem(IFrame frame)
		{
			Rectangle frameRect = Rectangle.Empty;
			Rectangle rotFrameRect = Rectangle.Empty;
			
			IQuarorioResult res = EnhancedPackingHelper.GetLayoutSizeRectangles(frame, ref frameRect, ref rotFrameRect, _defaultUnit);
			// A failed size lookup is only traced; packing continues with whatever rectangles the
			// helper left, which may be empty.
			if (!res.Succeeded)
			{
				Trace.TraceError(String.Format("Layout size error, frameRect.Width: {0}, frameRect.Height: {1}, rotFrameRect.Width: {2}, rotFrameRect.Height: {3}", frameRect.Width, frameRect.Height, rotFrameRect.Width, rotFrameRect.Height));
			}
			
			// Padding reserves the gap to the next frame on the right and below, and a
			// non-positive distance still pads by 1. Example: 500 x 300 with distance (10, 0)
			// becomes 510 x 301.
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

            Orientation orientation = FrameUtil.GetOrientationFromImage(frame);
			// Only active strips that measure internally constrain the position.
			List<IStrip> internalMeasurementStrips = GetActiveInternalImageStrips(frame);

			// Arguments evaluate left to right, so the max X calculation sorts the shared strip
			// list before the min Y calculation re-sorts it; each sorts for its own purpose, so
			// neither result depends on the other.
			return new RotationPositionItem(orientation, frameRect.Size, rotFrameRect.Size, CalculateMaxOffsetXRelatedToMeasurableArea(internalMeasurementStrips), CalculateMinOffsetYRelatedToMeasurableArea(internalMeasurementStrips));
		}

		/// <summary>
		/// Largest X offset at which the frame still fits the measurable area: the proof job's
		/// right limit minus the widest internal strip minus 7 mm, all in _defaultUnit. Example in
		/// mm: MaxRight 300 and strip width 50 give 300 - 50 - 7 = 243. Without strips the X offset
		/// is unlimited.
		/// </summary>
		private int CalculateMaxOffsetXRelatedToMeasurableArea(List<IStrip> internalMeasurementStrips)
		{
			if (internalMeasurementStrips.Count == 0)
			{
				return int.MaxValue;
			}

			//Sort strips by width to get the most right strip
			internalMeasurementStrips.Sort(
				(strip1, strip2) =>
				-strip1.Layout.Width.CompareTo(strip2.Layout.Width)
				);

			LengthUnit measurableAreaUnit = _measurableAreaConstraints.ProofJobLimits.Unit;
			double maxRightOfMeasurableArea = UnitConverter.Convert(_measurableAreaConstraints.ProofJobLimits.MaxRight, measurableAreaUnit, _defaultUnit);
			// The strip's own layout unit is looked up through _unitList, so the width is
			// converted into the same unit as the limit.
			LengthUnit internalMeasurementUnit = internalMeasurementStrips[0].Layout.GetLayoutUnit(_unitList);
			double internalMeasurementStripWidth = UnitConverter.Convert(internalMeasurementStrips[0].Layout.Width, internalMeasurementUnit, _defaultUnit);
			double rightClampingDistance = UnitConverter.Convert(7, LengthUnit.mm, _defaultUnit);

			return RectUtil.GetRectInt(maxRightOfMeasurableArea - internalMeasurementStripWidth - rightClampingDistance);
		}

		/// <summary>
		/// Smallest Y offset that brings the topmost internal strip below the measurable area's
		/// top. It is MinTop minus the strip's Y offset within the frame, plus 7 mm when MinTop is
		/// positive, plus 0.5 mm in every case. Example in mm: MinTop 20 and strip offset 5 give 20
		/// - 5 + 7 + 0.5 = 22.5 before conversion to int. Without strips there is no lower bound.
		/// </summary>
		private int CalculateMinOffsetYRelatedToMeasurableArea(List<IStrip> internalMeasurementStrips)
		{
			if (internalMeasurementStrips.Count == 0)
			{
				return int.MinValue;
			}

			//Sort strips by min offset to get the top most strip
			internalMeasurementStrips.Sort(
				(strip1, strip2) =>
				strip1.Layout.OffsetY.CompareTo(strip2.Layout.OffsetY)
				);

			double minTopOfMeasurableArea = UnitConverter.Convert(_measurableAreaConstraints.ProofJobLimits.MinTop, _measurableAreaConstraints.ProofJobLimits.Unit, _defaultUnit);
			double topClampingDistance = 0;
			if (minTopOfMeasurableArea > 0)
			{
				topClampingDistance = UnitConverter.Convert(7, LengthUnit.mm, _defaultUnit);
			}
			double topInternalMeasurementStripStart = UnitConverter.Convert(internalMeasurementStrips[0].Layout.OffsetY, internalMeasurementStrips[0].Layout.GetLayoutUnit(_unitList), _defaultUnit);
			double additionalTopTapeDistance = UnitConverter.Convert(0.5, LengthUnit.mm, _defaultUnit);

			return RectUtil.GetRectInt(minTopOfMeasurableArea - topInternalMeasurementStripStart + topClampingDistance + additionalTopTapeDistance);
		}

		/// <summary>
		/// Collects the direct children that are active strips with internal measurement switched
		/// on; each active strip child must implement IMeasureInternal, since the explicit cast
		/// throws InvalidCastException otherwise.
		/// </summary>
		private List<IStrip> GetActiveInternalImageStrips(IFrame frame)
		{
			List<IStrip> returnStrips = new List<IStrip>();
			foreach (IJobElement element in frame.ReadOnlyChildsList)
			{
				if (element.Active && element is IStrip strip && ((IMeasureInternal)strip).MeasureInternal)
				{
					returnStrips.Add(strip);
				}
			}

			return returnStrips;
		}

		/// <summary>
		/// Runs the placement loop over all elements. The dictionary must hold an item for every
		/// image frame, keyed by ID, and each item's X, Y and rotation are updated in place.
		/// </summary>
		private IQuarorioResult PackFramesInternal(IList<IJobElement> jobElementIList, ref Rectangle currentUnionRect, ref Dictionary<Guid, RotationPositionItem> dictionary)
		{
			DateTime startTime = DateTime.Now;
			EnhancedPackingLogger.WriteDebugMessage("############# Pack Frames #############");
			EnhancedPackingLogger.WriteDebugMessage(jobElementIList.Count + " Frames on print area: (" + (_printArea) + ")");
			// Clears the free areas and stored rectangles of any earlier run.
			Init();
			try
			{

			// The elements must come in a List<IJobElement>: the as-cast gives null for any other
			// IList, and the Sort below then throws NullReferenceException. Sorting is in place,
			// so the caller sees the new order.
			List<IJobElement> framesList = jobElementIList as List<IJobElement>;
			Trace.WriteLineIf(_comparer == null, "No comparer object available for packing of frames.");
			// A comparer that also implements IFrameCompareExtension receives the print width and
			// the rotation setting before sorting.
			IFrameCompareExtension comp = _comparer as IFrameCompareExtension;
			if (comp != null)
			{
				comp.MaxWidth = _printArea.Width;
				comp.WithRotation = _rotateLargeImages;
			}

				framesList.Sort(_comparer);
			EnhancedPackingLogger.WriteDebugSortedJobElements(framesList, _defaultUnit);

			IQuarorioResult res = QuarorioResultFactory.GetSuccess();

				List<KeyValuePair<Guid, RecRotation>> recommendedOrientationList = new List<KeyValuePair<Guid, RecRotation>>();
			// Precomputed rotations exist only in auto mode; otherwise the empty list makes
			// GetRecommendedRotation return none.
			if (_orientation == ImageOrientation.ioAuto)
			{
				recommendedOrientationList = EnhancedPackingHelper.GetRecommendedOrientation(framesList, _printArea, _defaultUnit, _frameDistance.X, _frameDistance.Y);
			}

			// Reported progress is the number of image frames handled before the current one,
			// divided by the count of all elements.
			double progress = 0;
			for (int i = 0; i < framesList.Count; ++i)
			{
				if (FrameUtil.IsImageFrame(framesList[i]))
				{
					CheckOperationInfo(FrameUtil.GetImageFromFrame(framesList[i]), progress / framesList.Count);
					progress++;
					RecRotation rec = GetRecommendedRotation(framesList[i].ID, ref recommendedOrientationList);

					// The first result that did not succeed stops the loop and is returned.
					res = PackFrameInternal(framesList[i] as IFrame, ref currentUnionRect, rec, ref dictionary);
					if (!res.Succeeded)
					{
						break;
					}
				}
			}
			TimeSpan ts = DateTime.Now - startTime;
			EnhancedPackingLogger.WriteDebugMessage("############# " + ts.TotalSeconds + " s #############");
			return res;
		}
			catch (Exception)
			{
				// Any exception reaches here, including JobElementOperationCanceledException from
				// CheckOperationInfo. The callback gets progress 1 with cancel set, errors from
				// that call are swallowed, and throw; rethrows the original exception with its
				// stack intact.
				bool cancel = true;
				try {
					if (_operationInfo != null) _operationInfo(1, String.Empty, ref cancel);// Trying to call the operation info, to stop the waiting-windows.
				}
				catch (Exception) { }
				throw;
			}
		}

		/// <summary>
		/// Places one frame: decides its orientation, finds a free rectangle, optionally sinks it,
		/// writes X and Y into its item, splits the used rectangle and returns a success carrying
		/// the paper usage. It returns a warning without placing when vertical translation is
		/// forbidden and the rectangle is unsuitable, and an error when no rectangle fits.
		/// </summary>
		private IQuarorioResult PackFrameInternal(IFrame frame, ref Rectangle currentUnionRect, RecRotation recRotation, ref Dictionary<Guid, RotationPositionItem> dictionary)
		{
			IQuarorioResult quarorioResult = QuarorioResultFactory.GetSuccess();
			EnhancedPackingLogger.WriteDebugMessage("+++++++++++++ Pack Frame +++++++++++++");
			EnhancedPackingLogger.WriteDebugFrameInfo(frame, dictionary[frame.ID].FrameSize, recRotation);
			bool rotated = false;
			bool rotationAllowed = true;
			quarorioResult = CheckOrientation(frame, ref rotated, recRotation, ref dictionary, ref rotationAllowed);
			if (quarorioResult.IsError)
			{
				return quarorioResult;
			}

			bool rotatedRect = false;
			// rotatedRect becomes true only when the item's other orientation fits some area with
			// a strictly smaller gap, which requires rotationAllowed; index is -1 when nothing
			// fits.
			int index = SearchFreeArea(frame, ref rotatedRect, dictionary, rotationAllowed);
			int indexBefore = index;
			bool sinked = false;

			// Searching for free rects that are on top of the right bottom rectangle is necessary because the free area rects are not sorted
			if (index == _freeArea.Count - 1 && index >= 0)
			{
				// Sinking is only tried when the best area is the last one; it may move index to
				// an earlier area and change rotatedRect.
				sinked = SinkRectangle(frame, ref dictionary, ref index, ref rotatedRect, rotationAllowed);
				if (sinked) { EnhancedPackingLogger.WriteDebugMessage("Found sinkable frame at " + index); }
			}

			// In auto mode a true rotatedRect means the search or the sink chose the other
			// orientation, so the item is toggled once more on top of what CheckOrientation did.
			// In the non-auto modes CheckOrientation handles, rotation is not allowed, so
			// rotatedRect stays false.
			if (_orientation == ImageOrientation.ioAuto)
			{
				if (rotated && rotatedRect)
				{
					dictionary[frame.ID].Rotate();
					EnhancedPackingLogger.WriteDebugMessage("Frame was rotated and frame fits unrotated in an area --> Rotate back");
					EnhancedPackingLogger.WriteDebugFrameSizes(dictionary[frame.ID].FrameSize, dictionary[frame.ID].FrameSizeRotated);
				}
				else if (!rotated && rotatedRect)
				{
					dictionary[frame.ID].Rotate();
					rotated = true;
					EnhancedPackingLogger.WriteDebugMessage("Frame was unrotated and frame fits rotated in an area --> Rotate");
					EnhancedPackingLogger.WriteDebugFrameSizes(dictionary[frame.ID].FrameSize, dictionary[frame.ID].FrameSizeRotated);
				}
			}

			if (sinked)
			{
				// ComputeFreeAreas must run after the toggles above, because it reads FrameSize in
				// the final orientation to see how far the frame reaches into the open area.
				ComputeFreeAreas(frame.ID, ref dictionary, indexBefore, index);
			}

			Size sizeToPlace = default;
			Size sizeToPlaceRot = default;
			// When the frame would start above its minimum Y, the reserved size grows by
			// MinOffsetY so the rectangle covers the frame's real bottom. Example: area Y 0,
			// MinOffsetY 200 and frame height 1000 reserve 1200, and the frame is set to Y 200
			// below.
			if (index == -1 || _freeArea[index].Y < dictionary[frame.ID].MinOffsetY)
			{
				sizeToPlace = new Size(dictionary[frame.ID].FrameSize.Width, dictionary[frame.ID].FrameSize.Height + dictionary[frame.ID].MinOffsetY);
				sizeToPlaceRot = new Size(dictionary[frame.ID].FrameSizeRotated.Width, dictionary[frame.ID].FrameSizeRotated.Height + dictionary[frame.ID].MinOffsetYRotated);
			}
			else
			{
				sizeToPlace = dictionary[frame.ID].FrameSize;
				sizeToPlaceRot = dictionary[frame.ID].FrameSizeRotated;
			}

			Rectangle freeArea = Rectangle.Empty;
			// With no area the frame is put at the origin, so the union rectangle still grows by
			// its size before the error below is returned.
			if (index == -1)
			{
				freeArea.Size = sizeToPlace;
			}
			else
			{
				freeArea = _freeArea[index];
			}

			Rectangle frameRect = new Rectangle(new Point(freeArea.X, freeArea.Y), sizeToPlace);
			currentUnionRect = Rectangle.Union(currentUnionRect, frameRect);
			EnhancedPackingLogger.WriteDebugMessage("New Location: " + frameRect + " in Area " + index + " " + freeArea);
			// This mode only accepts areas at the top edge, and optionally only those left of the
			// percentage cap; both warnings return before the item's X and Y are set. Example: 80
			// percent with a right edge of 10000 rejects any area starting beyond X 8000.
			if (_noVerticalTranslationAllowed)
			{
				if (0 < freeArea.Y)
				{
					return QuarorioResultFactory.GetWarning(QuarorioResultType.Nesting_IncludingDropping);
				}
				else if (_percentageOfWidthFreeForUse < 100 && freeArea.X > (_percentageOfWidthFreeForUse * _printArea.Right / 100))
				{
					return QuarorioResultFactory.GetWarning(QuarorioResultType.Nesting_IncludingDropping);
				}
			}

			dictionary[frame.ID].X = freeArea.X;
			// Y is raised to MinOffsetY for exactly the areas whose reserved size was extended
			// above.
			if (freeArea.Y < dictionary[frame.ID].MinOffsetY)
			{
				dictionary[frame.ID].Y = dictionary[frame.ID].MinOffsetY;
			}
			else
			{
				dictionary[frame.ID].Y = freeArea.Y;
			}

			// The failure result names the image and page and carries a nested
			// Nesting_NotAllElementsPlaced error.
			if (index == -1 || index >= _freeArea.Count)
			{
				quarorioResult = QuarorioResultFactory.GetCustomError(String.Format(QUARORIO.Localized.Resources.Properties.Resources.Nesting_UnableToPlace, FrameUtil.GetImageName(frame), FrameUtil.GetImagePageNo(frame)));
				EnhancedPackingLogger.WriteDebugMessage(quarorioResult.UserMessage);
				quarorioResult.NestedResults.Add(QuarorioResultFactory.GetError(QuarorioResultType.Nesting_NotAllElementsPlaced));
				return quarorioResult;
			}

			// Splits the chosen area around frameRect, whose size includes the padding and any
			// minimum-Y extension.
			AddFreeFrameArea(frameRect, freeArea, index);

			double usage = GetPaperUsage(currentUnionRect);
			int paperUsagePercent = (int)(usage * 100);
			quarorioResult = QuarorioResultFactory.GetSuccess(string.Format(QUARORIO.Localized.Resources.Properties.Resources.NestingImagePlacedPaperUsage, paperUsagePercent));

			// Stored rectangles start at the item's final position, which lies below frameRect's
			// top when MinOffsetY applied.
			SaveFrameRects(frame.ID, new Rectangle(dictionary[frame.ID].Position, sizeToPlace), new Rectangle(dictionary[frame.ID].Position, sizeToPlaceRot));
			EnhancedPackingLogger.WriteDebugFreeAreas(_freeArea, usage * 100);
			return quarorioResult;
		}

		/// <summary>
		/// Searches a free area, the best fitting for the given frame.
		/// </summary>
		/// <param name="frame">The frame an area is needed.</param>
		/// <param name="rotate">Out parameter that indicates if the rotation is needed or not</param>
		/// <returns>-1 if no area was found, otherwise the area index.</returns>
		private int SearchFreeArea(IFrame frame, ref bool rotate, Dictionary<Guid, RotationPositionItem> dictionary, bool rotationAllowed)
		{
			// Best fit: the area with the smallest gap reported by
			// RectUtil.GapOfSizeInAreaWithHeightLimit, where Double.MaxValue means no fit. Only
			// areas starting at or left of MaxOffsetX are considered, and areas above the minimum
			// Y get the size extended by it, as PackFrameInternal does.
			int returnValue = -1;
			double minGap = Double.MaxValue;
			for (int i = 0; i < _freeArea.Count; ++i)
			{
				if (_freeArea[i].X <= dictionary[frame.ID].MaxOffsetX)
				{
					Size sizeToPlace = dictionary[frame.ID].FrameSize;
					if (_freeArea[i].Y < dictionary[frame.ID].MinOffsetY)
					{
						//input distance
						sizeToPlace = new Size(sizeToPlace.Width, sizeToPlace.Height + dictionary[frame.ID].MinOffsetY);
					}

					double tmp = RectUtil.GapOfSizeInAreaWithHeightLimit(sizeToPlace, _freeArea[i]);
					if (tmp != Double.MaxValue)
					{
						// Unrotated uses <= so the later of equal gaps wins, and rotated uses < so
						// an equal rotated gap never displaces an unrotated one. rotate is only
						// written when an area is taken, so with no fit the caller's value stays.
						if (tmp <= minGap)
						{
							minGap = tmp;
							returnValue = i;
							rotate = false;
						}
					}

					if (rotationAllowed)
					{
						Size sizeToPlaceRot = dictionary[frame.ID].FrameSizeRotated;
						if (_freeArea[i].Y < dictionary[frame.ID].MinOffsetYRotated)
						{
							//input distance
							sizeToPlaceRot = new Size(sizeToPlaceRot.Width, sizeToPlaceRot.Height + dictionary[frame.ID].MinOffsetYRotated);
						}

						tmp = RectUtil.GapOfSizeInAreaWithHeightLimit(sizeToPlaceRot, _freeArea[i]);
						if (tmp != Double.MaxValue)
						{
							if (tmp < minGap)
							{
								minGap = tmp;
								returnValue = i;
								rotate = true;
							}
						}
					}

				}
			}

			return returnValue;
		}

		/// <summary>
		/// Linear lookup of the recommended rotation. An ID not in the list clears the whole list,
		/// so every later frame in this run also gets none and falls back to
		/// FindOptimizedOrientation.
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
		/// Covered fraction of the used region. The used region is the last area's width times its
		/// Y, and the free part is the sum of all other free areas. Example: last area 1000 wide at
		/// Y 500 gives 500000, and other free areas totalling 100000 give 1 - 0.2 = 0.8, shown as
		/// 80 percent. When the divisor is 0, as with an empty list, the double division yields NaN
		/// or an infinite value.
		/// </summary>
		private double GetPaperUsage(Rectangle currentUnionRect)
		{
			int count = _freeArea.Count - 1;
			double freeSum = 0;
			for (int i = 0; i < count; ++i)
			{
				freeSum += RectUtil.GetRectDouble(_freeArea[i].Width) * RectUtil.GetRectDouble(_freeArea[i].Height);
			}

			double max = freeSum;
			if (count > -1)
			{
				max = RectUtil.GetRectDouble(_freeArea[count].Width) * RectUtil.GetRectDouble(_freeArea[count].Y);
			}
			
			return 1 - (freeSum / max);
		}

		/// <summary>
		/// Reports progress and the image name to the optional callback; a callback that sets
		/// cancel aborts packing with JobElementOperationCanceledException.
		/// </summary>
		private void CheckOperationInfo(IImage image, double progress)
		{
			if (_operationInfo != null)
			{
				string label = String.Empty;
				if (image != null)
				{
					label = image.Name;
				}

				bool cancel = false;
				_operationInfo(progress, label, ref cancel);
				if (cancel)
				{
					throw new JobElementOperationCanceledException();
				}
			}
		}

		/// <summary>
		/// Sets rotated from the image's Rotate option and leaves it unchanged for options not
		/// listed. It then decides from the packer orientation whether to toggle the item and
		/// whether the search and sinking may try the other orientation. Always returns success.
		/// </summary>
		private IQuarorioResult CheckOrientation(IFrame frame, ref bool rotated, RecRotation recRotation, ref Dictionary<Guid, RotationPositionItem> dictionary, ref bool allowRotation)
		{
			bool doRotation = false;

			// Get the rotation which is set on image level for the current frame
			switch (FrameUtil.GetImageFromFrame(frame).Layout.Rotate)
			{
				case RotationOption.rot0:
					rotated = false;
					break;
				case RotationOption.Portrait:
					rotated = true;
					break;
				case RotationOption.Landscape:
					rotated = false;
					break;
				case RotationOption.AutoPortrait:
					rotated = true;
					break;
			}

			if (_orientation == ImageOrientation.ioNoRotate)
			{
				doRotation = false;
				allowRotation = false;
			}
			else if (_orientation == ImageOrientation.ioReset)
			{
				// Reset toggles exactly when the image is currently rotated.
				doRotation = rotated;
				allowRotation = false;
			}
			else if (_orientation == ImageOrientation.ioPortrait)
			{
				// Fixed orientations compare the item's image orientation and rotate when it
				// differs; the search may not rotate again.
				if (dictionary[frame.ID].ImageOrientation != Orientation.Vertical)
				{
					doRotation = true;
				}
				allowRotation = false;
			}
			else if (_orientation == ImageOrientation.ioLandscape)
			{
				if (dictionary[frame.ID].ImageOrientation != Orientation.Horizontal)
				{
					doRotation = true;
				}
				allowRotation = false;
			}
			else if (_orientation == ImageOrientation.ioAuto)
			{
				// A precomputed rot0 or rot90 is fixed, while none leaves the choice to
				// FindOptimizedOrientation and keeps rotation allowed for the search.
				switch (recRotation)
				{
					case RecRotation.none:
						FindOptimizedOrientation(frame, ref doRotation, ref dictionary);
						break;

					case RecRotation.rot0:
						doRotation = false;
						allowRotation = false;
						break;

					case RecRotation.rot90:
						doRotation = true;
						allowRotation = false;
						break;
				}
			}

			if (doRotation)
			{
				dictionary[frame.ID].Rotate();
				rotated = !rotated;
				EnhancedPackingLogger.WriteDebugMessage("Performed Rotation");
				EnhancedPackingLogger.WriteDebugFrameSizes(dictionary[frame.ID].FrameSize, dictionary[frame.ID].FrameSizeRotated);
			}

			return QuarorioResultFactory.GetSuccess();
		}

		/// <summary>
		/// Heuristic for auto mode without a recommendation; it only sets doRotation and never
		/// toggles the item itself.
		/// </summary>
		private void FindOptimizedOrientation(IFrame frame, ref bool doRotation, ref Dictionary<Guid, RotationPositionItem> dictionary)
		{
			Size frameSize = dictionary[frame.ID].FrameSize;
			Size frameSizeRot = dictionary[frame.ID].FrameSizeRotated;

			// Rotating would put the height across the print width, so a frame taller than that
			// width is left unrotated here.
			if (frameSize.Height > _printArea.Width)
			{
				return; //Failed due to height
			}

			if (frameSize.Width > _printArea.Width)
			{
				//too large for the width --> rotate horizontal frames
				EnhancedPackingLogger.WriteDebugMessage("Auto rotate oversized frame to portrait.");
				doRotation = true;
				return;
			}

			//If the layout is not rotated try to place it without rotating before swapping height and length
			bool rotatedRect = false;
			// A non-last area with exactly the frame's height is a perfect vertical fit, so the
			// frame stays unrotated; the search's own rotation hint is not used.
			int index = SearchFreeArea(frame, ref rotatedRect, dictionary, true);
			if (index >= 0 && index != (_freeArea.Count - 1))
			{
				if (_freeArea[index].Height == frameSize.Height)
				{
					doRotation = false;
					return;
				}
			}

			// Otherwise the orientation with the smaller padded area wins when the two differ by
			// more than 5 percent per RectUtil.GetDifferenceInPercent, else the lower height wins.
			// Padding can make the areas differ: unpadded 100 x 50 and 50 x 100 with distance (10,
			// 5) become 110 x 55 = 6050 and 60 x 105 = 6300.
			int sizeRot = frameSizeRot.Width * frameSizeRot.Height;
			int size = frameSize.Width * frameSize.Height;
			double differenceInPercent = 5; //5%
			double p = RectUtil.GetDifferenceInPercent(frameSize, frameSizeRot);

			if (size > sizeRot && p > differenceInPercent)
			{
				doRotation = true;
			}
			else if (size < sizeRot && p > differenceInPercent)
			{
				doRotation = false;
			}
			else if (frameSize.Height > frameSizeRot.Height)
			{
				doRotation = true;
			}
			else if (frameSize.Height < frameSizeRot.Height)
			{
				doRotation = false;
			}
			else
			{
				doRotation = false;
			}


			//If doRotation is false then the old size is selected to determine the layout size
			//If the rotated size would be better we should rotate the layout and try again
			if (!doRotation)
			{
				// Even when the comparison keeps the current orientation, RectUtil.IsLargeArea
				// returning 1 for that size against the print width forces a rotation.
				if (RectUtil.IsLargeArea(frameSize.Width, frameSize.Height, _printArea.Width) == 1)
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
		/// True when any child strip, internal or external, is enabled; activity and internal
		/// measurement are not checked.
		/// </summary>
		private bool HasEnabledStrips(IFrame frame)
		{
			// Check if there is at least one external or internal strip enabled
			foreach (IJobElement element in frame.ReadOnlyChildsList)
			{
				if (element is IStrip strip && strip.Enable)
				{
					return true;
				}
			}
			return false;
		}

		#region Sinking functions

		/// <summary>
		/// Sinks the rect if it is possible.
		/// </summary>
		/// <param name="doRotation">False if the frame is not turned, otherwise True</param>
		/// <returns>True if the frames was sinked, otherwise False</returns>
		private bool SinkRectangle(IFrame frame, ref Dictionary<Guid, RotationPositionItem> dictionary, ref int areaIndex, ref bool doRotation, bool rotationAllowed)
		{
			// Tries to move a frame bound for the last area up into an earlier area whose bottom
			// touches that last area's top, so the frame can hang down from the gap into the open
			// area. The first such area within MaxOffsetX whose width fits wins; only widths are
			// checked here, and heights are handled by ComputeFreeAreas. areaIndex and doRotation
			// change only when ValidateSinking accepts.
			RotationPositionItem rotationPositionItem = dictionary[frame.ID];
			int sinkedAreaIndex = -1;
			bool sinkedDoRotation = doRotation;
			// An earlier area whose Bottom equals this top sits directly on top of the open area.
			int topToSink = _freeArea[areaIndex].Top;
			// Search free rect to sink on
			for (int i = 0; i < areaIndex; i++)
			{
				// Searching for the rectangles which are not really on the right OffsetX
				if (_freeArea[i].X <= rotationPositionItem.MaxOffsetX)
				{
					if (topToSink == _freeArea[i].Bottom) // If the top of the rectangle equals the bottom of there will be an availble space
					{
						// Check if frame would fit in sinkable rect with rotation/without rotaion
						if (rotationAllowed)
						{
							// With rotation allowed, the orientation leaving less spare width is
							// taken, with ties going to rotated. Example: area width 400 with
							// frame widths 350 unrotated and 300 rotated leaves 50 and 100, so
							// unrotated.
							int unrotatedDifference = _freeArea[i].Width - rotationPositionItem.FrameSize.Width;
							int rotatedDifference = _freeArea[i].Width - rotationPositionItem.FrameSizeRotated.Width;
							if (unrotatedDifference < 0 && rotatedDifference < 0)
							{
								continue;
							}
							else if (unrotatedDifference < 0)
							{
								sinkedDoRotation = true;
							}
							else if (rotatedDifference < 0)
							{
								sinkedDoRotation = false;
							}
							else if (unrotatedDifference < rotatedDifference)
							{
								sinkedDoRotation = false;
							}
							else
							{
								sinkedDoRotation = true;
							}
						}
						else 
						{
							// Without rotation only the current size is tried.
							if (_freeArea[i].Width - rotationPositionItem.FrameSize.Width < 0)
							{
								continue;
							}
							sinkedDoRotation = false;
						}
						sinkedAreaIndex = i;
						break;
					}
				}
			}

			// If no sinkable area availble then there is a failed attempt and sink is not possible
			if (sinkedAreaIndex == -1)
			{
				return false;
			}

			// Validation gets the original index and orientation to compare the sunk placement
			// with the one it replaces.
			if (!ValidateSinking(rotationPositionItem, areaIndex, ref sinkedAreaIndex, doRotation, ref sinkedDoRotation))
			{
				return false;
			}

			//Set value only if successfull
			areaIndex = sinkedAreaIndex;
			doRotation = sinkedDoRotation;
			return true;

		}

		/// <summary>
		/// Accepts a sink that keeps the orientation without further checks. Otherwise it rejects a
		/// rotation under a fixed orientation mode, a sunk bottom lower than the unsunk one, and a
		/// right edge past the print width.
		/// </summary>
		private bool ValidateSinking(RotationPositionItem rotationPositionItem, int unsinkedAreaIndex, ref int sinkedAreaIndex, bool unsinkedDoRotation, ref bool sinkedDoRotation)
		{
			if (unsinkedAreaIndex == sinkedAreaIndex)
			{
				return true; // No sinking performed
			}

			if (unsinkedDoRotation == sinkedDoRotation)
			{
				return true; // No change in orientation
			}

			int unsinkedBottom;
			switch (_orientation)
			{
				case ImageOrientation.ioLandscape:
				case ImageOrientation.ioPortrait:
				case ImageOrientation.ioNoRotate:
				case ImageOrientation.ioReset:
					if (sinkedDoRotation)
					{
						return false; // Orientation was changed against orientation parameter
					}
					break;
			}
			
			// Each bottom is the area top plus the height of the item's FrameRectangle or
			// FrameRectangleRotated for that orientation.
			unsinkedBottom = GetBottom(rotationPositionItem, unsinkedAreaIndex, unsinkedDoRotation);
			if (GetBottom(rotationPositionItem, sinkedAreaIndex, sinkedDoRotation) > unsinkedBottom)
			{
				EnhancedPackingLogger.WriteDebugMessage("Sinked frame bottom is lower than unsiked frame bottom -> so don't perform sinking");
				return false;
			}

			// check if frame on sinked location exceed print area right
			if (GetRight(rotationPositionItem, sinkedAreaIndex, sinkedDoRotation) > _printArea.Width)
			{
				return false; // Frame on sinked location not fit on print area
			}

			return true;
		}

		/// <summary>
		/// Bottom edge a frame would have at the top of area areaIndex in the given orientation.
		/// </summary>
		private int GetBottom(RotationPositionItem rotationPositionItem, int areaIndex, bool doRotation)
		{
			Rectangle areaRect = _freeArea[areaIndex];
			int height = rotationPositionItem.FrameRectangle.Height;
			if (doRotation)
			{
				height = rotationPositionItem.FrameRectangleRotated.Height;
			}
			return areaRect.Top + height;
		}

		/// <summary>
		/// Right-edge counterpart of GetBottom, using the widths.
		/// </summary>
		private int GetRight(RotationPositionItem rotationPositionItem, int areaIndex, bool doRotation)
		{
			Rectangle areaRect = _freeArea[areaIndex];
			int width = rotationPositionItem.FrameRectangle.Width;
			if (doRotation)
			{
				width = rotationPositionItem.FrameRectangleRotated.Width;
			}
			return areaRect.Location.X + width;
		}

		#endregion

		#region Free area

		/// <summary>
		/// Computes the free areas for a lower placement
		/// </summary>
		/// <param name="frameID">Frame to calculate from</param>
		/// <param name="lastArea">Index of the free area the frame was found in before sinking</param>
		/// <param name="foundIndex">Index of the free area where the frame was placed</param>
		/// <returns>if the calculation was successfull</returns>
		private bool ComputeFreeAreas(Guid frameID, ref Dictionary<Guid, RotationPositionItem> dictionary, int lastArea, int foundIndex)
		{
			// A negative lastArea falls back to foundIndex, which makes the gap and the open area
			// the same rectangle.
			if (lastArea < 0)
			{
				lastArea = foundIndex;
			}

			RotationPositionItem rotationPositionItem = dictionary[frameID];

			Rectangle lastSet = Rectangle.Empty;
			Rectangle lowerSet = Rectangle.Empty;
			Rectangle rightSet = Rectangle.Empty;
			Rectangle newStd = Rectangle.Empty;

			// create new rights
			int wOld = _freeArea[foundIndex].X;
			// hOld is how far the frame's padded height exceeds the gap it sank into, cut from the
			// top of the open area. The gap grows by hOld, the open area starts hOld lower, and
			// the strips left and right of the frame within those rows become new areas. Example:
			// open area Y 300 width 1000, gap X 600 width 400 height 300, frame height 500: hOld
			// 200, left strip (0, 300, 600, 200), no right strip, open area moves to Y 500.
			int hOld = Math.Max(0, rotationPositionItem.FrameSize.Height - _freeArea[foundIndex].Height);
			lowerSet = new Rectangle(0, _freeArea[lastArea].Y, wOld, hOld);

			// right of the last inserted image
			int xNew = _freeArea[foundIndex].X + _freeArea[foundIndex].Width;
			// The right strip runs from the gap's right edge to the open area's width, measured
			// from X 0.
			int wNew = _freeArea[lastArea].Width - xNew;
			rightSet = new Rectangle(xNew, _freeArea[lastArea].Y, wNew, hOld);

			// change standard auf 0
			lastSet = _freeArea[lastArea];
			lastSet.Y = _freeArea[lastArea].Y + hOld;
			lastSet.Height = _freeArea[lastArea].Height - hOld;

			newStd = _freeArea[foundIndex];
			newStd.Height = _freeArea[foundIndex].Height + hOld;

			_freeArea[lastArea] = lastSet;
			EnhancedPackingLogger.WriteDebugMessage("Change free area at index " + lastArea.ToString() + "(" + lastSet.ToString() + ")");
			_freeArea[foundIndex] = newStd;
			EnhancedPackingLogger.WriteDebugMessage("Change free area in " + foundIndex.ToString() + "(" + newStd.ToString() + ")");
			// Both strips are inserted right after foundIndex, the left strip last so it lands
			// before the right one; this keeps foundIndex valid for PackFrameInternal and leaves
			// the open area after them.
			if ((rightSet.Width > 0) && (rightSet.Height > 0))
			{
				EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + (foundIndex + 1).ToString() + "(" + rightSet.ToString() + ")");
				_freeArea.Insert(foundIndex + 1, rightSet);
			}
			if ((lowerSet.Width > 0) && (lowerSet.Height > 0))
			{
				EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + (foundIndex + 1).ToString() + "(" + lowerSet.ToString() + ")");
				_freeArea.Insert(foundIndex + 1, lowerSet);
			}
			return true;
		}

		/// <summary>
		/// Splits the used area frameArea around frameRect at its top-left into the full-width
		/// remainder below the frame and the strip right of the frame with the frame's height.
		/// Example: area (0, 0, 1000, 3000) and frame 300 x 200 give (0, 200, 1000, 2800) below and
		/// (300, 0, 700, 200) right.
		/// </summary>
		private void AddFreeFrameArea(Rectangle frameRect, Rectangle frameArea, int index)
		{
			Trace.WriteLineIf(index > _freeArea.Count, ToString() + "AddFreeFrameArea");
			if(index <= _freeArea.Count)
				_freeArea.RemoveAt(index);
			else
				return;

			Rectangle verticalRect = new Rectangle(frameArea.X, frameArea.Y + frameRect.Height, frameArea.Width, frameArea.Height - frameRect.Height);
			if (verticalRect.Height > 0)
			{
				// When the used area was the last one the remainder is appended, so the open area
				// stays last.
				int verticalIndex = GetIndexOfLastUpperArea(index, verticalRect);
				_freeArea.Insert(verticalIndex, verticalRect);
				EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + verticalIndex.ToString() + "(" + verticalRect.ToString() + ")");
			}

			
			// The right strip is merged with an area directly above it when possible, otherwise
			// inserted at the used area's old index.
			Rectangle horizontalRect = new Rectangle(frameArea.X + frameRect.Width, frameArea.Y, frameArea.Width - frameRect.Width, frameRect.Height);
			if (horizontalRect.Width > 0)
			{
				MergeHorizontalArea(horizontalRect, frameArea, frameRect, index);
			}
		}

		/// <summary>
		/// Returns where to insert a new lower remainder. That is start when start is the list end,
		/// 0 when only one area exists, else the first index from start whose Y exceeds the
		/// remainder's. If none is found it returns start with a trace error.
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

			Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "GetIndexOfLastUpperArea", "EnhancedPacking: failed to get a upper free area."));
			return start;
		}

		/// <summary>
		/// Looks for an area whose bottom is the strip's top and that shares its left or right
		/// edge, and replaces it with a taller merged column plus any leftover. The strip may be at
		/// most 5000 wider than that area. Only the first acceptable area is used; without one the
		/// strip is inserted at index.
		/// </summary>
		private void MergeHorizontalArea(Rectangle horizontalRect, Rectangle frameArea, Rectangle frameRect, int index)
		{
			int top = horizontalRect.Top;

			int maxDistance = 5000;
			for (int i = 0; i < _freeArea.Count; i++)
			{
				if (top == _freeArea[i].Bottom)
				{
					if ((horizontalRect.Width - _freeArea[i].Width <= maxDistance) && (GetMergedRects(_freeArea[i], horizontalRect, out var mergedRect, out var remainRect)))
					{
						// Area decides: a merge whose column would be smaller than the existing
						// area is skipped.
						if (!(((double)mergedRect.Height * mergedRect.Width) < ((double)_freeArea[i].Height * _freeArea[i].Width)))
						{
							// With a leftover, the leftover replaces the existing area and the
							// merged column is inserted right after it.
							if (remainRect.Width > 0)
							{
								_freeArea[i] = remainRect;
								EnhancedPackingLogger.WriteDebugMessage("Merge: Change free area at index " + i.ToString() + "(" + remainRect.ToString() + ")");
								_freeArea.Insert(i + 1, mergedRect);
								EnhancedPackingLogger.WriteDebugMessage("Merge: Add free area at index " + (i + 1).ToString() + "(" + mergedRect.ToString() + ")");
							}
							else
							{
								_freeArea[i] = mergedRect;
								EnhancedPackingLogger.WriteDebugMessage("Merge: Change free area at index " + i.ToString() + "(" + mergedRect.ToString() + ")");
							}
							return;
						}
					}
				}
			}

			if (horizontalRect.Width > 0)
			{
				EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + index.ToString() + "(" + horizontalRect.ToString() + ")");
				_freeArea.Insert(index, horizontalRect);
			}
		}

		/// <summary>
		/// Merges two vertically adjacent rectangles sharing an edge into one column of the
		/// narrower width spanning both heights, and returns the unused part of the wider one as
		/// remainRect. The caller ensures the adjacency; returns false when neither edge lines up.
		/// </summary>
		private static bool GetMergedRects(Rectangle rect1, Rectangle rect2, out Rectangle mergedRect, out Rectangle remainRect)
		{
			// With the same left and right edges, the union is the merged rectangle and remainRect
			// has width 0.
			if ((rect1.X == rect2.X) && (rect1.Right == rect2.Right))
			{
				mergedRect = Rectangle.Union(rect1, rect2);
				remainRect = new Rectangle();
			}
			else if (rect1.X == rect2.X)
			{
				// Same left edge gives a left-aligned column. Example: (0, 0, 500, 100) above (0,
				// 100, 300, 50) gives merged (0, 0, 300, 150) and remain (300, 0, 200, 100).
				Rectangle smaller = (rect1.Width < rect2.Width ? rect1 : rect2);
				Rectangle bigger = (rect1.Width > rect2.Width ? rect1 : rect2);
				Rectangle upper = (rect1.Y < rect2.Y ? rect1 : rect2);
				mergedRect = new Rectangle(rect1.X, upper.Y, smaller.Width, rect1.Height + rect2.Height);
				remainRect = new Rectangle(smaller.X + smaller.Width, bigger.Y, bigger.Width - smaller.Width, bigger.Height);
			}
			else if (rect1.Right == rect2.Right)
			{
				// Same right edge gives a right-aligned column; here bigger is the rectangle with
				// the larger Left, the narrower one. Example: (0, 0, 500, 100) above (200, 100,
				// 300, 50) gives merged (200, 0, 300, 150) and remain (0, 0, 200, 100).
				Rectangle smaller = (rect1.Left < rect2.Left ? rect1 : rect2);
				Rectangle bigger = (rect1.Left > rect2.Left ? rect1 : rect2);
				Rectangle upper = (rect1.Y < rect2.Y ? rect1 : rect2);
				mergedRect = new Rectangle(bigger.X, upper.Y, bigger.Width, rect1.Height + rect2.Height);
				remainRect = new Rectangle(smaller.X, smaller.Y, smaller.Width - bigger.Width, smaller.Height);
			}
			else
			{
				mergedRect = default(Rectangle);
				remainRect = default(Rectangle);
				return false;
			}
			return true;
		}

		#endregion

		/// <summary>
		/// Inserts or replaces the stored rectangles for a frame ID.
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
		/// Returns the stored rectangles for the frame. If either is missing or equals
		/// Rectangle.Empty, it recomputes the unpadded layout sizes through EnhancedPackingHelper,
		/// and a failed recomputation is only traced.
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
				IQuarorioResult ret = EnhancedPackingHelper.GetLayoutSizeRectangles(frame, ref frameRect, ref rotFrameRect, _defaultUnit);
				if (!ret.Succeeded)
				{
					Trace.TraceError(String.Format("{0}: {1}: {2}", GetType().ToString(), "GetFrameRects", "Unable to read rotated layout size."));
				}
			}
		}
	}
}
