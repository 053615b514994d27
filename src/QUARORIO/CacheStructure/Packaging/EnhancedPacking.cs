/*
 * Places a list of image frames onto a print area by greedy free-rectangle packing and writes the
 * chosen offsets and rotations back onto the frames. PackFrames builds one padded size record per
 * image frame from its size XML. PackFramesInternal then resets the packer, sorts the caller's
 * list with the comparer and places the frames one at a time through PackFrameInternal. Each
 * placement picks the best-fitting rectangle in _freeArea, may sink the frame into a pocket
 * directly above the open area, and then splits the used rectangle into new free rectangles. All
 * of this state lives in the instance and is rebuilt by Init at the start of every pass, so one
 * instance packs one list at a time.
 */
using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using System.Drawing;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CacheStructure.Utilities;
using System.Windows.Forms;
using System.Linq;

namespace QUARORIO.CacheStructure.Packaging
{
	public class EnhancedPacking : IEnhancedPacking
	{
		#region Member

		protected Point _nextFramePosition;
		protected Rectangle _printArea;
		/// <summary>
		/// Padding added to every frame size in CreateRotationPositionItem and to the initial free
		/// area in Init, so neighbouring frames keep this spacing.
		/// </summary>
		protected Point _frameDistance;
		protected LengthUnit _defaultUnit;
		protected Dictionary<LengthUnit, Guid> _unitList;
		/// <summary>
		/// Free rectangles, in print-area coordinates, that are still available. The last entry is
		/// treated as the open remaining area: sinking is only tried when it is chosen, and
		/// GetPaperUsage measures everything above it.
		/// </summary>
		protected List<Rectangle> _freeArea;
		/// <summary>
		/// Rotation policy read by CheckOrientation, ValidateSinking and the ioAuto branch of
		/// PackFrameInternal.
		/// </summary>
		protected ImageOrientation _orientation;
		protected bool _rotateLargeImages = true;
		protected Caching.JobElements.SetInfoDelegate _operationInfo;
		/// <summary>
		/// Only checked when _noVerticalTranslationAllowed is set. With 50 and a print area whose
		/// Right is 2000, a frame placed at X greater than 1000 ends the pass with a warning.
		/// </summary>
		protected int _percentageOfWidthFreeForUse = 100;
		protected bool _noVerticalTranslationAllowed;
		/// <summary>
		/// Per-frame rectangles stored by SaveFrameRects after each successful placement and read
		/// back by GetFrameRects; Init clears both maps.
		/// </summary>
		Dictionary<Guid, Rectangle> _frameRects;
		Dictionary<Guid, Rectangle> _rotFrameRects;
		/// <summary>
		/// Sort order for the frames. If it also implements IFrameCompareExtension, it receives the
		/// print width and the rotation flag just before sorting.
		/// </summary>
		protected IComparer<IJobElement> _comparer;
		#endregion

		/// <summary>
		/// Factory that hides the concrete type behind IEnhancedPacking; the arguments go unchanged
		/// to the constructor.
		/// </summary>
		public static IEnhancedPacking Create(Rectangle printArea, Point frameDistance, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, IComparer<IJobElement> comparer)
		{
			return new EnhancedPacking(printArea, frameDistance, defaultUnit, unitList, comparer);
		}

		#region Constructor
		/// <summary>
		/// Calls Init so the free-area list and the rectangle maps exist right away.
		/// PackFramesInternal calls Init again, after the properties have been set, so the ioAuto
		/// override of RotateLargeImages takes effect there.
		/// </summary>
		public EnhancedPacking(Rectangle printArea, Point frameDistance, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, IComparer<IJobElement> comparer)
		{
			_printArea = printArea;
			_frameDistance = frameDistance;
			_defaultUnit = defaultUnit;
			_unitList = unitList;
			_comparer = comparer;
			Init();
		}
		#endregion

		#region IPacking Members


		/// <summary>
		/// Progress callback, given a fraction and an image name, that can request cancellation
		/// through its ref flag.
		/// </summary>
		public Caching.JobElements.SetInfoDelegate OperationInfo
		{
			get
			{
				return _operationInfo;
			}
			set
			{
				_operationInfo = value;
			}
		}

		public virtual ImageOrientation ImageOrientation
		{
			get
			{
				return _orientation;
			}
			set
			{
				_orientation = value;
			}
		}

		/// <summary>
		/// Init, which runs at the start of every packing pass, sets this back to true whenever the
		/// orientation is ioAuto, so a false value only holds in the other modes.
		/// </summary>
		public virtual bool RotateLargeImages
		{
			get
			{
				return _rotateLargeImages;
			}
			set
			{
				_rotateLargeImages = value;
			}
		}


		/// <summary>
		/// When true, PackFrameInternal stops with a warning as soon as a frame would land below
		/// the top edge (Y greater than 0) or beyond the PercentageOfWidthFreeForUse limit.
		/// </summary>
		public bool NoVerticalTranslationAllowed
		{
			get
			{
				return _noVerticalTranslationAllowed;
			}
			set
			{
				_noVerticalTranslationAllowed = value;
			}
		}

		public int PercentageOfWidthFreeForUse
		{
			get
			{
				return _percentageOfWidthFreeForUse;
			}
			set
			{
				_percentageOfWidthFreeForUse = value;
			}
		}

