/*
 * Creates cache sessions and cached items for jobs and frames; the product is chosen by the
 * ICacheItemFactory interface the caller uses. Items share the database and system passed to the
 * constructor.
 */
using System;
using System.Runtime.InteropServices;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure.Frame;
using QUARORIO.CacheStructure.Job;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Cache.Interface;
using QUARORIO.CP;
using QUARORIO.Db;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Caching
{
    [ComVisible(false)]
    public class Factory : ICacheItemFactory<ICachedJobControl>, ICacheItemFactory<ICachedFrameControl>
    {
        private IDbForCache _db;
        private ICPSystem _cpSystem;
        private IFrameRelationCache _frameRelationCache;

        public Factory(IDbForCache db, ICPSystem cpSystem, IFrameRelationCache frameRelationCache)
        {
            this._db = db;
            this._cpSystem = cpSystem;
            this._frameRelationCache = frameRelationCache;
        }


        ICacheCycleSession<ICachedJobControl> ICacheItemFactory<ICachedJobControl>.CreateSession()
        {
            // Only job sessions get the frame relation cache; frame sessions are built without
            // arguments.
            return new CacheSessionJob(_frameRelationCache);
        }

        ICachedJobControl ICacheItemFactory<ICachedJobControl>.CreateCacheItem(Guid itemID)
        {
            // Each call builds a new item, and the factory keeps no reference to it.
            return new CachedJob(itemID, _db, _cpSystem);
        }

        ICacheCycleSession<ICachedFrameControl> ICacheItemFactory<ICachedFrameControl>.CreateSession()
        {
            return new CacheSessionFrame();
        }

        ICachedFrameControl ICacheItemFactory<ICachedFrameControl>.CreateCacheItem(Guid itemID)
        {
            return new CachedFrame(itemID, _db, _cpSystem);
        }
    }
}
