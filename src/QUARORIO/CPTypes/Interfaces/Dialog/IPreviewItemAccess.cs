using System.Collections.Generic;
using QUARORIO.Caching.Controller.Preview;

namespace QUARORIO.CPTypes.Interfaces.Dialog
{
    /// <summary>
    /// Forces all previews in the collection to refresh, or cancels all pending ones.
    /// </summary>
    public interface IPreviewCacheCollection
    {
        void ForceUpdate();
        void CancelAllPreviews();
    }

    /// <summary>
    /// Called for each preview part that is created, and returns a bool to whoever raises it.
    /// </summary>
    public delegate bool NewRGBImage(Cache.Interface.PreviewPartCreatedEventArgs p);

    /// <summary>
    /// Add and Remove report through their bool result whether the collection changed.
    /// </summary>
    public interface IPreviewItemAccess
    {
        /// <summary>
        /// Preview collection
        /// </summary>
        /// <returns>layout preview collection</returns>
        IList<ILayoutPreview> GetLayoutPreviewCollection();

        /// <summary>
        /// Add a layout preview object to the collection
        /// </summary>
        /// <param name="layoutPreview"></param>
        /// <returns>successful or not</returns>
        bool Add(ILayoutPreview layoutPreview);

        /// <summary>
        /// Remove the layout preview for a given layout item
        /// </summary>
        /// <param name="layoutPreview"></param>
        /// <returns>true if removal was successful</returns>
        bool Remove(ILayoutPreview layoutPreview);

        /// <summary>
        /// Enable/disable the initial default images
        /// </summary>
        bool PreviewInitialized { get; set; }
    }
}