		public List<Guid> FixedElements
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		/// <summary>
		/// Resets the packer to one free rectangle covering the whole print area, enlarged by the
		/// frame distance because every frame size also carries that padding. For example, a
		/// 1000x2000 print area with distance (10,10) gives a 1010x2010 free area, so a frame flush
		/// with the far edge still fits.
		/// </summary>
		public void Init()
		{
			_nextFramePosition = new Point(0, 0);
			_freeArea = new List<Rectangle>();
			Rectangle freeRect = new Rectangle(_printArea.Location, _printArea.Size);
			freeRect.Width += _frameDistance.X;
			freeRect.Height += _frameDistance.Y;
			_freeArea.Add(freeRect);
			_frameRects = new Dictionary<Guid, Rectangle>();
			_rotFrameRects = new Dictionary<Guid, Rectangle>();

			if (_orientation == ImageOrientation.ioAuto)
			{
				_rotateLargeImages = true;
			}
		}

		/// <summary>
		/// Checks every image frame before any frame is changed and builds a size record for each
		/// one. It then packs them and, only on success, writes the offsets and applies 90°
		/// rotations. Dictionary.Add throws if two image frames share an ID.
		/// </summary>
		public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult PackFrames(IList<IJobElement> jobElementIList, ref Rectangle currentUnionRect)
		{
			// Taken before packing so that, on failure, the caller gets the padded union of the
			// frames' existing positions rather than the partial packing union.
			Rectangle imageFrameUnion = FrameUtil.GetImageFrameUnion(jobElementIList);

			EnhancedPackingLogger.WriteDebugMessage("FrameDistance: " + _frameDistance.ToString());

			Dictionary<Guid, RotationPositionItem> dictionary = new Dictionary<Guid, RotationPositionItem>();

			// initialize framesize
			foreach (IJobElement element in jobElementIList)
			{
				IFrame frame = element as IFrame;

				if (frame != null && FrameUtil.IsImageFrame(frame))
				{
					if (String.IsNullOrEmpty(frame.SizeXml))
					{
						return QuarorioResultFactory.GetCustomError(FrameUtil.GetImageName(frame) + " page: " + FrameUtil.GetImagePageNo(frame) + ": Missing sizexml!");
					}

					RotationPositionItem rotationPositionItem = CreateRotationPositionItem(frame);
					dictionary.Add(frame.ID, rotationPositionItem);
				}
			}

			IQuarorioResult result = PackFramesInternal(jobElementIList, ref currentUnionRect, ref dictionary);

			if (!result.Succeeded)
			{
				// Wenn Frame Distance vorhanden, diese wieder dazurechnen
				imageFrameUnion.Width = _frameDistance.X > 0 ? imageFrameUnion.Width + _frameDistance.X : imageFrameUnion.Width + 1;
				imageFrameUnion.Height = _frameDistance.Y > 0 ? imageFrameUnion.Height + _frameDistance.Y : imageFrameUnion.Height + 1;
				// Example: a 500x300 union with distance (10,0) is reported as 510x301, because a
				// distance component of 0 or less adds 1 instead.
				currentUnionRect = imageFrameUnion;
				return result;
			}

			// Set position.
			foreach (IJobElement element in jobElementIList)
			{
				IFrame frame = element as IFrame;
				if (frame != null && FrameUtil.IsImageFrame(frame))
				{
					// Positions come from the X and Y stored by PackFrameInternal in the same
					// dictionary that PackFramesInternal filled.
					frame.Layout.OffsetX = RectUtil.GetRectDouble(dictionary[frame.ID].X);
					frame.Layout.OffsetY = RectUtil.GetRectDouble(dictionary[frame.ID].Y);

					if (dictionary[frame.ID].Rotation == RecRotation.rot90)
					{
						// If a rotation fails, the frames handled earlier in this loop already
						// carry their new offsets and rotation; only the remaining frames are left
						// untouched.
						if (!FrameUtil.RotateFrame(frame))
						{
							return QuarorioResultFactory.GetCustomError(FrameUtil.GetImageName(frame) + " page: " + FrameUtil.GetImagePageNo(frame) + ": Unable to rotate image!");
						}
					}
				}
			}

			return result;
		}

		#endregion

		#region Private Members

