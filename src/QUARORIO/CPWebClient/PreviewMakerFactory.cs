/*
 * Builds preview makers and returns them through their interfaces: a WebJobPreviewMaker for a
 * system, or a FramePreviewMaker for one frame, session and channel set.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.CPWebClient;
using QUARORIO.CPTypes.System;
using System;
using System.Collections.Generic;


namespace QUARORIO.CPWebClient
{
  public class PreviewMakerFactory : IWebJobPreviewMakerFactory, IFramePreviewMakerFactory
  {
    #region Methods

    public IWebJobPreviewMaker CreateWebJobPreviewMaker(ICPSystem cpSystem)
    {
      return new WebJobPreviewMaker(cpSystem);
    }
    public IFramePreviewMaker CreateFramePreviewMaker(ICPSystem cpSystem, IFrame frame, Guid sessionId, IEnumerable<IChannel> previewImageChannels)
    {
      return new FramePreviewMaker(cpSystem, frame, sessionId, previewImageChannels);
    }

    #endregion
  }
}
