using System;
using System.Collections.Generic;
using QUARORIO.PrnShared.Api;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
    // ========================================================================
    // INTEROFACE ICanonMediaIntegration
    // ========================================================================

    public interface ICanonMediaIntegration : IDisposable
    {
        /// <summary>
        /// Brings the printer's media list in line with the QUARORIO media.
        /// </summary>
        CanonMitStatus SyncQuarorioMedia(ExecutionContextDual ctx);

        /// <summary>
        /// Result of the last operation.
        /// </summary>
        CanonMitStatus ErrorCode { get; }

        List<ICanonMediaInformation> GetMediaInformationList(ExecutionContextDual ctx);
    }
}
