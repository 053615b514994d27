/*
 * Places image frames one after another on a job's printable area by writing an X and Y offset
 * into each frame's layout. The constructor works out the usable print rectangle from the printer
 * and paper pools and the job add-ons, and converts the horizontal and vertical frame spacing into
 * the print area's unit. Start checks the frame and dispatches it through VisitChildPattern, where
 * only VisitFrame does any work; the other visit methods return an error result or throw.
 * VisitFrame keeps state between calls. The first image frame is placed beside the image frames
 * already among the job's children. Each later one goes to the right of the frame visited just
 * before it, and wraps to a new row when it would cross the print area's right edge.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Caching.Managers;
using QUARORIO.Caching.Globals;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    using Localized.Resources.Properties;
    /// <summary>
    /// Adds the image layout position offset to the layout
    /// IMPORTANT: The current visitation implementation gives an expected result only if one image is visited once!
    /// </summary>
    public class AddImageLayoutPositionVisitor :IVisitorLauncher<IFrame>, IVisitor
    {
        #region Fields

        /// <summary>
        /// Stays true until the first image frame has been placed; it decides whether VisitFrame
        /// positions against the job's existing frames or against the previously visited frame.
        /// </summary>
        private bool _firstVisit = true;
        /// <summary>
        /// Image frames in visit order; non-image frames are never added, so they are skipped when
        /// the previous frame is looked up.
        /// </summary>
        private IList<IFrame> _visitedFrames = new List<IFrame>();
        /// <summary>
        /// Also used as the multiplier for the staggered positions of later out-of-area frames, and
        /// reset to 1 when those positions leave the print area.
        /// </summary>
        private int _outOfAreaCount = 0;// holds the number of frames which are out of the printable area!
       
        /// <summary>
        /// Set from the job layout only when the constructor gets through all its checks;
        /// VisitFrame rejects any frame whose layout unit differs from it.
        /// </summary>
        private Guid _PrintAreaUnitID = Guid.Empty;
        private IJob _JobRoot;
        /// <summary>
        /// Written by the DetermineFreeAreaOffset helpers and read by VisitFrame right after; when
        /// a later frame still fits in its row only X is rewritten, so Y carries over from the
        /// previous placement.
        /// </summary>
        private Point _NextFramePosition = new Point(0, 0);
        /// <summary>
        /// Integer print rectangle in the print area's unit; it keeps its default empty value if
        /// the constructor returns early.
        /// </summary>
        private Rectangle _PrintArea;

        /// <summary>
        /// Frame spacings from the image placement, converted to integers in the print area's unit.
        /// </summary>
        private int _iFrameDistanceX;
        private int _iFrameDistanceY;        
        
        #endregion
                              
        /// <summary>
        /// Returns an error result instead of throwing when the frame is null, does not implement
        /// IVisited, or is not the concrete Frame type; otherwise VisitChildPattern decides which
        /// visit method receives it.
        /// </summary>
        public IQuarorioResult Start(IFrame frame)
        {
            System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, this.ToString() + ".Start()");

            if (frame == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame Element"));

            if (!(frame is IVisited))
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Visitor interface"));

            if (!(frame is Frame))
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame interface"));

            return VisitChildPattern.VisitChild(this, frame);            
        }

        public IQuarorioResult VisitJob(Job job)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No job visitor"));
        }

        /// <summary>
        /// Sets the offset of one image frame. Both branches first let a helper fill
        /// _NextFramePosition, then build the placement from that position and the frame size, move
        /// it away if it starts beyond the print area, add spacing and write the result to the
        /// layout.
        /// </summary>
        public IQuarorioResult VisitFrame(Frame frame)
        {
            // Fixed at 0, so adding it to the offsets leaves them unchanged.
            double imageMargin = 0;

            #region check data     

            // Non-image frames succeed without being recorded or moved.
            if (!FrameUtil.IsImageFrame(frame))
            {
                return QuarorioResultFactory.GetSuccess();
            }

            if (frame == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame element"));

            ILayout frameLayout = frame.Layout;

            // Offsets and spacings are integers in the print area's unit, so a layout in another
            // unit cannot be placed and is reported as an error.
            if (frameLayout != null && frameLayout.UnitID != _PrintAreaUnitID)
                return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("Invalid unit"));

            #endregion

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            // Recorded before branching, so on every later visit the previous frame sits at index
            // Count - 2.
            _visitedFrames.Add(frame);

            if (_firstVisit)
            {               
                bool nextRow = true; bool nextColumn = false;

                // nextRow ends up false when the job already holds image frames, and true again
                // when the helper wraps to a new row.
                if (!DetermineFreeAreaOffset(frame, ref nextRow, ref nextColumn))
                    return QuarorioResultFactory.GetCustomError(Resources.UndeterminedFreeAreaOffset);

                Rectangle placement = new Rectangle(this._NextFramePosition, new Size(RectUtil.GetRectInt(frameLayout.Width), RectUtil.GetRectInt(frameLayout.Height)));
                // A start position right of or below the print area means the frame cannot fit; it
                // is parked at 1000,1000 and counted, so later out-of-area frames are staggered
                // from that count.
                if (_NextFramePosition.X > _PrintArea.Right || _NextFramePosition.Y > _PrintArea.Bottom)
                {
                    // move big frame completely out of printing area = ignoring rule
                    int farAway = 1000;
                    placement = new Rectangle(new Point(farAway, farAway), new Size(RectUtil.GetRectInt(frameLayout.Width), RectUtil.GetRectInt(frameLayout.Height)));
                    _outOfAreaCount++;
                }

                // Vertical spacing is added only below the first row, and horizontal spacing only
                // when the frame continues a row. Example: with a spacing of 5 and a helper
                // position of 200,0 in the same row, the offsets become 205 and 0.
                if (placement.Y > 0)
                    placement.Y += _iFrameDistanceY;

                if (!nextRow)
                    placement.X += _iFrameDistanceX;

                // GetRectDouble turns the integer placement back into the layout's double offsets.
                frameLayout.OffsetX = RectUtil.GetRectDouble(placement.X) + imageMargin;
                frameLayout.OffsetY = RectUtil.GetRectDouble(placement.Y) + imageMargin;

                _firstVisit = false;

                return result;
            }

            // The frame just added is last, so the entry before it is the previous image frame.
            IFrame frameBefore = this._visitedFrames[this._visitedFrames.Count - 2];

            bool nextRow2 = true; bool nextColumn2 = false;

            // The helper places this frame right of frameBefore, or wraps it to a new row below
            // the lowest image frame in the job.
            if (!DetermineFreeAreaOffset4AddedFrames(frameBefore, frame, ref nextRow2, ref nextColumn2))
                return QuarorioResultFactory.GetCustomError(Resources.UndeterminedFreeAreaOffset);


            Rectangle placement2 = new Rectangle(this._NextFramePosition, new Size(RectUtil.GetRectInt(frameLayout.Width), RectUtil.GetRectInt(frameLayout.Height)));
            // Later out-of-area frames are staggered at count*100, count*1000. Example: a count of
            // 0 becomes 1, the frame goes to 100,1000 and the count becomes 2; if 200 exceeds the
            // print area's right or bottom, the count restarts at 1, so the next such frame again
            // goes to 100,1000.
            if (_NextFramePosition.X > _PrintArea.Right || _NextFramePosition.Y > _PrintArea.Bottom)
            {
                // move big frame completely out of printing area = ignoring rule
                if (_outOfAreaCount == 0)
                    _outOfAreaCount = 1;
                placement2 = new Rectangle(new Point(_outOfAreaCount * 100, _outOfAreaCount * 1000), new Size(RectUtil.GetRectInt(frameLayout.Width), RectUtil.GetRectInt(frameLayout.Height)));
                _outOfAreaCount++;
                if (_outOfAreaCount * 100 > _PrintArea.Right || _outOfAreaCount * 100 > _PrintArea.Bottom)
                    _outOfAreaCount = 1;
            }

            if (placement2.Y > 0)
                placement2.Y += _iFrameDistanceY;

            if (!nextRow2)
                placement2.X += _iFrameDistanceX;


            frameLayout.OffsetX = RectUtil.GetRectDouble(placement2.X) + imageMargin;
            frameLayout.OffsetY = RectUtil.GetRectDouble(placement2.Y) + imageMargin;

            return result;
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No image visitor"));
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No strip visitor"));
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResultFactory.GetErrorFromException(new InvalidOperationException("No label visitor"));
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #region Constructor

        /// <summary>
        /// Throws for a missing or non-Job root, a root layout without positive size, or an
        /// unspecified unit. It returns early, leaving unit, spacings and print area at their
        /// defaults, when the printable area cannot be determined, is not positive, or yields no
        /// integer rectangle.
        /// </summary>
        public AddImageLayoutPositionVisitor(IJob jobRoot, ImagePlacement imagePlacement, LengthUnit defaultUnit,
            Dictionary<LengthUnit, Guid> unitList, IPrinterPool printerPool, IPaperPool paperPool)
        {
            if (jobRoot == null)
                throw new ArgumentNullException();

            if (!(jobRoot is Job))
                throw new ArgumentException();

            this._JobRoot = jobRoot;

            IJobElement jobRootElem = (IJobElement)jobRoot;

            if (jobRootElem.Layout.Width <= 0 || jobRootElem.Layout.Height <= 0)
                throw new ArgumentException("There is no printable area on the media!");

            if (jobRootElem.Layout.UnitID.Equals(Guid.Empty))
                throw new ArgumentException("The unit for printable area size is not specified!");

            RectangleF printableArea;

            if (!GetPrintableArea(printerPool, paperPool, unitList, jobRoot, out printableArea).Succeeded)
                return;

            double printAreaWidth = printableArea.Width;
            double printAreaHeight = printableArea.Height;

            if (printAreaWidth <= 0 || printAreaHeight <= 0)
                return;

            //if the paper size is not roll, we only allow images to be placed above the bottom margin
            if (!paperPool.IsPaperSizeRoll(jobRoot.PaperSizeID))
                printAreaHeight -= jobRoot.PaperSettings.BottomMargin;

            // Add-ons are set and restricted areas determined on this object before
            // GetIntPrintArea is asked for the integer rectangle of the remaining width and
            // height.
            JobAddonPlacement addOnPlacement = new JobAddonPlacement(_JobRoot, defaultUnit);
            addOnPlacement.SetJobAddOnsAndGetRestrictedAreas(printAreaWidth, printAreaHeight);

            Rectangle? retVal = addOnPlacement.GetIntPrintArea(printAreaWidth, printAreaHeight);

            if (!retVal.HasValue)
                return;

            // Fields are assigned only here, after every early return has been passed; the
            // spacings are converted from the default unit into the job's unit.
            this._PrintAreaUnitID = jobRootElem.Layout.UnitID;
            this._iFrameDistanceX = FrameUtil.GetFramesInstanceInt(this._PrintAreaUnitID, imagePlacement.DistanceX, defaultUnit, unitList);
            this._iFrameDistanceY = FrameUtil.GetFramesInstanceInt(this._PrintAreaUnitID, imagePlacement.DistanceY, defaultUnit, unitList);
            this._PrintArea.X = retVal.Value.X;
            this._PrintArea.Y = retVal.Value.Y;
            this._PrintArea.Width = retVal.Value.Width;
            this._PrintArea.Height = retVal.Value.Height;
        }

        /// <summary>
        /// Looks up the paper size settings and the printer for the job, then lets a job tree
        /// accessor compute the area; printableArea stays an empty rectangle on every error path.
        /// </summary>
        private IQuarorioResult GetPrintableArea(IPrinterPool printerPool, IPaperPool paperPool,
            Dictionary<LengthUnit, Guid> unitList, IJob job, out RectangleF printableArea)
        {       
            printableArea = new RectangleF();

            if (printerPool == null || paperPool == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            if (job == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            IJob jobRoot = job;

            PaperSizeSettings paperSizeSettings = paperPool.GetPaperSizeSettings(jobRoot.PaperSizeID);

            if (paperSizeSettings == null)
                return QuarorioResultFactory.GetErrorFromException(new ArgumentException());

            QUARORIO.CP.Printer.PrinterBase printer = printerPool.GetPrinter(jobRoot.Printer);

            IJobTreeAccessor jobTreeAccessor = JobTreeAccessorFactory.CreateJobTreeAccessor();

            if(jobTreeAccessor == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("No JobTreeAccessor"));

            return jobTreeAccessor.GetPrintableArea(job, paperSizeSettings, printer.PrinterTypeSettings, unitList, out printableArea);
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Finds the position of the first visited frame from the image frames already among the
        /// job root's children. With none, it is the origin. With exactly one whose OffsetX is
        /// larger than the new frame's width, the new frame fits to its left at the origin.
        /// </summary>
        private bool DetermineFreeAreaOffset(IJobElement frameElement2Add, ref bool nextRow, ref bool nextColumn)
        {
            IJob jobRootElem = this._JobRoot;

            List<IJobElement> postedFrames = new List<IJobElement>();
            foreach (IJobElement element in jobRootElem.ReadOnlyChildsList)
            {
                if (FrameUtil.IsImageFrame(element))
                {
                    postedFrames.Add(element);
                    nextRow = false;
                }
            }

            if (postedFrames.Count == 0)
            {
                _NextFramePosition.X = 0;
                _NextFramePosition.Y = 0;
                return true;
            }

            if (postedFrames.Count == 1)
            {
                if (postedFrames[0].Layout.OffsetX > frameElement2Add.Layout.Width)
                {
                    _NextFramePosition.X = 0;
                    _NextFramePosition.Y = 0;
                    return true;
                }
            }
            
            // Right-most edge over all existing image frames; the new frame goes there if it still
            // ends before the print area's right edge.
            double x = 0;
            for (int i = 0; i < postedFrames.Count; i++)
            {
                ILayout layout = postedFrames[i].Layout;
                if (layout.OffsetX + layout.Width >= x)
                {
                    x = (layout.OffsetX + layout.Width);
                }
            }

            // Index of the frame with the lowest bottom edge; on ties the later frame wins because
            // of >=. Its bottom becomes the Y of a new row.
            double max = 0; int index = 0;
            for (int i = 0; i < postedFrames.Count; i++)
            {
                ILayout layout = postedFrames[i].Layout;
                if (layout.OffsetY + layout.Height >= max)
                {
                    max = (layout.OffsetY + layout.Height);
                    index = i;
                }
            }

            double maxY = 0;
            // max + 1 row
            for (int i = 0; i < postedFrames.Count; i++)
            {
                ILayout layout = postedFrames[i].Layout;
                if ((layout.OffsetX > postedFrames[index].Layout.OffsetX) && (maxY < layout.OffsetY + layout.Height))
                {
                    maxY = (layout.OffsetY + layout.Height);
                }
            }

            // Example: existing frames at X 0 and 300, each 300 wide, with the print area's right
            // edge at 1000. A 300-wide frame goes to 600,0. A 500-wide one (1100 is not below
            // 1000) wraps to X 0 at the lowest bottom edge.
            if (x + frameElement2Add.Layout.Width < RectUtil.GetRectDouble(_PrintArea.Right))
            {
                _NextFramePosition.X = RectUtil.GetRectInt(x);
                _NextFramePosition.Y = 0;
                return true;
            }
            else
            {
                _NextFramePosition.X = 0;
                _NextFramePosition.Y = RectUtil.GetRectInt(postedFrames[index].Layout.OffsetY + postedFrames[index].Layout.Height);
                nextRow = true;
                return true;
            } 
        }

        /// <summary>
        /// Positions a later frame right of frameBefore. When it would reach the print area's right
        /// edge, it starts a new row below the lowest image frame among the job's children.
        /// </summary>
        private bool DetermineFreeAreaOffset4AddedFrames(IFrame frameBefore, IJobElement frameElement2Add, ref bool nextRow, ref bool nextColumn)
        {
            IJob jobRootElem = this._JobRoot;

            List<IJobElement> postedFrames = new List<IJobElement>();
            foreach (IJobElement element in jobRootElem.ReadOnlyChildsList)
            {
                if (FrameUtil.IsImageFrame(element))
                {
                    postedFrames.Add(element);
                    nextRow = false;
                }
            }

            double max = 0;
            for (int i = 0; i < postedFrames.Count; i++)
            {
                ILayout layout = postedFrames[i].Layout;
                if (layout.OffsetY + layout.Height >= max)
                {
                    max = (layout.OffsetY + layout.Height);
                }
            }

            IJobElement frameFirst = (IJobElement)frameBefore;
            double x2 = frameFirst.Layout.OffsetX + frameFirst.Layout.Width;

            // Only X changes here, so the frame stays in the row that the previous placement used.
            if (x2 + frameElement2Add.Layout.Width < RectUtil.GetRectDouble(_PrintArea.Right))
            {
                _NextFramePosition.X = RectUtil.GetRectInt(x2);
                return true;
            }
            else
            {
                _NextFramePosition.X = 0;
                _NextFramePosition.Y = RectUtil.GetRectInt(max);
                nextRow = true;
                return true;
            }
        }
        #endregion
    }
}
