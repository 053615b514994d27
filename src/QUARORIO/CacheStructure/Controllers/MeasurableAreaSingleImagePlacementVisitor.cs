/*
 * Repositions one frame by handing it to MeasurableAreaEnhancedPacking, configured with the
 * measure-device constraints of the printer assigned to the job. Start validates the frame and
 * dispatches through VisitChildPattern, which leads to VisitFrame; the layout unit comes from the
 * frame and the unit list given at construction.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CacheStructure.Packaging;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.CPTypes.System;
using System.Diagnostics;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.CacheStructure.Controllers
{
    public class MeasurableAreaSingleImagePlacementVisitor : LayoutVisitor<IFrame>
    {
        /// <summary>
        /// Read from the job once at construction, so a later printer change on the job is not seen
        /// by this visitor.
        /// </summary>
        private Guid _printerID;

        public MeasurableAreaSingleImagePlacementVisitor(QUARORIO.Caching.Interfaces.IJob jobRoot, QUARORIO.CPTypes.ImagePlacement.ImagePlacement imagePlacement, IPrinterPool iPrinterPool, IPaperPool iPaperPool,
            LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList)
            : base(jobRoot, imagePlacement, iPrinterPool, iPaperPool, defaultUnit, unitList)
        {
            _imagePlacement = imagePlacement;
            _printerID = jobRoot.Printer;
        }

        /// <summary>
        /// Returns the visitor typed as a launcher, so callers only reach Start.
        /// </summary>
        internal static IVisitorLauncher<IFrame> Create(QUARORIO.Caching.Interfaces.IJob jobRoot, QUARORIO.CPTypes.ImagePlacement.ImagePlacement imagePlacement, IPrinterPool iPrinterPool, IPaperPool iPaperPool,
            LengthUnit defaultUnit, Dictionary<LengthUnit, Guid> unitList)
        {
            return new MeasurableAreaSingleImagePlacementVisitor(jobRoot, imagePlacement, iPrinterPool, iPaperPool,
                defaultUnit, unitList);
        }

        /// <summary>
        /// Returns an error result instead of throwing for null, non-visitable or non-Frame input.
        /// </summary>
        public override IQuarorioResult Start(IFrame frame)
        {
            Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == TraceLevel.Info, ToString() + ".Start()");
            if (frame == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job element"));
            if (!(frame is Caching.Interfaces.IVisited))
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame interface"));
            if (!(frame is Caching.JobElements.Frame))
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Frame interface"));
            return VisitChildPattern.VisitChild(this, frame);
        }

        public override IQuarorioResult VisitFrame(QUARORIO.Caching.JobElements.Frame frame)
        {
            if (frame == null)
                return QuarorioResultFactory.GetErrorFromException(new NullReferenceException("Job element"));

            QuarorioResultFactory.GetSuccess();

            // Throws if the printer ID is not in the pool or its model is null; the constraints
            // bound where the packer may place the frame.
            var constraints = _iPrinterPool.GetPrinter(_printerID).Model.MeasureDeviceConstraints;

            // The packer's result is returned directly, so its success or failure is what the
            // caller sees.
            return MeasurableAreaEnhancedPacking.Create(frame.Layout.GetLayoutUnit(_unitList), _unitList, constraints).ShiftFrame(frame);
        }
    }
}
