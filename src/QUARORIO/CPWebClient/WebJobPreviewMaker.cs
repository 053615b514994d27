/*
 * Produces one preview image for a stored frame per request and hands it out by raising
 * NewPreviewCreated. Each request reads the frame, adjusts it, registers a WebJobPreviewItem in
 * _items under a fresh key, starts a FramePreviewMaker and blocks on the item's event.
 * framePreviewMaker_NewPreviewCreated finds the waiting item by session and frame id, stores a
 * clone of the image and signals it. After the wait, the requesting method raises its own event
 * with that image, disposes it and removes the item.
 */
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.CPWebClient;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.ColorProof.JobListView.Queue;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;

namespace QUARORIO.CPWebClient
{
  /// <summary>
  /// Holds one waiting request: the session and frame ids used for matching, the channels and
  /// image-only flag to report, and the image the handler delivers. The auto-reset event starts
  /// unsignaled; each Set releases one WaitOne and then resets itself.
  /// </summary>
  class WebJobPreviewItem
  {
    #region Fields

    private Guid _sessionId;
    private Guid _frameId;
    private System.Drawing.Image _image;
    private System.Threading.AutoResetEvent _imageSync;
    private bool _imageOnly;
    private IEnumerable<IChannel> _previewImageChannels;

    #endregion

    #region ctors

    public WebJobPreviewItem(System.Guid sessionId, System.Guid frameId, IEnumerable<IChannel> previewImageChannels, bool imageOnly)
    {
      _imageSync = new System.Threading.AutoResetEvent(false);
      _sessionId = sessionId;
      _frameId = frameId;
      _previewImageChannels = previewImageChannels;
      _imageOnly = imageOnly;
    }

    #endregion

    public Guid SessionId
    {
      get { return _sessionId; }
      set { _sessionId = value; }
    }

    public Guid FrameId
    {
      get { return _frameId; }
      set { _frameId = value; }
    }

    public IEnumerable<IChannel> PreviewImageChannels
    {
      get { return _previewImageChannels; }
    }

    public System.Drawing.Image Image
    {
      get { return _image; }
      set { _image = value; }
    }

    public bool ImageOnly
    {
      get { return _imageOnly; }
      set { _imageOnly = value; }
    }

    public bool Reset()
    {
      return _imageSync.Reset();

    }

    public bool Set()
    {
      return _imageSync.Set();
    }

    public bool WaitOne(int timeout)
    {
      return _imageSync.WaitOne(timeout);
    }
  }

  public class WebJobPreviewMaker : IWebJobPreviewMaker
  {

    #region constants

    /// <summary>
    /// Wait times in milliseconds: up to 60 seconds for the first image, then 5 seconds for each
    /// further one.
    /// </summary>
    private const int FirstTimeOut = 60 * 1000;
    private const int SecondTimeOut = 5 * 1000;

    #endregion

    #region Fields

    private ICPSystem _cpSystem;
    /// <summary>
    /// Pending requests, keyed by a new Guid per call; the handler finds items by session and frame
    /// id, not by this key.
    /// </summary>
    private Dictionary<Guid, WebJobPreviewItem> _items;

    #endregion

    #region ctors