		/// <summary>
		/// Resets the free areas, sorts the caller's list in place, asks for recommended rotations
		/// in ioAuto mode, and places the image frames in sorted order until one fails. The list
		/// must be a List&lt;IJobElement&gt;, because the cast gives null for any other IList. On
		/// any exception, including a cancellation from the progress callback, the callback is sent
		/// a final call with progress 1 and the exception is rethrown.
		/// </summary>
		private IQuarorioResult PackFramesInternal(IList<IJobElement> jobElementIList, ref Rectangle currentUnionRect, ref Dictionary<Guid, RotationPositionItem> dictionary)
		{
			DateTime startTime = DateTime.Now;
			EnhancedPackingLogger.WriteDebugMessage("############# Pack Frames #############");
			EnhancedPackingLogger.WriteDebugMessage(jobElementIList.Count.ToString() + " Frames on print area: (" + _printArea.ToString() + ")");

			Init();

			List<IJobElement> list = jobElementIList as List<IJobElement>;

			try
			{
				// Only a trace message; sorting still runs, using the default comparer that
				// List.Sort falls back to for null.
				System.Diagnostics.Trace.WriteLineIf(_comparer == null, "No comparer object available for packing of frames.");

				// pass thw widht of print area to enhanced comparer in order to correct size used.
				IFrameCompareExtension extenstion = _comparer as IFrameCompareExtension;
				if (null != extenstion)
				{
					extenstion.MaxWidth = _printArea.Width;
					extenstion.WithRotation = _rotateLargeImages;
				}

				// Die Image-Frames sortieren
				list.Sort(_comparer);

				EnhancedPackingLogger.WriteDebugSortedJobElements(list, _defaultUnit);

				IQuarorioResult result =  QuarorioResultFactory.GetSuccess();
				List<KeyValuePair<Guid, RecRotation>> recRotations = new List<KeyValuePair<Guid, RecRotation>>();

				if (_orientation == ImageOrientation.ioAuto)
				{
					// Computed once for the whole sorted list, with the frame spacing, and then
					// looked up per frame by ID.
					recRotations = EnhancedPackingHelper.GetRecommendedOrientation(list, _printArea, _defaultUnit, _frameDistance.X, _frameDistance.Y);
				}

				double processedFrames = 0;

				for (int i = 0; i < list.Count; i++)
				{
					// Pack only frames
					if (FrameUtil.IsImageFrame(list[i]))
					{
						// Progress counts only image frames but divides by the full element count.
						// For example, 3 image frames among 4 elements report 0, 0.25 and 0.5.
						CheckOperationInfo(FrameUtil.GetImageFromFrame(list[i]), processedFrames / list.Count);
						processedFrames++;

						// This lookup clears the list on the first ID it cannot find, so every
						// later frame gets none and falls back to FindOptimizedOrientation.
						RecRotation recRotation = GetRecommendedRotation(list[i].ID, ref recRotations);

						result = PackFrameInternal(list[i] as IFrame, ref currentUnionRect, recRotation, ref dictionary);

						// The pass stops at the first frame that cannot be placed, and frames
						// after it keep no position.
						if (!result.Succeeded) break;
					}
				}

				TimeSpan runTime = DateTime.Now - startTime;
				EnhancedPackingLogger.WriteDebugMessage("############# " + runTime.TotalSeconds.ToString() + " s #############");
				return result;
			}
			catch (Exception)
			{
				try
				{
					// The cancel flag passed here is not read afterwards. Errors thrown by the
					// callback are swallowed so the original exception reaches the caller.
					bool cancel = true;

					if (_operationInfo != null)
						_operationInfo(1, String.Empty, ref cancel);
				}
				catch (Exception)
				{ }

				throw;
			}
		}

		/// <summary>
		/// Places one frame in this order: decide its orientation, find the best free area, try to
		/// sink it into a pocket above the open area, adjust the orientation in ioAuto mode, then
		/// record the position and split the free area. Rotate swaps the current and alternate
		/// sizes held in the record, so FrameSize always means the orientation now chosen.
		/// </summary>
		private IQuarorioResult PackFrameInternal(IFrame frame, ref Rectangle currentUnionRect, RecRotation recRotation, ref Dictionary<Guid, RotationPositionItem> dictionary)
		{
			IQuarorioResult result = QuarorioResultFactory.GetSuccess();

			EnhancedPackingLogger.WriteDebugMessage("+++++++++++++ Pack Frame +++++++++++++");
			EnhancedPackingLogger.WriteDebugFrameInfo(frame, dictionary[frame.ID].FrameSize, recRotation);
			bool doRotation = false;
			bool rotationAllowed = true;
			result = CheckOrientation(frame, ref doRotation, recRotation, ref dictionary, ref rotationAllowed);

			if (result.IsError) return result;

			bool sizeRotateNecessary = false;
			// sizeRotateNecessary comes back true when the best fit needs the alternate size
			// (FrameSizeRotated) rather than the current one. It can only become true when
			// rotationAllowed is still true, which is the ioAuto case with no recommendation.
			int areaIndex = SearchFreeArea(frame.ID, ref sizeRotateNecessary, dictionary, rotationAllowed);

			int unsinkedAreaIndex = areaIndex;
			bool sinked = false;
			// Sinking is only tried when the best area is the last, open one. A frame that fits an
			// enclosed pocket is placed there directly.
			if (areaIndex == _freeArea.Count - 1 && areaIndex >= 0)
			{
				// Sink area
				sinked = SinkRectangle(frame.ID, ref dictionary, ref areaIndex, ref sizeRotateNecessary, rotationAllowed);

				if (sinked)
				{
					EnhancedPackingLogger.WriteDebugMessage("Found sinkable frame at " + areaIndex.ToString());
				}
			}

			// Only ioAuto applies the size swap chosen by the search. In the other modes, any swap
			// the search or sinking asked for is not applied.
			if (_orientation == ImageOrientation.ioAuto)
			{
				if (doRotation && sizeRotateNecessary)
				{
					dictionary[frame.ID].Rotate();
					EnhancedPackingLogger.WriteDebugMessage("Frame was rotated and frame fits unrotated in an area --> Rotate back");
					EnhancedPackingLogger.WriteDebugFrameSizes(dictionary[frame.ID].FrameSize, dictionary[frame.ID].FrameSizeRotated);
				}
				else if (!doRotation && sizeRotateNecessary)
				{
					dictionary[frame.ID].Rotate();
					doRotation = true;
					EnhancedPackingLogger.WriteDebugMessage("Frame was unrotated and frame fits rotated in an area --> Rotate");
					EnhancedPackingLogger.WriteDebugFrameSizes(dictionary[frame.ID].FrameSize, dictionary[frame.ID].FrameSizeRotated);
				}
			}

			// Runs after the swap above so ComputeFreeAreas uses the final FrameSize. It reshapes
			// the pocket to the frame's height before that pocket is used as the position below.
			if (sinked)
			{
				ComputeFreeAreas(frame.ID, ref dictionary, unsinkedAreaIndex, areaIndex);
			}

			// Speichert die Position im aktuell gewaehlten Koordinatensystem
			Rectangle positionRect = new Rectangle();

			// When no area fits, a rectangle at the origin with the frame size stands in for the
			// position, so the union and log still work before the error is returned below.
			if (areaIndex == -1)
				positionRect.Size = dictionary[frame.ID].FrameSize;
			else
				positionRect = _freeArea[areaIndex];

			// location in px
			Rectangle newFrameRect = new Rectangle(new Point(positionRect.X, positionRect.Y), dictionary[frame.ID].FrameSize);

			// The union grows before any check, so a rejected frame still enlarges
			// currentUnionRect; PackFrames replaces it on failure.
			currentUnionRect = Rectangle.Union(currentUnionRect, newFrameRect);

			EnhancedPackingLogger.WriteDebugMessage("New Location: " + newFrameRect.ToString() + " in Area " + areaIndex.ToString() + " " + positionRect.ToString());

			// These warnings return before the position is stored and before the free areas are
			// split, so the area stays free and the frame keeps no new position.
			if (_noVerticalTranslationAllowed)
			{
				if (0 < positionRect.Y)
					return QuarorioResultFactory.GetWarning(QuarorioResultType.NestingNotPlaceableOnTopMargin);

				if (_percentageOfWidthFreeForUse < 100 && positionRect.X > (_percentageOfWidthFreeForUse * _printArea.Right / 100))
					return QuarorioResultFactory.GetWarning(QuarorioResultType.NestingNotPlaceableOnTopMargin);
			}
			dictionary[frame.ID].X = positionRect.X;
			dictionary[frame.ID].Y = positionRect.Y;

			if (areaIndex == -1 || areaIndex >= _freeArea.Count)
			{
				result = QuarorioResultFactory.GetCustomError(string.Format(Localized.Resources.Properties.Resources.Nesting_UnableToPlace, FrameUtil.GetImageName(frame), FrameUtil.GetImagePageNo(frame)));
				EnhancedPackingLogger.WriteDebugMessage(result.UserMessage);
				result.NestedResults.Add(QuarorioResultFactory.GetError(QuarorioResultType.NestingPackingFailed));
				return result;
			}

			// Must come after the position is read from _freeArea, because this call removes that
			// area and inserts its leftovers.
			AddFreeFrameArea(newFrameRect, positionRect, areaIndex);

			// Calc paper usage.
			double paperUsage = GetPaperUsage(currentUnionRect);
			// Example: a paper usage of 0.873 is reported as 87 percent, because the cast
			// truncates.
			int usage = (int)(paperUsage * 100.0);

			result = QuarorioResultFactory.GetSuccess(string.Format(Localized.Resources.Properties.Resources.NestingImagePlacedPaperUsage, usage));

			// store rect
			SaveFrameRects(frame.ID, dictionary[frame.ID].FrameRectangle, dictionary[frame.ID].FrameRectangleRotated);

			EnhancedPackingLogger.WriteDebugFreeAreas(_freeArea, paperUsage * 100.0);
			return result;
		}

