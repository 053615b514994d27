using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CacheStructure.Controllers
{
    using Frame = QUARORIO.Caching.JobElements.Frame;
    using Strip = QUARORIO.Caching.JobElements.Strip;
    /// <summary>
    /// The remaining visitor methods: the frames are moved in VisitJob only, so a job root passes
    /// the walk on to its jobs and every other element is left as it is.
    /// </summary>
    internal partial class LayoutMoveLeftRightVisitor
    {
        public IQuarorioResult VisitJobRoot(JobRoot jobRoot)
        {
            return VisitChildPattern.VisitChilds(this, jobRoot);
        }

        public IQuarorioResult VisitFrame(Frame frame)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitImage(ImageDef image)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitStrip(Strip strip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitJobStrip(JobStrip jobStrip)
        {
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult VisitLabel(Label label)
        {
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
