using System;
using System.Collections.Generic;
using System.Diagnostics;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Job = QUARORIO.Caching.JobElements.Job;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    /// <summary>
    /// Sets the original layout sizes of the job tree: an image takes the size of its source
    /// image, a frame the extent of its children (images, strips and label, each at its offset).
    /// Layouts without a unit get the unit of the job, or the default unit when no job is set.
    /// The position of the frames is left to the positioning visitors.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class LayoutSizeVisitor : IVisitorLauncher<IJobElement>, IVisitor
    {
        #region private member
        private readonly LengthUnit _defaultUnit;
        private readonly Dictionary<LengthUnit, Guid> _unitList;
        private readonly IInterop _interop;
        private readonly IPathTranslate _pathTranslator;
        #endregion

        #region construction
        public LayoutSizeVisitor(LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList, IInterop interop, IPathTranslate pathTranslator)
        {
            _defaultUnit = defaultUnit;
            _unitList = unitList;
            _interop = interop;
            _pathTranslator = pathTranslator;
        }
        #endregion

        #region properties
        /// <summary>
        /// The job the visited elements belong to; its layout unit is given to layouts that have
        /// none yet.
        /// </summary>
        public IJob Job { get; set; }

        /// <summary>
        /// The pools of the system the job belongs to.
        /// </summary>
        public IWorkflowPools CPSystemPools { get; set; }

        /// <summary>
        /// The printer calibrations of the system the job belongs to.
        /// </summary>
        public IPrinterCalibrationPool PrinterCalibrationPool { get; set; }

        /// <summary>
        /// Only the label changed: the images keep their sizes and only the frames are sized
        /// again from their children.
        /// </summary>
        public bool OnlyLabelChanged { get; set; }
        #endregion

        #region Visitor Methods
        public IQuarorioResult Start(IJobElement jobElement)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, this + ".Start()");

            if (jobElement == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("IJobElement element"));

            if (!(jobElement is IVisited))
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("IJobElement interface"));

            return VisitChildPattern.VisitChild(this, jobElement);
        }

        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return VisitChildPattern.VisitChilds(this, jobRoot);
        }

        public IQuarorioResult VisitJob(Job job)
        {
            if (Job == null)
                Job = job;

            return VisitChildPattern.VisitChilds(this, job);
        }

        /// <summary>
        /// Sizes the children first, then sets the frame's original size to the right and bottom
        /// edge of its farthest child, converted into the frame's unit.
        /// </summary>
        public IQuarorioResult VisitFrame(Frame frame)
        {
            IQuarorioResult result = VisitChildPattern.VisitChilds(this, frame);
            if (!result.Succeeded)
                return result;

            if (frame.Layout == null)
                return QuarorioResultFactory.GetSuccess();

            EnsureUnit(frame.Layout);
            LengthUnit frameUnit = frame.Layout.GetLayoutUnit(_unitList);

            double width = 0;
            double height = 0;
            foreach (IJobElement child in frame.ReadOnlyChildsList)
            {
                if (child == null || child.Layout == null || !child.Active)
                    continue;

                EnsureUnit(child.Layout);
                LengthUnit childUnit = child.Layout.GetLayoutUnit(_unitList);
                double right = UnitConverter.Convert(child.Layout.OffsetX + child.Layout.Width, childUnit, frameUnit);
                double bottom = UnitConverter.Convert(child.Layout.OffsetY + child.Layout.Height, childUnit, frameUnit);
                width = Math.Max(width, right);
                height = Math.Max(height, bottom);
            }

            if (width > 0 && height > 0)
            {
                ILayoutAdmin frameLayout = frame.Layout as ILayoutAdmin;
                if (frameLayout != null)
                {
                    frameLayout.OrgWidth = width;
                    frameLayout.OrgHeight = height;
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// An image takes the size of its source image description; an image whose size is not
        /// known yet keeps its layout.
        /// </summary>
        public IQuarorioResult VisitImage(ImageDef image)
        {
            if (OnlyLabelChanged || image.Layout == null || image.SourceImageDescription == null)
                return QuarorioResultFactory.GetSuccess();

            EnsureUnit(image.Layout);
            ILayoutAdmin layout = image.Layout as ILayoutAdmin;
            double width = image.SourceImageDescription.Width;
            double height = image.SourceImageDescription.Height;
            if (layout != null && width > 0 && height > 0)
            {
                LengthUnit unit = image.Layout.GetLayoutUnit(_unitList);
                layout.OrgWidth = UnitConverter.Convert(width, image.SourceImageDescription.WidthUnit, unit);
                layout.OrgHeight = UnitConverter.Convert(height, image.SourceImageDescription.HeightUnit, unit);
            }
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// Strips keep the size their strip library gives them.
        /// </summary>
        public IQuarorioResult VisitStrip(Strip strip)
        {
            if (strip.Layout != null)
                EnsureUnit(strip.Layout);
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            if (jobStrip.Layout != null)
                EnsureUnit(jobStrip.Layout);
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            if (label.Layout != null)
                EnsureUnit(label.Layout);
            return QuarorioResultFactory.GetSuccess();
        }
        #endregion

        #region private methods
        private void EnsureUnit(ILayout layout)
        {
            if (layout.UnitID != Guid.Empty)
                return;

            LengthUnit unit = _defaultUnit;
            if (Job != null && Job.Layout != null && Job.Layout.UnitID != Guid.Empty)
                unit = Job.Layout.GetLayoutUnit(_unitList);

            layout.SetLayoutUnit(_unitList, unit);
        }
        #endregion
    }
}
