/*
 * Declares a per-frame preview contract. A factory builds a maker from a system, a frame, a
 * session id and the channels to render. Callers then start, cancel or stop creation and receive
 * results through NewPreviewCreated.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.ColorProof.JobListView.Queue;

namespace QUARORIO.CPTypes.CPWebClient
{
    public interface IFramePreviewMaker
    {
        void StartCreatingPreview();
        bool CancelPreview();
        void StopCreatingPreview();
        event EventHandler<NewPreviewCreatedEventArgs> NewPreviewCreated;
        /// <summary>
        /// ImageOnly has a setter, so it can be changed on a maker after the factory has built it.
        /// </summary>
        bool ImageOnly { get; set; }
    }

    public interface IFramePreviewMakerFactory
    {
        IFramePreviewMaker CreateFramePreviewMaker(ICPSystem cpSystem, IFrame frame, Guid sessionId, IEnumerable<IChannel> previewImageChannels);
    }
}