		/// <summary>
		/// Reads the frame's normal and rotated layout rectangles from its size XML and pads both
		/// by the frame distance, or by 1 where a distance component is 0 or less. For example,
		/// 200x100 with distance (5,0) becomes 205x101. A read error is only traced, and packing
		/// goes on with whatever rectangles the helper left.
		/// </summary>
		private RotationPositionItem CreateRotationPositionItem(IFrame frame)
		{
			Rectangle frameRect, rotFrameRect;
			frameRect = Rectangle.Empty;
			rotFrameRect = Rectangle.Empty;

			// get frame rects from sizexml
			IQuarorioResult result = EnhancedPackingHelper.GetLayoutSizeRectangles(frame, ref frameRect, ref rotFrameRect, _defaultUnit);
			if (!result.Succeeded)
			{
				System.Diagnostics.Trace.TraceError(string.Format("Layout size error, frameRect.Width: {0}, frameRect.Height: {1}, rotFrameRect.Width: {2}, rotFrameRect.Height: {3}", frameRect.Width, frameRect.Height, rotFrameRect.Width, rotFrameRect.Height));
			}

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

			// The image orientation stored here decides the ioLandscape and ioPortrait cases in
			// CheckOrientation.
			Orientation orientation = FrameUtil.GetOrientationFromImage(frame);
			return new RotationPositionItem(orientation,
				 frameRect.Size, rotFrameRect.Size, int.MaxValue, int.MinValue);
		}

		/// <summary>
		/// Finds an area where to put frame
		/// </summary>
		/// <param name="frameID">Frame ID</param>
		/// <param name="rotate">true, if area needs rotation of frame</param>
		/// <param name="dictionary">Dictionary where the frame ID is saved</param>
		/// <param name="rotationAllowed">true if rotation is allowed</param>
		/// <returns>Index in free area list, where the frame could be placed</returns>
		private int SearchFreeArea(Guid frameID, ref bool rotate, Dictionary<Guid, RotationPositionItem> dictionary, bool rotationAllowed)
		{
			int areaIndex = -1;
			double minGap = double.MaxValue;

			for (int i = 0; i < _freeArea.Count; i++)
			{
				// A gap of double.MaxValue means the size does not fit this area. Any other value
				// is a fit, and smaller is tighter.
				double gap = RectUtil.GapOfSizeInAreaWithHeightLimit(dictionary[frameID].FrameSize, _freeArea[i]);

				// Uses <= so that on equal gaps a later area wins. rotate is left as passed in
				// when no area fits at all.
				if (gap != double.MaxValue && gap <= minGap)
				{
					minGap = gap;
					areaIndex = i;
					rotate = false;
				}

				if (rotationAllowed)
				{
					gap = RectUtil.GapOfSizeInAreaWithHeightLimit(dictionary[frameID].FrameSizeRotated, _freeArea[i]);

					// Uses a strict < so the alternate size wins only when it fits strictly
					// tighter than every fit found so far, including the current size in the same
					// area.
					if (gap != double.MaxValue && gap < minGap)
					{
						minGap = gap;
						areaIndex = i;
						rotate = true;
					}
				}
			}

			return areaIndex;
		}

