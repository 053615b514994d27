/*
 * Declares a preview maker for web jobs, which its factory builds per system. The four start
 * methods take either a frame id or an IFrame, together with a session id and channels. Each
 * returns an IQuarorioResult, and finished previews arrive through NewPreviewCreated.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.ColorProof.JobListView.Queue;

namespace QUARORIO.CPTypes.CPWebClient
{
    public interface IWebJobPreviewMaker
    {
        /// <summary>
        /// The coordinates x0, y0, x1 and y1 are nullable, so a caller can leave them unset.
        /// </summary>
        IQuarorioResult StartCreatingPreview(Guid frameId, Guid sessionId, IEnumerable<IChannel> channels, double? x0, double? y0, double? x1, double? y1, Guid originalImageId);
        IQuarorioResult StartCreatingPreview(IFrame frame, Guid sessionId, IEnumerable<IChannel> channels, Guid frameId);
        IQuarorioResult StartCreatingImagePreview(Guid frameId, Guid sessionId, IEnumerable<IChannel> channels, Guid originalImageId);
        IQuarorioResult StartCreatingImagePreview(IFrame frame, Guid sessionId, IEnumerable<IChannel> channels);
        event EventHandler<NewPreviewCreatedEventArgs> NewPreviewCreated;
    }

    public interface IWebJobPreviewMakerFactory
    {
        IWebJobPreviewMaker CreateWebJobPreviewMaker(ICPSystem cpSystem);
    }
}
