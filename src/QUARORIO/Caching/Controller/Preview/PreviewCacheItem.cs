// The preview renderer is not part of this program, so this is a plain stand-in: the pix maps are
// refused (the callers log it and show no preview), so nothing is logged in and no preview part
// ever arrives.
using System;
using QUARORIO.Cache.Interface;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Caching.Controller.Preview
{
    /// <summary>
    /// The preview cache entry of one frame: InitPreviewPixMaps places the frame's layout previews
    /// into the preview access; logged in, it reports every RGB preview part the renderer finishes
    /// (ChangedRGBImage) and every new layout preview (onChange).
    /// </summary>
    public class PreviewCacheItem
    {
        private const string NoRenderer = "No preview renderer available.";

        public event Func<PreviewPartCreatedEventArgs, bool> ChangedRGBImage;

        public IQuarorioResult InitPreviewPixMaps(EventHandler<LayoutPreviewEventArgs> onChange, IPreviewItemAccess previewItemAccess)
        {
            return QuarorioResultFactory.GetCustomError(NoRenderer);
        }

        /// <summary>
        /// Nothing to log in to without the renderer.
        /// </summary>
        public void DoLogIn()
        {
        }

        public void DoLogOut()
        {
        }

        /// <summary>
        /// No preview is ever running, so there is nothing to cancel.
        /// </summary>
        public bool CancelPreviews()
        {
            return true;
        }
    }
}