		/// <summary>
		/// Linear search by frame ID. A miss clears the list, so every later call returns none; an
		/// empty list, as outside ioAuto, also returns none.
		/// </summary>
		private RecRotation GetRecommendedRotation(Guid id, ref List<KeyValuePair<Guid, RecRotation>> list)
		{
			foreach (KeyValuePair<Guid, RecRotation> item in list)
			{
				if (item.Key == id)
					return item.Value;
			}

			list.Clear();
			return RecRotation.none;
		}

		/// <summary>
		/// Treats every free area except the last as an enclosed hole. It compares their total area
		/// with the region above the open area, which is the last area's width times its Y.
		/// Example: holes totalling 20000 with a last area 1000 wide at Y 400 give 1 - 20000 /
		/// 400000 = 0.95.
		/// </summary>
		private double GetPaperUsage(Rectangle currentUnionRect)
		{
			int vertArea = _freeArea.Count - 1;

			double usedArea = 0.0;
			int i;
			for (i = 0; i < vertArea; i++)
			{
				usedArea += RectUtil.GetRectDouble(_freeArea[i].Width) * RectUtil.GetRectDouble(_freeArea[i].Height);
			}

			double unionedFreeArea = usedArea;
			if (vertArea > -1)
				unionedFreeArea = RectUtil.GetRectDouble(_freeArea[vertArea].Width) * RectUtil.GetRectDouble(_freeArea[vertArea].Y);

			return 1.0 - (usedArea / unionedFreeArea);
		}

		/// <summary>
		/// A callback that sets its cancel flag makes this throw
		/// JobElementOperationCanceledException, which ends the whole pass through the catch in
		/// PackFramesInternal.
		/// </summary>
		private void CheckOperationInfo(IImage image, double progress)
		{
			if (_operationInfo != null)
			{
				string fileName = String.Empty;

				if (image != null)
					fileName = image.Name;

				bool cancelOperation = false;
				_operationInfo(progress, fileName, ref cancelOperation);

				if (cancelOperation)
				{
					throw new Caching.JobElements.JobElementOperationCanceledException();
				}
			}
		}

