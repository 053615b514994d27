/*
 * Visitor with one IQuarorioResult-returning method for ISideJob and one for ICutImage, the same
 * pair found in ICuttingPathCombinerJobVisitor.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Cutting
{
    public interface ICuttingSideJobVisitor
    {
        IQuarorioResult VisitSideJob(ISideJob sideJob);

        IQuarorioResult VisitCutImage(ICutImage cutImage);

    }
}
