/*
 * Keeps one static dictionary for each entity type T, keyed by entity Id, that holds the last
 * version of each entity known to be in sync, so tasks can skip entities that have not changed.
 * Subclasses pass each item through ProcessCacheItem. It asks NeedsUpdate, calls the abstract
 * ProcessUnknownItem only for new or changed items, and stores the item once it succeeds.
 * FillCache seeds the cache without overwriting entries, and ClearCache empties it.
 */
using BasicTools.Logging;
using QUARORIO.CP.Amazon.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Amazon.Tasks
{
    public abstract class AmazonCachedEntityTaskBase<T> : AmazonEntityTaskBase<T> where T : IAmazonEntity
    {
        public AmazonCachedEntityTaskBase(AmazonAppSyncBase env, List<T> entities) : base(env, entities)
        {
        }

        /// <summary>
        /// Static, so every task instance with the same T shares it; each distinct T gets its own
        /// dictionary.
        /// </summary>
        static Dictionary<Guid, T> _cache = new Dictionary<Guid, T>();

        /// <summary>
        /// Returns false only when the cached entry equals p. A differing cached entry is removed
        /// here, so a later Add for the same Id does not meet an existing key; the entity is then
        /// treated as unknown until it is stored again.
        /// </summary>
        public static bool NeedsUpdate(T p)
        {
            if (_cache.ContainsKey(p.Id))
            {
                if (_cache[p.Id].Equals(p))
                    return false;
                _cache.Remove(p.Id);
            }
            return true;
        }

        public static bool CacheItemExists(T item)
        {
            return _cache.TryGetValue(item.Id, out T e) && e.Equals(item);
        }

        public static T GetCacheItem(Guid id)
        {
            if (_cache.TryGetValue(id, out T item))
                return item;
            return default;
        }

        public static void RemoveCacheItem(Guid id)
        {
            _cache.Remove(id);
        }

        /// <summary>
        /// An Id that is already present keeps its existing entry.
        /// </summary>
        public static void FillCache(List<T> items)
        {
            items.ForEach(e =>
            {
                if (!_cache.ContainsKey(e.Id))
                    _cache.Add(e.Id, e);
            });
        }

        public static void ClearCache()
        {
            _cache.Clear();
        }

        /// <summary>
        /// A skipped item also returns true, so the caller counts an unchanged item as handled. A
        /// failed ProcessUnknownItem leaves the item out of the cache, so it is tried again on the
        /// next run.
        /// </summary>
        protected bool ProcessCacheItem(T item)
        {
            if (!NeedsUpdate(item))
            {
                Trace(TraceLevels.Verbose, "Skip " + item.Id.ToString());
                return true;
            }

            bool res = ProcessUnknownItem(item);
            if (res)
                _cache.Add(item.Id, item);

            return res;
        }

        protected abstract bool ProcessUnknownItem(T item);

        public override bool Equals(object other)
        {
            if (!base.Equals(other))
                return false;

            if (!(other is AmazonCachedEntityTaskBase<T> t))
                return false;

            if (t.Entities == null)
            {
                if (Entities == null)
                    return true;
                return false;
            }

            // True when every entity of this task is in the other task's list. For example, {A}
            // against {A,B} is equal, but {A,B} against {A} is not.
            return Entities.All(t.Entities.Contains);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
