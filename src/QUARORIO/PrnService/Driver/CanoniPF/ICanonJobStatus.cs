/*
 * Exposes four read-only flags about a job's progress and a method that refreshes them from an
 * execution context. The U1 attribute marshals each getter's bool as a single byte.
 */
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    // ========================================================================
    // INTEROFACE ICanonJobStatus
    // ========================================================================

    public interface ICanonJobStatus
    {
        bool Finished { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool HasError { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool IsPaused { [return: MarshalAs(UnmanagedType.U1)] get; }
        bool Canceled { [return: MarshalAs(UnmanagedType.U1)] get; }

        void UpdateInformation(PrnShared.Api.ExecutionContextDual ctx);
    }
}
