using System;
using System.Collections.Generic;
using QUARORIO.Cache.Interface;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Cache
{
    /// <summary>
    /// Keeps one loaded item per id for the clients that ask for it. An item is created by the
    /// factory and loaded on the first request, and dropped when its last client cancels. Each
    /// client names the kinds of change it wants to hear about; database updates reload the
    /// affected items, direct updates are passed to the items, and the clients whose kinds of
    /// change are hit are told.
    /// </summary>
    /// <typeparam name="T">The item as the clients see it.</typeparam>
    /// <typeparam name="TControl">The item as the cache loads and updates it.</typeparam>
    public class CacheManager<T, TControl> : ICacheManager<T>, IDisposable
        where TControl : class, T, ICacheItemControl
    {
        #region nested types
        private class Subscription
        {
            public ICacheClient<T> Client;
            public CacheUpdateType UpdateType;
        }

        private class Entry
        {
            public TControl Item;
            public bool Loaded;
            public readonly List<Subscription> Subscriptions = new List<Subscription>();
        }
        #endregion

        #region members
        private readonly ICacheItemFactory<TControl> _factory;
        private readonly Dictionary<Guid, Entry> _entries = new Dictionary<Guid, Entry>();
        private readonly object _lock = new object();
        #endregion

        public CacheManager(ICacheItemFactory<TControl> factory)
        {
            _factory = factory;
        }

        #region ICacheManager
        public void GetCacheItem(Guid itemID, ICacheClient<T> cacheClient, bool skipInitialNotification)
        {
            GetCacheItem(itemID, cacheClient, CacheUpdateType.All, skipInitialNotification);
        }

        public void GetCacheItem(Guid itemID, ICacheClient<T> cacheClient, CacheUpdateType updateType, bool skipInitialNotification)
        {
            TControl item = Subscribe(itemID, cacheClient, updateType);
            if (!skipInitialNotification && item != null && cacheClient != null)
            {
                cacheClient.OnCacheItemUpdate(item);
            }
        }

        public T GetCacheItem(Guid itemID, ICacheClient<T> cacheClient)
        {
            return Subscribe(itemID, cacheClient, CacheUpdateType.All);
        }

        public void Cancel(Guid itemID, ICacheClient<T> cacheClient)
        {
            TControl dropped = null;
            lock (_lock)
            {
                Entry entry;
                if (!_entries.TryGetValue(itemID, out entry))
                {
                    return;
                }
                entry.Subscriptions.RemoveAll(s => s.Client == cacheClient);
                if (entry.Subscriptions.Count == 0)
                {
                    _entries.Remove(itemID);
                    dropped = entry.Item;
                }
            }
            if (dropped != null)
            {
                dropped.Dispose();
            }
        }
        #endregion

        #region updates
        /// <summary>
        /// Database update event: the cached items named by the updates, or all on a full
        /// refresh, are loaded again. Every client of a reloaded item is told, unless the item
        /// reports that nothing changed.
        /// </summary>
        public void RefreshFromDatabase(UpdateItem[] updateIDs, bool fullRefresh)
        {
            List<Entry> affected = new List<Entry>();
            lock (_lock)
            {
                if (fullRefresh || updateIDs == null)
                {
                    affected.AddRange(_entries.Values);
                }
                else
                {
                    foreach (UpdateItem update in updateIDs)
                    {
                        Entry entry;
                        if (update != null && _entries.TryGetValue(update.ID, out entry) && !affected.Contains(entry))
                        {
                            affected.Add(entry);
                        }
                    }
                }
            }

            foreach (Entry entry in affected)
            {
                bool isUnchanged;
                // Not during the item's first load (see Subscribe).
                lock (entry)
                {
                    using (ICacheCycleSession<TControl> session = _factory.CreateSession())
                    {
                        session.ProvideContextTo(entry.Item);
                        entry.Item.Load(out isUnchanged);
                    }
                }
                if (!isUnchanged)
                {
                    Notify(entry, CacheUpdateType.All);
                }
            }
        }

        /// <summary>
        /// Hands each update to its cached item; an item not in the cache is skipped. The clients
        /// are told when the item took the update: progress updates as Progress, the others as
        /// the given kind of change.
        /// </summary>
        public void DirectUpdate<TUpdate>(TUpdate[] updates, CacheUpdateType updateType)
            where TUpdate : UpdateItem
        {
            if (updates == null)
            {
                return;
            }

            foreach (TUpdate update in updates)
            {
                Entry entry;
                lock (_lock)
                {
                    if (update == null || !_entries.TryGetValue(update.ID, out entry))
                    {
                        continue;
                    }
                }

                IUpdateableCacheItem<TUpdate> updateable = entry.Item as IUpdateableCacheItem<TUpdate>;
                if (updateable != null && updateable.PerformUpdate(update))
                {
                    Notify(entry, update is UpdateJobProgressItem ? CacheUpdateType.Progress : updateType);
                }
            }
        }
        #endregion

        #region private
        private TControl Subscribe(Guid itemID, ICacheClient<T> cacheClient, CacheUpdateType updateType)
        {
            Entry entry;
            lock (_lock)
            {
                if (!_entries.TryGetValue(itemID, out entry))
                {
                    entry = new Entry();
                    entry.Item = _factory.CreateCacheItem(itemID);
                    _entries.Add(itemID, entry);
                }
                if (cacheClient != null)
                {
                    Subscription subscription = new Subscription();
                    subscription.Client = cacheClient;
                    subscription.UpdateType = updateType;
                    entry.Subscriptions.Add(subscription);
                }
            }

            // The first client loads the item; a client that comes during that load waits for it,
            // so that no client is handed the item before it is loaded.
            lock (entry)
            {
                if (!entry.Loaded && entry.Item != null)
                {
                    bool isUnchanged;
                    using (ICacheCycleSession<TControl> session = _factory.CreateSession())
                    {
                        session.ProvideContextTo(entry.Item);
                        entry.Item.Load(out isUnchanged);
                    }
                    entry.Loaded = true;
                }
            }
            return entry.Item;
        }

        private void Notify(Entry entry, CacheUpdateType changed)
        {
            List<ICacheClient<T>> clients = new List<ICacheClient<T>>();
            lock (_lock)
            {
                foreach (Subscription subscription in entry.Subscriptions)
                {
                    if ((subscription.UpdateType & changed) != CacheUpdateType.None)
                    {
                        clients.Add(subscription.Client);
                    }
                }
            }
            foreach (ICacheClient<T> client in clients)
            {
                client.OnCacheItemUpdate(entry.Item);
            }
        }
        #endregion

        public void Dispose()
        {
            List<Entry> entries;
            lock (_lock)
            {
                entries = new List<Entry>(_entries.Values);
                _entries.Clear();
            }
            foreach (Entry entry in entries)
            {
                if (entry.Item != null)
                {
                    entry.Item.Dispose();
                }
            }
        }
    }
}
