/*
 * Visitor over side jobs and cut images that also exposes the combined cutting path as a string.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Cutting
{
    public interface ICuttingPathCombinerJobVisitor
    {
        string CuttingPathCombined { get; }

        IQuarorioResult VisitSideJob(ISideJob sideJob);
        IQuarorioResult VisitCutImage(ICutImage cutImage);
    }
}
