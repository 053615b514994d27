/*
 * Turns preview-cache output for one frame into NewPreviewCreated events. Init subscribes to two
 * sources: the cache item's ChangedRGBImage, whose image id is reported as the frame id, and this
 * object's own LayoutPreviewChange, which reports the frame's id. StartCreatingPreview hands the
 * current LayoutPreviewChange delegate and this object to the cache item and logs in;
 * StopCreatingPreview logs out. Every event carries the session id, the preview channels, a
 * freshly computed aspect ratio and the ImageOnly flag.
 */
using System;
using System.Drawing;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.CP.Boundaries;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.UIErrorUpdater;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.CPWebClient;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.ColorProof.JobListView.Queue;

namespace QUARORIO.CPWebClient
{
  public partial class FramePreviewMaker : IDialogAccess<IJobElement>, IPreviewItemAccess, IFramePreviewMaker
  {
    #region Fields

    private System.Guid _sessionId;
    private ICPSystem _cpSystem;
    private IFrame _frame;
    private IEnumerable<IChannel> _previewImageChannels;
    private IDialogController<IJobElement> _dialogControler;
    private PreviewCacheItem _previewCacheItem;

    /// <summary>
    /// Filled through Add and Remove; Add skips duplicates, Remove ignores absent items, and both
    /// always return true.
    /// </summary>
    private List<ILayoutPreview> _layoutPreviewCollectoin;
    private bool _imageOnly;

    #endregion

    #region ctors

    public FramePreviewMaker(ICPSystem cpSystem, IFrame frame, System.Guid sessionId, IEnumerable<IChannel> previewImageChannels)
    {
      _cpSystem = cpSystem;
      _sessionId = sessionId;
      _frame = frame;
      _previewImageChannels = previewImageChannels;

      this.Init();
    }

    private void Init()
    {
      _layoutPreviewCollectoin = new List<ILayoutPreview>();
      _previewCacheItem = new PreviewCacheItem();
      _previewCacheItem.ChangedRGBImage += _previewCacheItem_ChangedRGBImage;
      LayoutPreviewChange += FramePreviewMaker_LayoutPreviewChange;
    }

    #endregion

    #region Properties

    public event EventHandler<LayoutPreviewEventArgs> LayoutPreviewChange;

    #endregion

    #region Methods

    /// <summary>
    /// Width over height of the first IImage child, or 1 when the frame has none. Example: a 300 by
    /// 200 layout gives 1.5.
    /// </summary>
    private float GetAspectRatio()
    {
      float aspectRatio = 1f;
      foreach (IJobElement jobElement in _frame.ReadOnlyChildsList)
      {
        if (jobElement is IImage)
        {
          IImage image = jobElement as IImage;
          aspectRatio = (float)(image.Layout.Width / image.Layout.Height);
          break;
        }
      }

      return aspectRatio;
    }

    private void FramePreviewMaker_LayoutPreviewChange(object sender, LayoutPreviewEventArgs e)
    {
      OnNewPreviewCreated(e.PreviewImage, _frame.ID, _sessionId, _imageOnly);
    }

    /// <summary>
    /// Raises the event, then marks the image as consumed and returns true.
    /// </summary>
    private bool _previewCacheItem_ChangedRGBImage(QUARORIO.Cache.Interface.PreviewPartCreatedEventArgs p)
    {
      OnNewPreviewCreated(p.PreviewImage, p.Info.ImageID, _sessionId, _imageOnly);
      p.ImageConsumed = true;
      return true;
    }

    public bool ExecuteErrorAction(IError<IJobElement> anError)
    {
      System.Diagnostics.Trace.TraceError(anError.Description);
      return true;
    }

    public void DataLoaded()
    {
    }

    public void InitializationEnd()
    {
    }

    public void StartProcessing()
    {
    }

    public void EndProcessing()
    {
    }

    public IList<ILayoutPreview> GetLayoutPreviewCollection()
    {
      return _layoutPreviewCollectoin;
    }

    public bool Add(ILayoutPreview layoutPreview)
    {
      if (!_layoutPreviewCollectoin.Contains(layoutPreview))
        _layoutPreviewCollectoin.Add(layoutPreview);
      return true;
    }

    public bool Remove(ILayoutPreview layoutPreview)
    {
      if (_layoutPreviewCollectoin.Contains(layoutPreview))
        _layoutPreviewCollectoin.Remove(layoutPreview);
      return true;
    }

    /// <summary>
    /// Always reports true; assignments are ignored.
    /// </summary>
    public bool PreviewInitialized
    {
      get
      {
        return true;
      }
      set
      {
      }
    }

    public bool ImageOnly
    {
      get
      {
        return _imageOnly;
      }
      set
      {
        _imageOnly = value;
      }
    }


    public void StartCreatingPreview()
    {
      // The delegate passed is the one current at this call, which already holds the handler added
      // in Init. Login happens only if the init succeeded.
      if (_previewCacheItem.InitPreviewPixMaps(LayoutPreviewChange, this).Succeeded)
      {
        _previewCacheItem.DoLogIn();
      }
      else
      {
        Logging.LogMessage("Failed to init preview pix maps from FramePreviewMaker.");
      }
    }

    public bool CancelPreview()
    {
      return _previewCacheItem.CancelPreviews();
    }

    public void StopCreatingPreview()
    {
      _previewCacheItem.DoLogOut();
    }

    public event EventHandler<NewPreviewCreatedEventArgs> NewPreviewCreated;

    protected void OnNewPreviewCreated(NewPreviewCreatedEventArgs eventArg)
    {
      if (NewPreviewCreated != null)
        NewPreviewCreated(this, eventArg);
    }

    /// <summary>
    /// The aspect ratio is recomputed from the frame's children each time an event is raised.
    /// </summary>
    protected void OnNewPreviewCreated(System.Drawing.Image newImage, System.Guid frameId, System.Guid sessionId, bool imageOnly)
    {
      OnNewPreviewCreated(new NewPreviewCreatedEventArgs(newImage, frameId, sessionId, _previewImageChannels, GetAspectRatio(),imageOnly));
    }

    #endregion
  }
}