    public WebJobPreviewMaker(ICPSystem cpSystem)
    {
      _cpSystem = cpSystem;
      _items = new Dictionary<Guid, WebJobPreviewItem>();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads the frame by frameId, falling back to originalImageId; when neither is found, it
    /// returns success without starting anything. When all four coordinates are given, only the
    /// first ImageDef child is changed: its edges move by fractions of its cropped size. Example:
    /// cropped width 400 with x0 0.25 and x1 0.75 adds 100 to Left and 100 to Right.
    /// </summary>
    public IQuarorioResult StartCreatingPreview(Guid frameId, Guid sessionId, IEnumerable<IChannel> channels, double? x0, double? y0, double? x1, double? y1, Guid originalImageId)
    {
      IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();
      IFrame frame;
      bool result = false;
      result = _cpSystem.SystemDB.DBGUI.ReadFrame(frameId, out frame);
      if (result == false)
        result = _cpSystem.SystemDB.DBGUI.ReadFrame(originalImageId, out frame);

      if (result)
      {
        if (x0 != null && y0 != null && x1 != null && y1 != null)
        {
          foreach (IJobElement jobElement in frame.ReadOnlyChildsList)
          {
            if (jobElement is ImageDef)
            {
              ImageDef imgElem = jobElement as ImageDef;
              double imgWidth = (imgElem.Layout as Layout).CroppedWidth;
              double imgHeight = (imgElem.Layout as Layout).CroppedHeight;
              
              imgElem.Layout.Top += imgHeight * y0.Value;
              imgElem.Layout.Left += imgWidth * x0.Value;
              imgElem.Layout.Bottom += (1 - y1.Value) * imgHeight;
              imgElem.Layout.Right += (1 - x1.Value) * imgWidth;

              // The adjusted frame goes through VisitImageFrame, and a failed result is returned
              // before any preview starts.
              IQuarorioResult quarorioResult = this._cpSystem.JobManager.VisitImageFrame(frame);

              if (quarorioResult.Succeeded == false)
                return quarorioResult;

              break;
            }
          }
        }

        // The caller's frameId is passed separately because the raised event reports it. Matching
        // uses frame.ID, which can come from the fallback read.
        return StartCreatingPreview(frame, sessionId, channels, frameId);
      }
      return retVal;
    }

    /// <summary>
    /// Prepares the frame so it shows only the image. Labels are disabled, strips are turned off,
    /// and the frame takes the cropped size of its ImageDef child (the last one, when there are
    /// several). Lookup and the not-found case match StartCreatingPreview.
    /// </summary>
    public IQuarorioResult StartCreatingImagePreview(Guid frameId, Guid sessionId, IEnumerable<IChannel> channels, Guid originalImageId)
    {
      IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();
      IFrame frame;
      bool result = false;
      result = _cpSystem.SystemDB.DBGUI.ReadFrame(frameId, out frame);
      if (result == false)
        result = _cpSystem.SystemDB.DBGUI.ReadFrame(originalImageId, out frame);

      if (result)
      {
        foreach (IJobElement jobElement in frame.ReadOnlyChildsList)
        {
          if (jobElement is ILabel)
          {
            (jobElement as ILabel).DisableAll();
          }
          else if (jobElement is IStrip)
          {
            (jobElement as IStrip).Enable = false;
          }
          else if (jobElement is ImageDef)
          {
            frame.Layout.Width = (jobElement.Layout as Layout).CroppedWidth;
            frame.Layout.Height = (jobElement.Layout as Layout).CroppedHeight;
          }
        }
        return StartCreatingImagePreview(frame, sessionId, channels);
      }
      return retVal;
    }

    public IQuarorioResult StartCreatingImagePreview(IFrame frame, Guid sessionId, IEnumerable<IChannel> channels)
    {
      Guid itemKey = Guid.NewGuid();
      // The item stores frame.ID, the value the handler compares with the event's frame id. Reset
      // ensures the event is unsignaled before the preview starts.
      _items.Add(itemKey, new WebJobPreviewItem(sessionId, frame.ID, channels, true));
      _items[itemKey].Reset();

      IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();
      IImage imageElement = null;
      foreach (IJobElement jobElement in frame.ReadOnlyChildsList)
      {
        imageElement = jobElement as IImage;
        if (imageElement != null)
          break;
      }

      if (imageElement != null)
      {
        if (imageElement != null)
        {
          // Copies the colour definition and enabled state from each requested channel onto the
          // image channel of the same name; image channels with no matching name keep their
          // settings.
          foreach (IChannel previewImgChannel in channels)
          {
            foreach (IChannel imgElementChannel in imageElement.Channels)
            {
              if (imgElementChannel.ChannelName == previewImgChannel.ChannelName)
              {
                imgElementChannel.ColorDefinition = previewImgChannel.ColorDefinition;
                imgElementChannel.Enabled = previewImgChannel.Enabled;
              }
            }
          }
        }

        IFramePreviewMaker fpm = FramePreviewMakerFactory.Factory.CreateFramePreviewMaker(_cpSystem, frame, sessionId, channels);
        fpm.ImageOnly = true;
        fpm.NewPreviewCreated += new EventHandler<NewPreviewCreatedEventArgs>(framePreviewMaker_NewPreviewCreated);
        // The handler is subscribed before the start call, so an image raised during the start is
        // still caught.
        fpm.StartCreatingPreview();

        bool firstTimeOut = false;

        // The wait ends at the first quiet period. If no image arrives within 60 seconds, nothing
        // is raised. Once one arrives, the loop keeps waiting in 5-second slices while new images
        // keep signalling, so the last stored image is the one reported. Example: images at 10 and
        // 13 seconds end the wait at 18 seconds.
        firstTimeOut = _items[itemKey].WaitOne(FirstTimeOut);
        while (firstTimeOut)
        {
          firstTimeOut = _items[itemKey].WaitOne(SecondTimeOut);
        }

        if (_items[itemKey].Image != null)
        {
          // The image is disposed right after this event, so subscribers must copy it if they need
          // it later.
          OnNewPreviewCreated(_items[itemKey].Image, _items[itemKey].FrameId, _items[itemKey].SessionId, _items[itemKey].PreviewImageChannels, GetAspectRatio(frame),true);

          //To release the image-file....

          _items[itemKey].Image.Dispose();
          _items[itemKey].Image = null;
        }
        _items.Remove(itemKey);
      }
      return retVal;
    }

    /// <summary>
    /// Same flow as StartCreatingImagePreview, but for the full frame. It also proceeds when the
    /// frame has a job strip and no image, and it reports the caller's frameId rather than
    /// frame.ID.
    /// </summary>
    public IQuarorioResult StartCreatingPreview(IFrame frame, System.Guid sessionId, IEnumerable<IChannel> channels, Guid frameId)
    {
      Guid itemKey = Guid.NewGuid();
      _items.Add(itemKey, new WebJobPreviewItem(sessionId, frame.ID, channels, false));
      _items[itemKey].Reset();

      IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();
      IImage imageElement = null;

      foreach (IJobElement jobElement in frame.ReadOnlyChildsList)
      {
        imageElement = jobElement as IImage;
        if (imageElement != null)
          break;
      }

      IJobStrip jobStrip = null;

      foreach (IJobElement jobElement in frame.ReadOnlyChildsList)
      {
        jobStrip = jobElement as IJobStrip;
        if (jobStrip != null)
          break;
      }

      if (imageElement != null || jobStrip != null)
      {
        if (imageElement != null)
        {
          foreach (IChannel previewImgChannel in channels)
          {
            foreach (IChannel imgElementChannel in imageElement.Channels)
            {
              if (imgElementChannel.ChannelName == previewImgChannel.ChannelName)
              {
                imgElementChannel.ColorDefinition = previewImgChannel.ColorDefinition;
                imgElementChannel.Enabled = previewImgChannel.Enabled;
              }
            }
          }
        }

        IFramePreviewMaker fpm = FramePreviewMakerFactory.Factory.CreateFramePreviewMaker(_cpSystem, frame, sessionId, channels);
        fpm.ImageOnly = false;
        fpm.NewPreviewCreated += new EventHandler<NewPreviewCreatedEventArgs>(framePreviewMaker_NewPreviewCreated);
        fpm.StartCreatingPreview();

        bool firstTimeOut = false;

        firstTimeOut = _items[itemKey].WaitOne(FirstTimeOut);
        while (firstTimeOut)
        {
          firstTimeOut = _items[itemKey].WaitOne(SecondTimeOut);
        }

        if (_items[itemKey].Image != null)
        {
          OnNewPreviewCreated(_items[itemKey].Image, frameId, _items[itemKey].SessionId, _items[itemKey].PreviewImageChannels, GetAspectRatio(frame), false);

          //To release the image-file....

          _items[itemKey].Image.Dispose();
          _items[itemKey].Image = null;
        }
        _items.Remove(itemKey);
      }

      return retVal;
    }

    /// <summary>
    /// First stops the sending frame maker's preview. The search runs over a copy of _items, so the
    /// enumeration never walks the live dictionary. The image is cloned so the item owns a copy it
    /// can dispose independently of the sender's. Events with no matching item are dropped.
    /// </summary>
    void framePreviewMaker_NewPreviewCreated(object sender, NewPreviewCreatedEventArgs e)
    {
      IFramePreviewMaker fpm = (IFramePreviewMaker)sender;
      fpm.StopCreatingPreview();
      Guid itemKey = Guid.Empty;
      Dictionary<Guid, WebJobPreviewItem> items = new Dictionary<Guid, WebJobPreviewItem>(_items);
      foreach (KeyValuePair<Guid, WebJobPreviewItem> itm in items)
      {
        if (itm.Value.SessionId.Equals(e.SessionId))
          if (itm.Value.FrameId.Equals(e.FrameId))
          {
            itemKey = itm.Key;
            break;
          }
      }

      if (itemKey != Guid.Empty)
      {
        _items[itemKey].Image = (System.Drawing.Image)e.NewImage.Clone();
        _items[itemKey].Set();
      }
    }

    public event EventHandler<NewPreviewCreatedEventArgs> NewPreviewCreated;

    protected void OnNewPreviewCreated(System.Drawing.Image image, System.Guid frameId, System.Guid sessionId, IEnumerable<IChannel> previewImageChannels, float imageAspectRatio, bool imageOnly)
    {
      OnNewPreviewCreated(new NewPreviewCreatedEventArgs(image, frameId, sessionId, previewImageChannels, imageAspectRatio,imageOnly));
    }

    protected void OnNewPreviewCreated(NewPreviewCreatedEventArgs e)
    {
      if (NewPreviewCreated != null)
        NewPreviewCreated(this, e);
    }

    /// <summary>
    /// Cropped width over cropped height of the first ImageDef child, or 1 when there is none.
    /// Example: an 800 by 400 crop gives 2.
    /// </summary>
    private float GetAspectRatio(IFrame frame)
    {
      float aspectRatio = 1f;
      foreach (IJobElement jobElement in frame.ReadOnlyChildsList)
      {
        if (jobElement is ImageDef)
        {
          ImageDef image = jobElement as ImageDef;
          aspectRatio = (float)((image.Layout as Layout).CroppedWidth / (image.Layout as Layout).CroppedHeight);
          break;
        }
      }

      return aspectRatio;

    }
    #endregion
  }
}
