using System;
using System.Drawing;
using QUARORIO.Cache.Interface;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Preview
{
    /// <summary>
    /// Preview item of a frame tree.
    /// </summary>
    public interface IFrameTreePreviewItem : ILayoutPreview, IDisposable, IElement
    {
        /// <summary>
        /// Gets the frame ID.
        /// </summary>
        Guid FrameID { get; }

        /// <summary>
        /// Gets or sets the root of the frame tree.
        /// </summary>
        IFrame FrameTreeRoot { get; set; }

        /// <summary>
        /// Gets the preview image.
        /// </summary>
        Bitmap Preview { get; }

        /// <summary>
        /// Gets the lock object for the preview.
        /// </summary>
        object PreviewLock { get; }

        /// <summary>
        /// Gets or sets the X position in the parent.
        /// </summary>
        float ParentX { get; set; }

        /// <summary>
        /// Gets or sets the Y position in the parent.
        /// </summary>
        float ParentY { get; set; }

        /// <summary>
        /// Gets or sets the maximum size.
        /// </summary>
        int MaxSize { get; set; }

        /// <summary>
        /// Gets the name of the layout.
        /// </summary>
        string LayoutName { get; }

        /// <summary>
        /// Forces an update of the item.
        /// </summary>
        /// <param name="recalculatePreview">True, if the preview is recalculated.</param>
        void ForceUpdate(bool recalculatePreview);

        /// <summary>
        /// Changes the image of the frame children.
        /// </summary>
        bool ChangeFrameChildsImage(PreviewPartCreatedEventArgs p);
    }
}
