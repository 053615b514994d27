/*
 * Declares job and image preview requests by Guid, a cancel for job previews, and preview
 * settings.
 */
using System;

using QUARORIO.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.System
{
    public interface IPreviewRequestor
    {
        #region - Methods -
        IQuarorioResult CreateJobPreview(Guid id);
        IQuarorioResult CancelJobPreview();
        IQuarorioResult CreateImagePreview(Guid id);
        #endregion

        #region - Properties -
        /// <summary>
        /// Write-only: callers can set this size limit but cannot read it back.
        /// </summary>
        global::System.Drawing.Size MaxJobPreviewSize { set; }
        bool JobPreviewAlways { get; set; }
        bool HistoryItems { get; set; }

        /// <summary>
        /// Declared directly on the interface rather than inherited from IDisposable.
        /// </summary>
        void Dispose();
        bool EnableSoftProof { get; set; }
        #endregion
    }
}
