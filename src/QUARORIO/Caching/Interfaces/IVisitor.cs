/*
 * Visitor over the job tree element types, with one method per type from job root down to label,
 * each returning a result so a visit can report failure.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.Caching.Interfaces
{
    public interface IVisitor
    {
        IQuarorioResult VisitJobRoot(JobRoot jobRoot);

        IQuarorioResult VisitJob(Job job);

        IQuarorioResult VisitFrame(Frame frame);

        IQuarorioResult VisitImage(ImageDef image);

        IQuarorioResult VisitStrip(Strip strip);

        IQuarorioResult VisitJobStrip(JobStrip jobStrip);

        IQuarorioResult VisitLabel(Label label);
    }
}
