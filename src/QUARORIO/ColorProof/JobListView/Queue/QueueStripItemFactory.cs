/*
 * Builds entries for a job queue list: GetPlaceholder returns a lightweight placeholder keyed by
 * an id, and GetItem creates a QueueStripListItem wired to the header cache, the list source and
 * the CPSystem and MainCache given beforehand through properties. When a progress object is
 * passed, GetItem requests the item's data from the header cache and blocks on a ManualResetEvent
 * held by the item until it is set, then triggers the item's update. The header cache is also
 * exposed under the ICachedJob cache interface.
 */
using System;
using System.Windows.Forms;
using QUARORIO.Cache.Interface;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobListView;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Selection;
using System.Threading;

namespace QUARORIO.ColorProof.JobListView.Queue
{
    public class QueueStripItemFactory<THeader> : IQueueStripItemFactory where THeader : ICacheItem, IListHeader<ItemOfJobList>
    {
        /// <summary>
        /// Header cache that is handed to every created item and queried for item data.
        /// </summary>
        private ICacheManager<THeader> m_HeaderItem;
        private ISelectionPublish<SelectionItem> m_selectionPublish;
        private ISelectionSubscribe<SelectionItem> m_selectionSubscribe;
        private ICPSystem _cpSystem;
        private IMainCache _mainCache;
        private ManualResetEvent _mre;
    
        #region Constructor
        public QueueStripItemFactory(ICacheManager<THeader> headerCache)
        {
            m_HeaderItem = headerCache;
        }
        #endregion

        #region Properties
        public ICPSystem CPSystem
        {
            set { _cpSystem = value; }
            get { return _cpSystem; }
        }

        public IMainCache MainCache
        {
            set { _mainCache = value; }
            get { return _mainCache; }
        }

        #endregion

        #region IQueueStripItemFactory Members

        public QUARORIO.Cache.Interface.ICacheManager<QUARORIO.CacheStructure.Job.ICachedJob> CacheManager
        {
            // The cast goes through object so the generic THeader cache can be returned as the
            // ICachedJob cache; it succeeds at run time only when the instance implements that
            // interface.
            get { return (ICacheManager<QUARORIO.CacheStructure.Job.ICachedJob>)(object)m_HeaderItem; }
        }

        public Control GetPlaceholder(Guid id)
        {
            return new PlaceHolder() { Key = id };
        }

        public IItem GetItem(Guid id, IListSource listSource, IProgress uiProgress, bool fastAreaPreview)
        {
            // The item receives whatever CPSystem and MainCache hold at this moment, null if they
            // were never set.
            QueueStripListItem<THeader> return_Item = new QueueStripListItem<THeader>(CPSystem, MainCache, fastAreaPreview);
            return_Item.UIProgress = uiProgress;
            return_Item.ItemID = id;
            return_Item.NameID = "JobName";
            return_Item.Margin = new Padding(0, 0, 0, 0);
            return_Item.HeaderItem = m_HeaderItem;
            return_Item.ListSource = listSource;
            // Reading Handle forces the control's window handle to be created on this thread now,
            // before the cache request below.
            IntPtr tmpInt = return_Item.Handle;

            if (uiProgress != null)
            {
                // The event starts unsignaled; the item holds it while the cache request runs, and
                // this thread waits until it is set.
                _mre = new ManualResetEvent(false);
                _mre.Reset();
                return_Item.MRE = _mre;
                m_HeaderItem.GetCacheItem(id, return_Item, false);
                // Waits with no timeout, so the calling thread stalls until the event is set.
                _mre.WaitOne();
                // The item is detached from the event before the event is closed, so it no longer
                // refers to a closed handle.
                return_Item.MRE = null;
                // After loading, this calls the item's update handler with a default header value.
                return_Item.OnCacheItemUpdate(default(THeader));
                _mre.Close();
                _mre = null;
            }

            return return_Item;
        }

        /// <summary>
        /// With no progress object, the item is returned without waiting for cache data.
        /// </summary>
        public IItem GetItem(Guid id, IListSource listSource, bool fastAreaPreview)
        {
            return GetItem(id, listSource, null, fastAreaPreview);
        }

        public ISelectionPublish<SelectionItem> SelectionPublish
        {
            set => m_selectionPublish = value;
            get => m_selectionPublish;
        }

        public ISelectionSubscribe<SelectionItem> SelectionSubscribe
        {
            set => m_selectionSubscribe = value;
            get => m_selectionSubscribe;
        }

        #endregion
    }
}
