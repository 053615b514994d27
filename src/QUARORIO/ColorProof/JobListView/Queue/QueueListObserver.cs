/*
 * Builds the WinForms controls for queue strip tiles and carries the shared caches, system and
 * selection channels they need. The factory is given the job header cache at construction;
 * CPSystem and MainCache are set later and passed into each created item. When a progress object
 * is supplied, item creation blocks until the item's header cache request has been answered.
 */
using System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CacheStructure.Job;
using QUARORIO.Cache.Interface;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Selection;
using System.Threading;
using System.Windows.Forms;


namespace QUARORIO.ColorProof.JobListView.Queue
{
    /// <summary>
    /// Event data carrying the job data whose state changed.
    /// </summary>
    public class StateChangedEventArgs : EventArgs
    {
        private IJobQueueItemData _jobQueueItemData;

        public IJobQueueItemData JobQueueItemData
        {
            get { return _jobQueueItemData; }
        }

        public StateChangedEventArgs(IJobQueueItemData jobQueueItemData)
        {
            _jobQueueItemData = jobQueueItemData;
        }
    }

    /// <summary>
    /// CPSystem and MainCache should be set before GetItem, since each new item is built with their
    /// current values.
    /// </summary>
    public class QueueStripItemFactory : IQueueStripItemFactory
    {
        private ICacheManager<ICachedJob> m_HeaderItem;
        private ISelectionPublish<SelectionItem> m_selectionPublish;
        private ISelectionSubscribe<SelectionItem> m_selectionSubscribe;

        private ICPSystem _cpSystem;
        private IMainCache _mainCache;

        private ManualResetEvent _mre;
        public QueueStripItemFactory(ICacheManager<ICachedJob> headerCache)
        {
            m_HeaderItem = headerCache;
        }

        public ICPSystem CPSystem
        {
            get { return _cpSystem; }
            set { _cpSystem = value; }
        }

        public IMainCache MainCache
        {
            get { return _mainCache; }
            set { _mainCache = value; }
        }

        public ICacheManager<ICachedJob> CacheManager
        {
            get { return m_HeaderItem; }
        }

        /// <summary>
        /// Returns an empty placeholder keyed by the job id.
        /// </summary>
        public Control GetPlaceholder(Guid id)
        {
            PlaceHolder placeholder = new PlaceHolder();
            placeholder.Key = id;
            return placeholder;
        }

        public IItem GetItem(Guid id, IListSource listSource, IProgress uiProgress, bool fastAreaPreview)
        {
            QueueStripListItem item = new QueueStripListItem(CPSystem, MainCache, fastAreaPreview);
            item.UIProgress = uiProgress;
            item.ItemID = id;
            item.NameID = "JobName";
            item.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            item.HeaderItem = m_HeaderItem;
            item.ListSource = listSource;
            IntPtr ptr = item.Handle; //need because of handle has to be created first
            // Without progress the item is returned without a header cache request.
            if (uiProgress != null)
            {
                // The event is passed to the item so the cache answer can release the wait below;
                // WaitOne has no timeout, so the caller blocks until it is set.
                _mre = new ManualResetEvent(false);
                _mre.Reset();
                item.MRE = _mre;
                this.m_HeaderItem.GetCacheItem(id, (ICacheClient<ICachedJob>)item, false);
                _mre.WaitOne();
                item.MRE = null;
                // After the wait the handoff is cleared and the item is refreshed once before the
                // event is closed.
                item.OnCacheItemUpdate(null);
                _mre.Close();
                _mre = null;
            }
            return item;
        }

        /// <summary>
        /// Passes no progress object, so the item comes back without waiting on the header cache.
        /// </summary>
        public IItem GetItem(Guid id, IListSource listSource, bool fastAreaPreview)
        {
            return GetItem(id, listSource, null, fastAreaPreview);
        }

        public ISelectionPublish<SelectionItem> SelectionPublish
        {
            get { return m_selectionPublish; }
            set { m_selectionPublish = value; }
        }

        public ISelectionSubscribe<SelectionItem> SelectionSubscribe
        {
            get { return m_selectionSubscribe; }
            set { m_selectionSubscribe = value; }
        }
    }
}
