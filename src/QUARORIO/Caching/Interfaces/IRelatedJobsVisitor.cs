/*
 * Visitor over job elements related to a job: layer jobs, side jobs and cut images, each returning
 * a result.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.Caching.Interfaces
{
    public interface IRelatedJobsVisitor
    {
        IQuarorioResult VisitLayerJob(LayerJob layerJob);

        IQuarorioResult VisitSideJob(SideJob sideJob);

        IQuarorioResult VisitCutImage(CutImage cutImage);
    }
}
