/*
 * Automatically places a job's image frames on the print area by building a packing scheme and
 * letting it pack the frames. Start checks the job and passes it to VisitChildPattern.VisitChild;
 * VisitJob packs all image frames of a job, and VisitFrame reports progress and then
 * VisitFrameIntern checks one frame's unit and width before repacking. The scheme type is chosen
 * from the cutting optimization and the measurable-area flag, and each pack updates
 * _CurrentUnionRect by reference, so the occupied area carries over between calls. On roll paper,
 * a successful pack also repositions the job add-ons below the lowest packed frame.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Utilities;
using System.Drawing;
using QUARORIO.CacheStructure.Packaging;
using System.Collections;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.BasicTypes.Types;
using System.Diagnostics;
using QUARORIO.Caching.Globals;
using QUARORIO.Printers.IntegratedMeasurementDevices;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CacheStructure.Controllers
{
    public class LayoutAutoPlacementVisitor : LayoutVisitor<IJob>
    {
        /// <summary>
        /// Bounding rectangle of everything packed so far; it starts empty and each PackFrames call
        /// updates it by reference.
        /// </summary>
        private Rectangle _CurrentUnionRect = Rectangle.Empty;
        /// <summary>
        /// Only NoCuttingOptimization selects the plain or measurable-area schemes; any other value
        /// selects the cutting-lines scheme. Only the placement-mode constructor sets it; otherwise
        /// it keeps its default value.
        /// </summary>
        private QUARORIO.BasicTypes.Types.CuttingOptimization _cuttingOptimization;
        private QUARORIO.BasicTypes.Types.ImageOrientation _orientationMode;
        /// <summary>
        /// Progress and cancel callback; when null, VisitFrame skips progress reporting entirely.
        /// </summary>
        private Caching.JobElements.SetInfoDelegate _operationInfo;
        private bool _noVerticalTranslationAllowed;
        /// <summary>
        /// Comparer handed to every packing scheme created here.
        /// </summary>
        private IComparer<QUARORIO.Caching.Interfaces.IJobElement> _comparer;
        /// <summary>
        /// When true and no cutting optimization is set, the measurable-area scheme replaces the
        /// plain one.
        /// </summary>
        private bool _useMeasurableArea;

        /// <summary>
        /// Orientation-mode constructor: it takes the orientation directly, derives large-image
        /// rotation from it, and sets the stripe options. The cutting optimization and the progress
        /// callback are left unset.
        /// </summary>
        public LayoutAutoPlacementVisitor(IJob jobRoot, QUARORIO.CPTypes.ImagePlacement.ImagePlacement imagePlacement, QUARORIO.CPTypes.System.IPrinterPool iPrinterPool, QUARORIO.CPTypes.System.IPaperPool iPaperPool, QUARORIO.BasicTypes.Types.LengthUnit defaultUnit, Dictionary<QUARORIO.BasicTypes.Types.LengthUnit, Guid> unitList, QUARORIO.BasicTypes.Types.ImageOrientation orientationMode, QUARORIO.BasicTypes.Types.LargeImage largeImage, IComparer<QUARORIO.Caching.Interfaces.IJobElement> comparer, bool noVerticalTranslationAllowed, int percentageOfWidthFreeForUse, bool useMeasurableArea)
            : this(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList, useMeasurableArea, comparer)
        {
            _orientationMode = orientationMode;
            _largeImageRotation = GetLargeImageRotation(largeImage, orientationMode);
            _noVerticalTranslationAllowed = noVerticalTranslationAllowed;
            _percentageOfWidthFreeForUse = percentageOfWidthFreeForUse;
        }

        /// <summary>
        /// Placement-mode constructor: it maps the placement mode to an orientation. Large-image
        /// rotation, the width percentage and the vertical-translation flag keep their initial
        /// values (true, 100, false).
        /// </summary>
        public LayoutAutoPlacementVisitor(IJob jobRoot, QUARORIO.CPTypes.ImagePlacement.ImagePlacement imagePlacement, QUARORIO.CPTypes.System.IPrinterPool iPrinterPool, QUARORIO.CPTypes.System.IPaperPool iPaperPool, QUARORIO.BasicTypes.Types.LengthUnit defaultUnit, Dictionary<QUARORIO.BasicTypes.Types.LengthUnit, Guid> unitList, QUARORIO.BasicTypes.Types.CuttingOptimization cuttingOptimization, QUARORIO.BasicTypes.Types.AutoPlacementMode placementMode, IComparer<QUARORIO.Caching.Interfaces.IJobElement> comparer, QUARORIO.Caching.JobElements.SetInfoDelegate operationInfo, bool useMeasurableArea)
            : this(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList, useMeasurableArea, comparer)
        {
            _cuttingOptimization = cuttingOptimization;
            _orientationMode = GetOrientationMode(placementMode);
            _operationInfo = operationInfo;
        }

        /// <summary>
        /// These initializers run before any constructor body, which is why the placement-mode
        /// constructor ends up with true and 100.
        /// </summary>
        private bool _largeImageRotation = true;
        private int _percentageOfWidthFreeForUse = 100;

        /// <summary>
        /// Shared constructor that both public constructors chain to; it stores only the
        /// measurable-area flag and the comparer.
        /// </summary>
        public LayoutAutoPlacementVisitor(IJob jobRoot, QUARORIO.CPTypes.ImagePlacement.ImagePlacement imagePlacement, QUARORIO.CPTypes.System.IPrinterPool iPrinterPool, QUARORIO.CPTypes.System.IPaperPool iPaperPool, QUARORIO.BasicTypes.Types.LengthUnit defaultUnit, Dictionary<QUARORIO.BasicTypes.Types.LengthUnit, Guid> unitList, bool useMeasurableArea, IComparer<QUARORIO.Caching.Interfaces.IJobElement> comparer)
            : base(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList)
        {
            _useMeasurableArea = useMeasurableArea;
            _comparer = comparer;
        }

        /// <summary>
        /// Entry point: the job must be non-null, must implement IVisited and must be the concrete
        /// Job type. Each failed check returns an error result instead of throwing.
        /// </summary>
        public override QUARORIO.CPTypes.QuarorioResult.IQuarorioResult Start(IJob job)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info,
                ToString() + ".Start()");

            if (job is null)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory
                    .GetErrorFromException(new NullReferenceException("Job element"));
            }

            if ((job as IVisited) is null)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory
                    .GetErrorFromException(new NullReferenceException("Job interface"));
            }
            if ((job as Caching.JobElements.Job) is null)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory
                  .GetErrorFromException(new NullReferenceException("Job interface"));
            }

            // Traversal of the job is delegated to VisitChildPattern, which receives this visitor.
            return VisitChildPattern.VisitChild(this, job);
        }

        public override QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitJob(Caching.JobElements.Job job)
        {
            if (job is null)
            {
                // A null job yields an error result rather than an exception, so callers always
                // get an IQuarorioResult back.
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job element"));
            }

            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result
                = CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();

            // The frame distance is taken as integers in the print area's unit, the same unit as
            // _PrintArea.
            BasicTypes.Types.LengthUnit printAreaUnit = UnitConverter.
                GetUnitFromID(_PrintAreaUnitID, _unitList);
            Point framedist = _imagePlacement.GetFrameDistanceAsInt(printAreaUnit);

            // Printer measurement constraints come from the job's printer model; only the
            // measurable-area and cutting-lines schemes take them.
            IPrinterInternalMeasurementDeviceConstraints printerConstraints
                = _iPrinterPool.GetPrinter(job.Printer).Model.MeasureDeviceConstraints;

            IEnhancedPacking scheme = default;

            if (_cuttingOptimization == BasicTypes.Types.CuttingOptimization.NoCuttingOptimization)
            {
                if(_useMeasurableArea)
                {
                    scheme = MeasurableAreaEnhancedPacking.Create(_PrintArea, framedist, job.Layout.GetLayoutUnit(_unitList), _unitList, _comparer, printerConstraints);
                }
                else
                {
                    scheme = EnhancedPacking.Create(_PrintArea, framedist, job.Layout.GetLayoutUnit(_unitList), _unitList, _comparer);
                }
            }
            else
            {
                scheme = CuttingLinesEnhancedPacking.Create(_PrintArea, framedist, job.Layout.GetLayoutUnit(_unitList), _unitList, _cuttingOptimization, _comparer, printerConstraints);
            }

            // The callback and orientation settings must be set before PackFrames, because packing
            // reads them.
            scheme.OperationInfo = _operationInfo;
            scheme.ImageOrientation = _orientationMode;
            scheme.RotateLargeImages = _largeImageRotation;

            // All image frames of this job are packed in one call, and the updated union rectangle
            // stays in the field for later frames.
            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult packingResult = scheme.PackFrames(FrameUtil.GetImageFrames(job), ref _CurrentUnionRect);

            // only available with rolls
            if (_iPaperPool.IsPaperSizeRoll(_JobRoot.PaperSizeID))
            {
                // The add-on area length is the root layout width, and its top edge is the bottom
                // of the packed area plus the roll's bottom gap. For example, union Y 100 and
                // height 400 give 500 before conversion, plus the gap.
                double newlength = ((IJobElement)_JobRoot).Layout.Width;
                double maxy = RectUtil.GetRectDouble(_CurrentUnionRect.Y + _CurrentUnionRect.Height) + _jobAddOnhelper.BottomGapForRoll;

                _jobAddOnhelper.SetJobAddOnsAndGetRestrictedAreas(newlength, maxy);
            }

            return packingResult;
        }

        public override QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitFrame(Caching.JobElements.Frame frame)
        {
            #region operationInfo
            // One progress report per frame: the first child with a non-empty file path is
            // reported at 100. The name is sent only when that child is an IImage; otherwise an
            // empty name is sent.
            if (_operationInfo != null)
            {
                bool cancel = false;

                string fileName = string.Empty;

                foreach (IJobElement frameChild in frame.ReadOnlyChildsList)
                {
                    if (!string.IsNullOrEmpty(frameChild.FilePathName) == true)
                    {
                        if (frameChild is IImage)
                        {
                            fileName = ((IImage)frameChild).Name;

                        }

                        _operationInfo(100, fileName, ref cancel);
                        break;
                    }
                }
                // A cancel request from the callback throws rather than returning an error result,
                // so the whole placement run unwinds.
                if (cancel)
                {
                    throw new Caching.JobElements.JobElementOperationCanceledException();
                }
            }
            #endregion

            if (frame == null)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame element"));
            }

            return VisitFrameIntern(frame);
        }

        private QUARORIO.CPTypes.QuarorioResult.IQuarorioResult VisitFrameIntern(Caching.JobElements.Frame frame)
        {
            // The frame must already use the print area's unit, because sizes are compared without
            // conversion.
            ILayout layout = frame.Layout;
            //Avoid unit convert here! The input plate-layout has the same unit as the output plate-set-layout
            if (layout.UnitID != _PrintAreaUnitID)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Invalid unit"));
            }

            QUARORIO.CPTypes.QuarorioResult.IQuarorioResult result = CPTypes.QuarorioResult.QuarorioResultFactory.GetSuccess();

            // check if framesize exceeds printarearectsize
            if (RectUtil.GetRectInt(layout.Width) > _PrintArea.Width)
            {
                double frameWidth, frameHeigh;
                result = FrameUtil.ReadRotatedFrameSize(frame.SizeXml, layout.GetLayoutUnit(_unitList), out frameWidth, out frameHeigh);
                
                if (result.IsError)
                {
                    return result;
                }

                if (frame.PaperTintAreaType == CPTypes.Types.PaperTintAreaType.OffsetPaperTintArea)
                {
                    frameWidth += frame.PaperTintArea.X0 + frame.PaperTintArea.X1;
                    frameHeigh += frame.PaperTintArea.Y0 + frame.PaperTintArea.Y1;
                }

                if (RectUtil.GetRectInt(frameWidth) > _PrintArea.Width)
                {
                    // Add-on positions are reset before the too-large error is returned, so no
                    // partial add-on layout is left behind.
                    _jobAddOnhelper.ResetJobAddonPositions();

                    result = CPTypes.QuarorioResult.QuarorioResultFactory.GetError(CPTypes.QuarorioResult.QuarorioResultType.AutoPlace_ToLarge);

                    result.UserMessage = Resources.ErrMsg_FrameToLarge;
                    return result;
                }
            }

            BasicTypes.Types.LengthUnit printAreaUnit = UnitConverter.GetUnitFromID(_PrintAreaUnitID, _unitList);
            Point framedist = _imagePlacement.GetFrameDistanceAsInt(printAreaUnit);

            // The job root is needed below for the printer, the frame list and the paper size, so
            // a missing root ends the visit with an error.
            if (_JobRoot is null)
            {
                return CPTypes.QuarorioResult.QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Job is null."));
            }

            IPrinterInternalMeasurementDeviceConstraints printerConstraints
                = _iPrinterPool.GetPrinter(_JobRoot.Printer).Model.MeasureDeviceConstraints;

            // Non-stripe frames re-initialize the job environment and then repack the job root's
            // image frames. Stripe frames instead take the vertical-translation and width limits,
            // and the frame itself is appended to the list.
            if (FrameUtil.GetFrameType(frame) != QUARORIO.CPTypes.Types.FrameType.Stripe)
            {
                // InitJobEnvironment must succeed before packing; its error is returned unchanged.
                result = InitJobEnvironment();
                if (result.IsError)
                {
                    return result;
                }

                // Unlike VisitJob, no progress callback is given to the scheme here.
                IEnhancedPacking scheme = null;
                if (_cuttingOptimization == BasicTypes.Types.CuttingOptimization.NoCuttingOptimization)
                {
                    if (_useMeasurableArea)
                    {
                        scheme = MeasurableAreaEnhancedPacking.Create(_PrintArea, framedist, layout.GetLayoutUnit(_unitList), _unitList, _comparer, printerConstraints);
                    }
                    else
                    {
                        scheme = EnhancedPacking.Create(_PrintArea, framedist, layout.GetLayoutUnit(_unitList), _unitList, _comparer);
                    }

                }
                else
                {
                    scheme = CuttingLinesEnhancedPacking.Create(_PrintArea, framedist, layout.GetLayoutUnit(_unitList), _unitList, _cuttingOptimization, _comparer, printerConstraints);
                }

                scheme.ImageOrientation = _orientationMode;
                scheme.RotateLargeImages = _largeImageRotation;
                result = scheme.PackFrames(FrameUtil.GetImageFrames(_JobRoot), ref _CurrentUnionRect);

            }
            else
            {
                IEnhancedPacking scheme = null;
                if (_cuttingOptimization == BasicTypes.Types.CuttingOptimization.NoCuttingOptimization)
                {
                    if (_useMeasurableArea)
                    {
                        scheme = MeasurableAreaEnhancedPacking.Create(_PrintArea, framedist, layout.GetLayoutUnit(_unitList), _unitList, _comparer, printerConstraints);
                    }
                    else
                    {
                        scheme = EnhancedPacking.Create(_PrintArea, framedist, layout.GetLayoutUnit(_unitList), _unitList, _comparer);
                    }
                }
                else
                {
                    scheme = CuttingLinesEnhancedPacking.Create(_PrintArea, framedist, layout.GetLayoutUnit(_unitList), _unitList, _cuttingOptimization, _comparer, printerConstraints);
                }

                scheme.NoVerticalTranslationAllowed = _noVerticalTranslationAllowed;
                // The width percentage is applied only when vertical translation is forbidden and
                // the value is below 100; otherwise the scheme keeps its own setting.
                if(_noVerticalTranslationAllowed && _percentageOfWidthFreeForUse < 100)
                {
                    scheme.PercentageOfWidthFreeForUse = _percentageOfWidthFreeForUse;
                }

                // This returns early if the result carried over from the width check did not
                // succeed.
                if (!result.Succeeded)
                {
                    return result;
                }

                // The next placement position restarts at the origin before the stripe's repack.
                _NextFramePosition = new Point(0, 0);
                scheme.ImageOrientation = _orientationMode;
                scheme.RotateLargeImages = _largeImageRotation;
                // also add self
                IList<IJobElement> list = FrameUtil.GetImageFrames(_JobRoot);
                // The stripe frame is appended so that it is packed together with the frames
                // already in the job.
                list.Add(frame);

                result = scheme.PackFrames(list, ref _CurrentUnionRect);
            }

            // reset if failure
            if (!result.Succeeded)
            {
                // A failed pack resets the add-on positions.
                _jobAddOnhelper.ResetJobAddonPositions();
            }
            else
            {

                // only available with rolls
                if (_iPaperPool.IsPaperSizeRoll(_JobRoot.PaperSizeID))
                {
                    double newlength = ((IJobElement)_JobRoot).Layout.Width;
                    // Unlike VisitJob, the frame distance is subtracted from the bottom edge here.
                    // For example, Y 100, height 400 and distance 10 give 490 before conversion,
                    // plus the bottom gap.
                    double maxy = RectUtil.GetRectDouble(_CurrentUnionRect.Y + _CurrentUnionRect.Height - framedist.Y) + _jobAddOnhelper.BottomGapForRoll;
                    _jobAddOnhelper.SetJobAddOnsAndGetRestrictedAreas(newlength, maxy);

                }

            }
            return result;
        }

        private ImageOrientation GetOrientationMode(AutoPlacementMode placement)
        {
            // Both Rotation_90_and_270 and LandscapeAndFlip map to landscape. Rotation_0_and_180
            // and any value not listed fall through to PortraitAndFlip.
            switch (placement)
            {
                case AutoPlacementMode.NoRotation:
                    return ImageOrientation.ioPortrait;

                case AutoPlacementMode.Rotation_90_and_270:
                case AutoPlacementMode.LandscapeAndFlip:
                    return ImageOrientation.ioLandscape;

                case AutoPlacementMode.Rotation_90_and_270_reversly:
                    return ImageOrientation.ReverseLandscape;

                case AutoPlacementMode.Rotation_90_Degrees:
                    return ImageOrientation.Rotate90Degrees;

                case AutoPlacementMode.Rotation_0_and_180:
                default:
                    return ImageOrientation.PortraitAndFlip;
            }
        }

        private bool GetLargeImageRotation(LargeImage largeImage, ImageOrientation orientation)
        {
            // PortraitAndFlip orientation always allows large-image rotation, whatever the
            // large-image setting.
            if (orientation == ImageOrientation.PortraitAndFlip)
            {
                return true;
            }
            else
            {
                // Otherwise the portrait-family settings allow rotation and the landscape-family
                // settings forbid it; any other value allows it.
                switch (largeImage)
                {
                    case LargeImage.PortraitAndFlipped:
                        return true;
                    case LargeImage.PortraitAndFlippedForbidden:
                        return true;
                    case LargeImage.PortraitForced:
                        return true;
                    case LargeImage.LandscapeAndFlipped:
                        return false;
                    case LargeImage.LandscapeAndFlippedForbidden:
                        return false;
                    case LargeImage.LandscapeForced:
                        return false;
                    default:
                        return true;
                }
            }
        }
    }
}
