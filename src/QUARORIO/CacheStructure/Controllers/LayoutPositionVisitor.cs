/*
 * Places image frames inside the print area with SimplePacking, starting from a frame. VisitJob
 * packs all image frames of a job and honors FixedElements when any are set. VisitFrame checks the
 * frame's unit and size. For a non-repetition frame it then repacks every image frame of the job
 * root; for a repetition frame it first packs the root's frames and then packs the given frame
 * after them. Both paths store the union of packed frames in _CurrentUnionRect, and on roll paper
 * they size the job add-ons from its bottom edge.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;


using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.StaticFct;   
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CacheStructure.Packaging;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using JobElements = QUARORIO.Caching.JobElements;

namespace QUARORIO.CacheStructure.Controllers
{
    public class LayoutPositionVisitor : LayoutVisitor<IFrame>
    {
        #region Private Fields

        /// <summary>
        /// Passed by reference to every packing call, which can update it. Start resets no field of
        /// this class, so the value carries over between calls on the same instance.
        /// </summary>
        private Rectangle _CurrentUnionRect;
        /// <summary>
        /// Null by default. In that case, or when the list is empty, VisitJob leaves the packing's
        /// own fixed-element setting unchanged.
        /// </summary>
        private List<Guid> _fixedElements;

        #endregion

        #region Constructor

        public LayoutPositionVisitor(IJob jobRoot, ImagePlacement imagePlacement, IPrinterPool iPrinterPool, IPaperPool iPaperPool, LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList)
            : base(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList)
        {
        }

        #endregion

        /// <summary>
        /// Read only by VisitJob, so it must be set before the job is visited to take effect.
        /// </summary>
        public List<Guid> FixedElements
        {
            get { return _fixedElements; }
            set { _fixedElements = value; }
        }

        #region Public Methods

        /// <summary>
        /// Only an element that is both IVisited and a Frame is dispatched; the other cases return
        /// an error result rather than throwing.
        /// </summary>
        public override IQuarorioResult Start(IFrame frame)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");
            if (frame == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(@"Frame Element"));
            }
            else if (!(frame is IVisited))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(@"Visitor interface"));
            }
            else if (!(frame is JobElements.Frame))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(@"Frame interface"));
            }

            return VisitChildPattern.VisitChild(this, frame);
        }
        #region IVisitorJob Members

        public override IQuarorioResult VisitJob(JobElements.Job job)
        {
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(@"Job element"));
            }
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            LengthUnit printAreaUnit = UnitConverter.GetUnitFromID(_PrintAreaUnitID, _unitList);
            Point frameDistanceAsInt = _imagePlacement.GetFrameDistanceAsInt(printAreaUnit);
            IPacking packing = new SimplePacking(_PrintArea, frameDistanceAsInt);
            // An empty list is treated like null and is not passed on.
            if (_fixedElements != null && _fixedElements.Count != 0)
            {
                packing.FixedElements = _fixedElements;
            }
            // A failed packing result is still returned, but the roll adjustment below runs first
            // anyway.
            result = packing.PackFrames(FrameUtil.GetImageFrames(job), ref _CurrentUnionRect);
            #region For Roll Machines
            if (_iPaperPool.IsPaperSizeRoll(_JobRoot.PaperSizeID))
            {
                double jobElementWidth = _JobRoot.Layout.Width;
                // Trace: union Y 100, height 500 and frame distance Y 20 give 620, which is
                // converted by RectUtil.GetRectDouble before the roll bottom gap is added.
                double jobElementHeight = RectUtil.GetRectDouble(_CurrentUnionRect.Y + _CurrentUnionRect.Height + frameDistanceAsInt.Y) + _jobAddOnhelper.BottomGapForRoll;
                // As in VisitFrame, a false result of this call is turned into an error.
                if (!_jobAddOnhelper.SetJobAddOnsAndGetRestrictedAreas(jobElementWidth, jobElementHeight))
                {
                    return QuarorioResultFactory.GetCustomError("Was not able to adjust JobAddOns");
                }
            }
            #endregion
            return result;
        }

        public override IQuarorioResult VisitFrame(JobElements.Frame frame)
        {
            if (frame == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException(@"Frame element"));
            }
            ILayout layout = frame.Layout;
            // Print area and layout sizes are compared directly below, which is only meaningful
            // when both use the same unit.
            if (layout.UnitID != _PrintAreaUnitID)
            {
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException(@"Invalid unit"));
            }

            // Check if the layout is valid and wont exceed the printarea.
            var result = QuarorioResultFactory.GetSuccess();
            // Trace: with a print area of 1000 by 600, a layout 1200 wide fails with FrameToLarge,
            // whatever its height.
            if (layout.Width > _PrintArea.Width || layout.Height > _PrintArea.Height)
            {
                result = QuarorioResultFactory.GetError(QuarorioResultType.FrameToLarge);
                result.UserMessage = Resources.ErrMsg_FrameToLarge;
                return result;
            }
            
            LengthUnit printAreaUnit = UnitConverter.GetUnitFromID(_PrintAreaUnitID, _unitList);
            Point frameDistanceAsInt = _imagePlacement.GetFrameDistanceAsInt(printAreaUnit);

            // A non-repetition frame causes all of the job root's frames to be repacked from a
            // freshly initialized environment.
            if (FrameUtil.GetFrameType(frame) != FrameType.Repetition)
            {
                result = InitJobEnvironment();
                // An error from initialization stops the visit before any packing is done.
                if (result.IsError)
                {
                    return result;
                }

                result = new SimplePacking(_PrintArea, frameDistanceAsInt).PackFrames(FrameUtil.GetImageFrames(_JobRoot), ref _CurrentUnionRect);
            }
            else
            {
                // For a repetition frame, the root's frames are packed first so that this frame is
                // placed after them in the same union rectangle.
                ISimplePacking packing = new SimplePacking(_PrintArea, frameDistanceAsInt);
                InitFramePositions(frame, packing);
                result = packing.PackFrame(frame, ref _CurrentUnionRect);
            }

            #region For Roll Machines
            if (_iPaperPool.IsPaperSizeRoll(_JobRoot.PaperSizeID))
            {
                double jobElementWidth = _JobRoot.Layout.Width;
                // Same roll sizing as in VisitJob: the bottom of the union plus the frame
                // distance, converted, plus the roll bottom gap.
                double jobElementHeight = RectUtil.GetRectDouble(_CurrentUnionRect.Y + _CurrentUnionRect.Height + frameDistanceAsInt.Y) + _jobAddOnhelper.BottomGapForRoll;
                if (!_jobAddOnhelper.SetJobAddOnsAndGetRestrictedAreas(jobElementWidth, jobElementHeight))
                {
                    return QuarorioResultFactory.GetCustomError("Was not able to adjust JobAddOns");
                }
            }
            #endregion

            return result;
        }

        #endregion
        #endregion
        #region Private methods

        private void InitFramePositions(JobElements.Frame frameForVisit, IPacking packing)
        {
            // Resets the next position to the origin, then packs every image frame of the job root
            // into _CurrentUnionRect.
            _NextFramePosition = new Point(0, 0);
            packing.PackFrames(FrameUtil.GetImageFrames(_JobRoot), ref _CurrentUnionRect);
        }

        #endregion
    }
}
