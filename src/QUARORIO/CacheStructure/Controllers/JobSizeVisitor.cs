/*
 * Works out a job's layout size from the frames it holds, then writes that size into the job's own
 * layout. Start checks that the input is a visited Job and hands it to
 * VisitChildPattern.VisitChild with this visitor. VisitJob scans the job's direct children for
 * frames, tracks their furthest right and bottom edges, and nests a warning for each frame that
 * leaves the page. It then sets the job's offset and width from the printable area. On roll paper
 * without a fixed length, the height comes from the frame content; otherwise it comes from the
 * printable area.
 */
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Diagnostics;
using System.Drawing;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    class JobSizeVisitor : IVisitorLauncher<IJob>, IVisitor
    {
        #region [ Members ]

        /// <summary>
        /// Page rectangle whose position, width and height become the job layout's offset and size,
        /// and whose height bounds frames for the out-of-page warning.
        /// </summary>
        RectangleF _printableArea;
        /// <summary>
        /// Only its Roll flag is read, to decide whether the job height follows the frame content.
        /// </summary>
        CPTypes.PaperSettings.PaperSizeSettings _paperSizeSettings;

        #endregion

        #region [ Construction ]

        public JobSizeVisitor(RectangleF printableArea, CPTypes.PaperSettings.PaperSizeSettings paperSizeSettings)
        {
            _printableArea = printableArea;
            _paperSizeSettings = paperSizeSettings;
        }

        #endregion
        #region [ Methods ]

        /// <summary>
        /// Null input, input that is not IVisited and input that is not a Job each return an error
        /// result early, so only a Job reaches VisitChild.
        /// </summary>
        public IQuarorioResult Start(IJob job)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");

            //// job param
            if (job == null)
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job element"));
            }

            if (!(job is IVisited))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job interface"));
            }

            if (!(job is Job))
            {
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job interface"));
            }

            return VisitChildPattern.VisitChild(this, job as IJob);
        }

        public IQuarorioResult VisitJob(Job job)
        {
            //// parameter check

            if (job == null)
            {
                return QuarorioResultFactory.GetError(QuarorioResultType.Unspecific);
            }

            // Extents start at zero, so the maximum values are never negative; a job with no
            // frames ends with maxY 0.
            Double minX = 0.0;
            Double minY = 0.0;
            Double maxX = 0.0;
            Double maxY = 0.0;
            // Every frame must share this unit so its offsets and sizes can be compared with the
            // job's width directly.
            Guid unitId = job.Layout.UnitID;
            IQuarorioResult result = QuarorioResultFactory.GetSuccess();

            //// calculate nested childs length & espacially width
            foreach (var item in job.ReadOnlyChildsList)
            {
                //// only frames are calculated
                if (item is IFrame != true)
                {
                    // Children that are not frames add nothing to the extents or warnings.
                    continue;
                }
                //// check if layout
                ILayout layout = item.Layout;
                if (layout == null) { return QuarorioResultFactory.GetError(QuarorioResultType.Unspecific); }

                //// check unit id
                if (layout.UnitID != unitId)
                {
                    // A frame in another unit aborts the whole visit, and any warnings collected
                    // so far are not returned.
                    return QuarorioResultFactory.GetErrorFromException(new Exception("Different unit exception."));
                }

                //// calculate size values
                Double childOffsetX = layout.OffsetX;
                Double childOffsetY = layout.OffsetY;
                minX = childOffsetX < minX ? childOffsetX : minX;
                minY = childOffsetY < minY ? childOffsetY : minY;

                // Far edges of the frame, e.g. OffsetX 10 and Width 50 reach x 60.
                Double childMaxX = layout.Width + layout.OffsetX;
                Double childMaxY = layout.Height + layout.OffsetY;
                // Only body frames widen maxX, while every frame can lower the bottom edge through
                // maxY.
                if (FrameUtil.GetFrameType(item as IFrame) == CPTypes.Types.FrameType.Body)
                {
                    maxX = childMaxX > maxX ? childMaxX : maxX;
                }
                maxY = childMaxY > maxY ? childMaxY : maxY;

                // Horizontal overflow is checked against the job layout width and vertical
                // overflow against the printable height; e.g. OffsetY 280 with Height 30 gives
                // 310, which warns on a printable height of 297.
                if (childOffsetX < 0 || childOffsetY < 0 || childMaxX > job.Layout.Width || childMaxY > _printableArea.Height)
                {

                    // A warning rather than an error: the frame's ID goes into Tag and the loop
                    // goes on, so each offending frame adds one nested warning.
                    IQuarorioResult childResult = QuarorioResultFactory.GetWarning(QuarorioResultType.Warning_OutsidePageBoundries);
                    Boolean isStrip = FrameUtil.GetFrameType(item as IFrame) == CPTypes.Types.FrameType.Strip;
                    childResult.Tag = item.ID;
                    result.NestedResults.Add(childResult);
                }
            }


            //// set job length and width

            IJobElement jobElem = job as IJobElement;
            if (jobElem.Layout == null) { return QuarorioResultFactory.GetError(QuarorioResultType.Unspecific); }

            // The layout must also be an ILayoutAdmin to be written; otherwise an error result is
            // returned and no size is set.
            ILayoutAdmin layoutAdmin = jobElem.Layout as ILayoutAdmin;
            if (layoutAdmin == null) { return QuarorioResultFactory.GetError(QuarorioResultType.Unspecific); }

            layoutAdmin.OffsetX = _printableArea.X;
            layoutAdmin.OffsetY = _printableArea.Y;
            layoutAdmin.OrgWidth = _printableArea.Width;
            // On roll paper whose job is not fixed length, the height is the lowest frame edge
            // maxY; otherwise it is the printable height.
            if (_paperSizeSettings.Roll && !job.PaperSettings.FixedLength)
                layoutAdmin.OrgHeight = maxY;
            else
                layoutAdmin.OrgHeight = _printableArea.Height;

            // Success result that carries any nested out-of-page warnings.
            return result;
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