		/// <summary>
		/// First reads the image's own rotation option: rot90 and forceNinetyDeg count as already
		/// rotated, while rot0 and doNotCare do not. The orientation mode then decides whether to
		/// swap sizes now and whether later steps may still swap. Every mode except ioAuto without
		/// a recommendation forbids later swaps. When a swap happens, rotated is flipped so it
		/// tracks the frame's final state.
		/// </summary>
		private IQuarorioResult CheckOrientation(IFrame frame, ref bool rotated, RecRotation recRotation, ref Dictionary<Guid, RotationPositionItem> dictionary, ref bool allowRotation)
		{
			bool doRotation = false;

			switch (FrameUtil.GetImageFromFrame(frame).Layout.Rotate)
			{
					// Nach dem Image ausrichten
				case RotationOption.rot0:
					rotated = false;
					break;

					// 90° rotieren
				case RotationOption.rot90:
					rotated = true;
					break;

					// Ausrichten einhalten
				case RotationOption.doNotCare:
					rotated = false;
					break;

					// Force 90° rotation
				case RotationOption.forceNinetyDeg:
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
				// ioReset swaps exactly when the image's option asks for 90°.
				doRotation = rotated;
				allowRotation = false;
			}
			else if (_orientation == ImageOrientation.ioLandscape)
			{
				// ioLandscape swaps frames whose image is Horizontal; ioPortrait below swaps all
				// others.
				if (dictionary[frame.ID].ImageOrientation == Orientation.Horizontal)
					doRotation = true;
				else
					doRotation = false;

				allowRotation = false;
			}
			else if (_orientation == ImageOrientation.ioPortrait)
			{
				if (dictionary[frame.ID].ImageOrientation == Orientation.Horizontal)
					doRotation = false;
				else
					doRotation = true;
				allowRotation = false;
			}
			else if (_orientation == ImageOrientation.ioAuto)
			{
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
		/// Chooses the orientation for ioAuto when there is no recommendation. The rules run in
		/// order: keep the orientation if the height exceeds the print width, and rotate if the
		/// width does. For example, a print width of 1000 and a 1200x800 frame rotate. Next, keep
		/// an exact-height fit in an enclosed area. Otherwise compare the two areas, using the 5%
		/// threshold on RectUtil's difference, and on a near tie rotate when the current height is
		/// larger. Last, force rotation when RectUtil.IsLargeArea reports 1.
		/// </summary>
		private void FindOptimizedOrientation(IFrame frame, ref bool doRotation, ref Dictionary<Guid, RotationPositionItem> dictionary)
		{
			Size size = dictionary[frame.ID].FrameSize;
			Size rotatedSize = dictionary[frame.ID].FrameSizeRotated;

			if (size.Height > _printArea.Width)
				return;

			if (size.Width > _printArea.Width)
			{
				EnhancedPackingLogger.WriteDebugMessage("Auto rotate oversized frame to portrait.");
				doRotation = true;
				return;
			}

			bool rotated = false;

			// Searches with rotation allowed. Only an enclosed (non-last) area whose height equals
			// the current frame height ends the decision early.
			int areaIndex = SearchFreeArea(frame.ID, ref rotated, dictionary, true);

			// found a free area (not the last, it's never optimal fitting, so go on an search optimal size.)
			if (areaIndex >= 0 && areaIndex != (_freeArea.Count - 1))
			{
				if (_freeArea[areaIndex].Height == size.Height)
				{
					doRotation = false;
					return;
				}
			}

			int unrotAreaSize = rotatedSize.Width * rotatedSize.Height;
			int rotatedAreaSize = size.Width * size.Height;

			double percentLimit = 5.0;
			double difference = RectUtil.GetDifferenceInPercent(size, rotatedSize);

			if ((rotatedAreaSize > unrotAreaSize) && (difference > percentLimit))
			{
				doRotation = true;

			}
			else if ((rotatedAreaSize < unrotAreaSize) && (difference > percentLimit))
			{
				doRotation = false;

			}
			else if (size.Height > rotatedSize.Height)
			{
				doRotation = true;

			}
			else if (size.Height < rotatedSize.Height)
			{
				doRotation = false;

			}
			else
			{
				doRotation = false;
			}

			if (!doRotation)
			{
				// If the max width is less that the width of an A3, we rotate
				if (RectUtil.IsLargeArea(size.Width, size.Height, _printArea.Width) == 1)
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

		private bool HasEnabledStrips(IFrame frame)
		{
			foreach (IJobElement element in frame.ReadOnlyChildsList)
			{
				IStrip strip = element as IStrip;

				if (strip != null && strip.Enable)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Looks, among the areas before the chosen open area, for the first one whose bottom
		/// touches that area's top, a pocket the frame can drop into. When both sizes fit, it picks
		/// the one leaving less spare width; on a tie it picks the alternate size. On success it
		/// replaces areaIndex and doRotation with the pocket and its orientation.
		/// </summary>
		private bool SinkRectangle(Guid frameID, ref Dictionary<Guid, RotationPositionItem> dictionary, ref int areaIndex, ref bool doRotation, bool rotationAllowed)
		{
			RotationPositionItem rotationPositionItem = dictionary[frameID];

			int sinkedAreaIndex = -1;
			bool sinkedDoRotation = doRotation;

			int top = _freeArea[areaIndex].Top;

			for (int i = 0; i < areaIndex; i++)
			{
				if (top == _freeArea[i].Bottom)
				{
					// Example: a 500-wide pocket with sizes 300 and 450 wide leaves 200 and 50, so
					// the alternate size is chosen.
					int horizontalSpaceForRect = _freeArea[i].Width - rotationPositionItem.FrameSize.Width;

					if (rotationAllowed)
					{
						int horizontalSpaceForRectRotated = _freeArea[i].Width - rotationPositionItem.FrameSizeRotated.Width;

						if (horizontalSpaceForRect < 0 && horizontalSpaceForRectRotated < 0)
							continue;

						if (horizontalSpaceForRect < 0)
						{
							sinkedDoRotation = true;
						}
						else if (horizontalSpaceForRectRotated < 0)
						{
							sinkedDoRotation = false;
						}
						else if (horizontalSpaceForRect < horizontalSpaceForRectRotated)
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
						if (horizontalSpaceForRect < 0)
							continue;

						sinkedDoRotation = false;
					}

					sinkedAreaIndex = i;
					break;
				}
			}

			if (sinkedAreaIndex == -1)
				return false;

			if (!ValidateSinking(rotationPositionItem, areaIndex, ref sinkedAreaIndex, doRotation, ref sinkedDoRotation))
				return false;

			areaIndex = sinkedAreaIndex;
			doRotation = sinkedDoRotation;

			return true;
		}

		/// <summary>
		/// Accepts the sink outright if the index or the orientation is unchanged. Otherwise, the
		/// fixed modes reject a sink that needs the alternate size. A sink is also rejected if its
		/// bottom would lie below the unsunk bottom, or if its right edge would pass the print-area
		/// width.
		/// </summary>
		private bool ValidateSinking(RotationPositionItem rotationPositionItem, int unsinkedAreaIndex, ref int sinkedAreaIndex, bool unsinkedDoRotation, ref bool sinkedDoRotation)
		{
			// No sinking to do
			if (unsinkedAreaIndex == sinkedAreaIndex)
				return true;

			if (unsinkedDoRotation == sinkedDoRotation)
				return true;

			switch (_orientation)
			{
				case ImageOrientation.ioReset:
				case ImageOrientation.ioNoRotate:
				case ImageOrientation.ioLandscape:
				case ImageOrientation.ioPortrait:

					if (sinkedDoRotation)
					{
						return false;
					}
					break;

				case ImageOrientation.ioAuto:
					break;
			}


			int unsinkBottom = GetBottom(rotationPositionItem, unsinkedAreaIndex, unsinkedDoRotation);

			if (GetBottom(rotationPositionItem, sinkedAreaIndex, sinkedDoRotation) > unsinkBottom)
			{
				EnhancedPackingLogger.WriteDebugMessage("Sinked frame bottom is lower than unsiked frame bottom -> so don't perform sinking");
				return false;
			}

			// Check if frame would overlap at the right side of print area
			if (GetRight(rotationPositionItem, sinkedAreaIndex, sinkedDoRotation) > _printArea.Width)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Bottom a frame would reach in the given area: the area's top plus the height of the
		/// chosen orientation.
		/// </summary>
		private int GetBottom(RotationPositionItem rotationPositionItem, int areaIndex, bool doRotation)
		{
			Rectangle unsinkedAreaRect = _freeArea[areaIndex];
			int height = rotationPositionItem.FrameRectangle.Height;

			if (doRotation)
				height = rotationPositionItem.FrameRectangleRotated.Height;

			return unsinkedAreaRect.Top + height;
		}

		private int GetRight(RotationPositionItem rotationPositionItem, int areaIndex, bool doRotation)
		{
			Rectangle rect = _freeArea[areaIndex];

			int width = rotationPositionItem.FrameRectangle.Width;

			if (doRotation)
				width = rotationPositionItem.FrameRectangleRotated.Width;

			return rect.Location.X + width;
		}

		/// <summary>
		/// Apply changes in the _freeArea list,
		/// 
		/// Create new free areas if needed and change the size of the free areas
		/// </summary>
		private bool ComputeFreeAreas(Guid frameID, ref Dictionary<Guid, RotationPositionItem> dictionary, int lastArea, int foundIndex)
		{
			if (lastArea < 0)
			{
				lastArea = foundIndex;
			}

			RotationPositionItem rotationPositionItem = dictionary[frameID];
			Rectangle newLastFreeArea = Rectangle.Empty;
			Rectangle leftFreeRectangle = Rectangle.Empty;
			Rectangle rightFreeRectangle = Rectangle.Empty;
			Rectangle foundFreeArea = Rectangle.Empty;

			// rectangle left side from sinked frame
			int leftRectWidth = _freeArea[foundIndex].X;
			int leftRectHeight = rotationPositionItem.FrameSize.Height - _freeArea[foundIndex].Height;
			leftFreeRectangle = new Rectangle(0, _freeArea[lastArea].Y, leftRectWidth, leftRectHeight);

			// rectangle right side from sinked frame
			int rightRectX = _freeArea[foundIndex].X + _freeArea[foundIndex].Width;
			int rightRectWidth = _freeArea[lastArea].Width - rightRectX;
			rightFreeRectangle = new Rectangle(rightRectX, _freeArea[lastArea].Y, rightRectWidth, leftRectHeight);

			// change last free area size
			newLastFreeArea = _freeArea[lastArea];

			int test = _freeArea[foundIndex].Y + rotationPositionItem.FrameSize.Height;

			if (test > newLastFreeArea.Y)
				newLastFreeArea.Y = test;
			newLastFreeArea.Height = _freeArea[lastArea].Height - leftRectHeight;

			foundFreeArea = _freeArea[foundIndex];
			foundFreeArea.Height = rotationPositionItem.FrameSize.Height;

			// apply changes
			_freeArea[lastArea] = newLastFreeArea;
			EnhancedPackingLogger.WriteDebugMessage("Change free area at index " + lastArea.ToString() + "(" + newLastFreeArea.ToString() + ")");

			_freeArea[foundIndex] = foundFreeArea;
			EnhancedPackingLogger.WriteDebugMessage("Change free area in " + foundIndex.ToString() + "(" + foundFreeArea.ToString() + ")");

			if (rightFreeRectangle.Width > 0 && rightFreeRectangle.Height > 0)
			{
				EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + (foundIndex + 1).ToString() + "(" + rightFreeRectangle.ToString() + ")");
				_freeArea.Insert(foundIndex + 1, rightFreeRectangle);
			}

			if (leftFreeRectangle.Width > 0 && leftFreeRectangle.Height > 0)
			{
				EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + (foundIndex + 1).ToString() + "(" + leftFreeRectangle.ToString() + ")");
				_freeArea.Insert(foundIndex + 1, leftFreeRectangle);
			}

			return true;
		}

		/// <summary>
		/// Replaces the used area with its leftovers: the strip past the frame's height, kept full
		/// width, and the strip right of the frame, kept at frame height. Example: area
		/// (0,0,1010,2010) with a 305x205 frame gives (0,205,1010,1805) and (305,0,705,205).
		/// </summary>
		private void AddFreeFrameArea(Rectangle frameRect, Rectangle frameArea, int index)
		{
			System.Diagnostics.Trace.WriteLineIf(index > _freeArea.Count, ToString() + "AddFreeFrameArea");

			if (index <= _freeArea.Count)
				_freeArea.RemoveAt(index);
			else
				return;

			// Rechteck ueber dem inserted
			Rectangle verticalRect = new Rectangle(frameArea.X, frameArea.Y + frameRect.Height, frameArea.Width, frameArea.Height - frameRect.Height);

			if (verticalRect.Height > 0)
			{
				int insertIndex = GetIndexOfLastUpperArea(index, verticalRect);
				_freeArea.Insert(insertIndex, verticalRect);
				EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + insertIndex.ToString() + "(" + verticalRect.ToString() + ")");
			}

			// Rechteck rechts vom inserted
			Rectangle horizontalRect = new Rectangle(frameArea.X + frameRect.Width, frameArea.Y, frameArea.Width - frameRect.Width, frameRect.Height);

			if (horizontalRect.Width > 0)
			{
				MergeHorizontalArea(horizontalRect, frameArea, frameRect, index);
			}
		}

		/// <summary>
		/// Finds where to insert the strip past the frame's height: before the first area from
		/// start onward whose Y is larger, or at the end when start equals the count. With a single
		/// remaining area it goes first. If none is larger, it falls back to start after tracing an
		/// error.
		/// </summary>
		private int GetIndexOfLastUpperArea(int start, Rectangle verticalRect)
		{
			if (start == _freeArea.Count)
				return start;

			if (_freeArea.Count == 1)
				return 0;

			for (int i = start; i < _freeArea.Count; i++)
			{
				if (_freeArea[i].Y > verticalRect.Y)
					return i;
			}

			System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "GetIndexOfLastUpperArea", "EnhancedPacking: failed to get a upper free area."));
			return start;
		}

		/// <summary>
		/// Tries to join the new right-hand strip with an area whose bottom meets the strip's top.
		/// The width gap is strip width minus that area's width, so any narrower or equal strip
		/// passes the 5000 limit. A merge is kept only if the merged rectangle is at least as large
		/// as the existing one. Any remainder takes the old slot and the merged rectangle follows
		/// it; with no merge, the strip is inserted at index.
		/// </summary>
		private void MergeHorizontalArea(Rectangle horizontalRect, Rectangle frameArea, Rectangle frameRect, int index)
		{
			int beginning = horizontalRect.Top;
			int maxSingleGap = 5000;

			for (int i = 0; i < _freeArea.Count; i++)
			{
				if (beginning == _freeArea[i].Bottom)
				{
					int gap = (horizontalRect.Width) - (_freeArea[i].Width);

					if (gap <= maxSingleGap)
					{
						Rectangle mergedRect;
						Rectangle remaingRect;

						if (GetMergedRects(_freeArea[i], horizontalRect, out mergedRect, out remaingRect))
						{
							double newArea = ((double)(mergedRect.Height)) * ((double)(mergedRect.Width));
							double oldArea = ((double)(_freeArea[i].Height)) * ((double)(_freeArea[i].Width));

							if (newArea >= oldArea)
							{
								if (remaingRect.Width > 0)
								{
									_freeArea[i] = remaingRect;
									EnhancedPackingLogger.WriteDebugMessage("Merge: Change free area at index " + i.ToString() + "(" + remaingRect.ToString() + ")");
									_freeArea.Insert(i + 1, mergedRect);
									EnhancedPackingLogger.WriteDebugMessage("Merge: Add free area at index " + (i + 1).ToString() + "(" + mergedRect.ToString() + ")");
									return;
								}
								else
								{
									_freeArea[i] = mergedRect;
									EnhancedPackingLogger.WriteDebugMessage("Merge: Change free area at index " + i.ToString() + "(" + mergedRect.ToString() + ")");
									return;
								}
							}
						}
					}
				}
			}

			// add new area
			if (horizontalRect.Width > 0)
			{
				EnhancedPackingLogger.WriteDebugMessage("Add free area at index " + index.ToString() + "(" + horizontalRect.ToString() + ")");
				_freeArea.Insert(index, horizontalRect);
			}
		}

		/// <summary>
		/// Joins two vertically adjacent rectangles that share a left or right edge. Same left:
		/// (0,0,300,100) and (0,100,500,200) give merged (0,0,300,300) and remainder
		/// (300,100,200,200). Same right: (0,0,500,100) and (200,100,300,200) give merged
		/// (200,0,300,300) and remainder (0,0,200,100). If both edges match, the plain union is
		/// used with no remainder. If neither matches, it returns false.
		/// </summary>
		private static bool GetMergedRects(Rectangle rect1, Rectangle rect2, out Rectangle mergedRect, out Rectangle remainRect)
		{
			// how high
			if (rect1.X == rect2.X && rect1.Right == rect2.Right)
			{
				// same size -> simple merge
				mergedRect = Rectangle.Union(rect1, rect2);
				remainRect = new Rectangle();
			}
			else if (rect1.X == rect2.X)
			{
				// left is same
				Rectangle shortRect = rect1.Width < rect2.Width ? rect1 : rect2;
				Rectangle longRect = rect1.Width > rect2.Width ? rect1 : rect2;

				Rectangle upperRect = rect1.Y < rect2.Y ? rect1 : rect2;

				mergedRect = new Rectangle(rect1.X, upperRect.Y, shortRect.Width, rect1.Height + rect2.Height);
				remainRect = new Rectangle(shortRect.X + shortRect.Width, longRect.Y, longRect.Width - shortRect.Width, longRect.Height);
			}
			else if (rect1.Right == rect2.Right)
			{
				// right is same
				Rectangle shortRect = rect1.Left < rect2.Left ? rect1 : rect2;
				Rectangle longRect = rect1.Left > rect2.Left ? rect1 : rect2;

				Rectangle upperRect = rect1.Y < rect2.Y ? rect1 : rect2;

				mergedRect = new Rectangle(longRect.X, upperRect.Y, longRect.Width, rect1.Height + rect2.Height);
				remainRect = new Rectangle(shortRect.X, shortRect.Y, shortRect.Width - longRect.Width, shortRect.Height);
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
		/// Insert-or-replace, so a frame packed again keeps only its latest rectangles.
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
		/// Returns the stored rectangles for the frame. If either is missing, it rereads both from
		/// the size XML and only traces a read failure.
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
				IQuarorioResult result = EnhancedPackingHelper.GetLayoutSizeRectangles(frame, ref frameRect, ref rotFrameRect, _defaultUnit);

				if (!result.Succeeded)
					System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "GetFrameRects", "Unable to read rotated layout size."));
			}
		}
		#endregion
	}
}
