/*
 * Builds queue strip entries by id: a placeholder Control, and IItem objects from a list source,
 * with or without a UI progress reporter and with a fast area preview flag. It also carries the
 * selection publish and subscribe channels, plus cache manager and main cache access.
 */
using System;
using System.Windows.Forms;
using QUARORIO.Selection;
using QUARORIO.Cache.Interface;
using QUARORIO.CacheStructure.Job;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IQueueStripItemFactory
    {
        Control GetPlaceholder(Guid id);
        IItem GetItem(Guid id, IListSource listSource, IProgress uiProgress, bool fastAreaPreview);
        /// <summary>
        /// Same as the overload above, without a progress reporter.
        /// </summary>
        IItem GetItem(Guid id, IListSource listSource, bool fastAreaPreview);
        ISelectionPublish<SelectionItem> SelectionPublish { get; set; }
        ISelectionSubscribe<SelectionItem> SelectionSubscribe { get; set; }

        /// <summary>
        /// Access to Caching cache manager
        /// </summary>
        ICacheManager<ICachedJob> CacheManager { get; }

        /// <summary>
        /// Mandatory access to cache
        /// </summary>
        QUARORIO.Caching.Interfaces.IMainCache MainCache { get; }
    }
}
