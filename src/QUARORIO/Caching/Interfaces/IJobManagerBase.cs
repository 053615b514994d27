/*
 * Declares the base set of job operations that IJobManager builds on: automatic placement, visitor
 * passes over a job's layout, strips and add-ons, label lookup and printable-area lookup. Each
 * member reports its outcome as an IQuarorioResult, and the label and the area come back through
 * out parameters.
 */
using System.Drawing;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ImagePlacement;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.Caching.Interfaces
{
    public interface IJobManagerBase
    {
        IQuarorioResult SetPreferedSoftwareFilterForStrips(IJob job);
        IQuarorioResult VisitImportedJobLayout(IJob job);
        IQuarorioResult AutoPlacement(IJob job, CuttingOptimization cuttingOptimization, AutoPlacementMode mode, ImagePlacement imagePlacement);
        IQuarorioResult CallLayoutSizeVisitor(IJob job);
        IQuarorioResult CallJobAddOnVisitor(IJobElement iJobElement);
        IQuarorioResult GetJobLabel(IJobElement job, out ILabel jobLabel);
        IQuarorioResult VisitInternalMDStrips(IJob job);
        IQuarorioResult VisitJobImageStrips(IJobElement iJobElement);
        IQuarorioResult VisitJobStrips(IJob job);
        /// <summary>
        /// The area comes back as a RectangleF, so it carries an origin as well as a width and
        /// height.
        /// </summary>
        IQuarorioResult GetPrintableArea(IJobElement job, out RectangleF printableArea);

    }
}
