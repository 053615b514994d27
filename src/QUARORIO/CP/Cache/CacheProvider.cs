/*
 * Builds the job and image caches over one shared item factory, wires them to the system's
 * database-update, job-progress and active-job events, and exposes them together with list sources
 * for the job, history, queue and standard views. Database change notifications refresh the caches
 * from the database. Progress reports and newly activated jobs are pushed straight into the job
 * cache. CleanUp detaches every handler the constructor attached and then disposes both cache
 * managers. It must run before the provider is dropped, because the system's events otherwise keep
 * it and its caches reachable.
 */
using System;
using QUARORIO.CPTypes.JobList;
using QUARORIO.CPTypes.System;
using QUARORIO.ColorProof;
using QUARORIO.CacheStructure.Job;
using QUARORIO.CacheStructure.Frame;
using QUARORIO.Caching;
using QUARORIO.Cache;
using QUARORIO.Cache.Interface;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.CP.Cache
{
    public class CacheProvider : QUARORIO.Caching.Interfaces.IMainCache
    {
        #region Private Fields
        private QUARORIO.CP.Asynchronous.CacheTools.FrameRelationCache _frameRelationCache;
        private QUARORIO.Cache.CacheManager<ICachedJob, ICachedJobControl> _jobCache;
        private QUARORIO.Cache.CacheManager<ICachedFrame, ICachedFrameControl> _frameCache;
        private ICPSystem _cpSystem;
        private QUARORIO.Caching.Factory _cacheItemFactory;
        private QUARORIO.Caching.Interfaces.IDbForCache _dbForCache;

        private IListSource _jobSource;
        private IListSource _historySource;
        private IListSource _queueSource;
        private IListSource _standardSource;
        /// <summary>
        /// One icon pool is handed to both the job and history sources, so they share the same
        /// status images; the queue source gets none.
        /// </summary>
        private StatusIconPool _icons;
        #endregion

        #region Properties
        /// <summary>
        /// Exposed through the read-only manager interface, so callers cannot reach the control
        /// interface the cache is built with.
        /// </summary>
        public ICacheManager<ICachedJob> Jobs
        {
            get
            {
                return _jobCache;
            }
        }

        public ICacheManager<ICachedFrame> Images
        {
            get
            {
                return _frameCache;
            }
        }

        public IListSource JobSource
        {
            get
            {
                return _jobSource;
            }
        }

        public IListSource HistorySource
        {
            get
            {
                return _historySource;
            }
        }

        public IListSource QueueSource
        {
            get
            {
                return _queueSource;
            }
        }

        public IListSource StandardSource
        {
            get
            {
                return _standardSource;
            }
        }
        #endregion

        #region Constructors
        internal CacheProvider(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
            _dbForCache = new DbForCacheImpl(cpSystem);

            // Created first because the item factory needs it; it reads from the GUI database.
            _frameRelationCache = new QUARORIO.CP.Asynchronous.CacheTools.FrameRelationCache(_cpSystem.SystemDB.DBGUI);
            // Multicast events call handlers in subscription order, and this handler is attached
            // before the frame cache's handler below, so on each image update the relations are
            // refreshed before the frames.
            _cpSystem.UpdatesCollector.UpdatesImageEvent += _frameRelationCache.RefreshFrameFromDatabase;

            // One factory creates the items for both cache managers.
            _cacheItemFactory = new Factory(_dbForCache, cpSystem, _frameRelationCache);

            _jobCache = new CacheManager<ICachedJob, ICachedJobControl>(_cacheItemFactory);
            _cpSystem.UpdatesCollector.UpdatesJobsEvent += _jobCache.RefreshFromDatabase;

            // The job cache must exist before this and the next subscription, since both handlers
            // write into it.
            _cpSystem.JobProgressTracker.UpdateJobProgressEvent += JobProgressTracker_UpdateJobProgressEvent;

            _cpSystem.ActiveJobPool.ActiveJobAdded += new EventHandler<ActiveJobAddedEventArgs>(ActiveJobPool_ActiveJobAdded);

            _frameCache = new CacheManager<ICachedFrame, ICachedFrameControl>(_cacheItemFactory);
            _cpSystem.UpdatesCollector.UpdatesImageEvent += _frameCache.RefreshFromDatabase;

            _icons = new StatusIconPool();
            _jobSource = new JobSource(_cpSystem.SystemDB, _icons);
            _historySource = new HistorySource(_cpSystem.SystemDB, _icons);
            _queueSource = new QueueSource(_cpSystem.SystemDB);
            // The standard source reads from the standard pool, not from the database.
            _standardSource = new StandardSource(_cpSystem.SystemPools.StdPool);
        }
        #endregion

        #region EventHandlers
        void JobProgressTracker_UpdateJobProgressEvent(UpdateJobProgressItem[] updateIDs, bool fullRefresh)
        {
            // Sets the language for the thread the event arrives on before the cache is touched.
            QUARORIO.CPTypes.LanguageUtil.SetThreadLanguage();
            // Progress items are applied as item updates, unlike the new-job path below.
            _jobCache.DirectUpdate(updateIDs, CacheUpdateType.UpdateItems);
        }

        void ActiveJobPool_ActiveJobAdded(object sender, ActiveJobAddedEventArgs e)
        {
            // A newly active job is wrapped as a single update item marked New and pushed into the
            // cache directly, not through the database update event.
            _jobCache.DirectUpdate(new UpdateItem[] { new UpdateItem(e.JobId, 1) }, CacheUpdateType.New);
        }
        #endregion

        #region IMainCache Members
        public void CleanUp()
        {
            _cpSystem.UpdatesCollector.UpdatesJobsEvent -= _jobCache.RefreshFromDatabase;
            _cpSystem.JobProgressTracker.UpdateJobProgressEvent -= JobProgressTracker_UpdateJobProgressEvent;

            _cpSystem.UpdatesCollector.UpdatesImageEvent -= _frameCache.RefreshFromDatabase;
            // A fresh delegate still removes the handler, because delegates compare equal by
            // target and method.
            _cpSystem.ActiveJobPool.ActiveJobAdded -= new EventHandler<ActiveJobAddedEventArgs>(ActiveJobPool_ActiveJobAdded);
            _cpSystem.UpdatesCollector.UpdatesImageEvent -= _frameRelationCache.RefreshFrameFromDatabase;

            // The managers are disposed only after all handlers are detached, so later events no
            // longer call into them.
            _jobCache.Dispose();
            _frameCache.Dispose();
        }
        #endregion
    }
}
