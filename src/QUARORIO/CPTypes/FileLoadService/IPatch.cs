/*
 * A patch applied to a product root path; it tells whether it includes another patch's effect and
 * why it failed.
 */
using System.Diagnostics.Contracts;

namespace QUARORIO.CPTypes.FileLoadService
{
    public interface IPatch
    {
        bool IncludesEffectOf(IPatch p);
        bool IsFailed { get; }
        WellKnownUpdateError FailureReason { get; }

        void Apply(string productRootPath, ProductContext context);
    }
}
