/*
 * Declares the cache item contract of load, light load, save and an id, and an active variant that
 * can connect, detect changes and bracket actions. It also defines the delegates and event data
 * used for cache notifications.
 */
using System;

namespace QUARORIO.Cache.Interface
{

    public delegate void UpdateEvent(object sender, UpdateEventArgs e);

    /// <summary>
    /// Unlike UpdateEvent, a handler of this delegate returns a bool to the code that raises the
    /// event.
    /// </summary>
    public delegate bool CacheItemEvent<T>(object sender, CacheItemEventArgs<T> e);

    public interface ICacheActiveItem : ICacheItem
    {
        void Connect();
        bool IsChanged(bool autoreset);
        void BeginAction();
        void EndAction();
    }

    public interface ICacheItem
    {
        bool Load();
        bool LoadLight();
        bool Save();
        Guid ID { get; }
    }

    /// <summary>
    /// Defines the object for Cache Item event
    /// </summary>
    public class CacheItemEventArgs<T> : EventArgs
    {
        private T _item;


        public CacheItemEventArgs(T item)
        {
            _item = item;
        }

        public T Item
        {
            get { return _item; }
        }

    }

    public class UpdateEventArgs : EventArgs
    {
        private string _updXML = string.Empty;

        public UpdateEventArgs(string updateXML)
        {
            // Null or empty input keeps the default empty string, so UpdateXML never returns null.
            if (!string.IsNullOrEmpty(updateXML))
                _updXML = updateXML;
        }

        public string UpdateXML
        {
            get { return _updXML; }
        }
    }

    public class CacheItemChangeEvengArgs : EventArgs
    {
        /// <summary>
        /// The initializer value never survives construction, because the only constructor
        /// overwrites it.
        /// </summary>
        public readonly CacheUpdateType UpdateType = CacheUpdateType.All;

        public CacheItemChangeEvengArgs(CacheUpdateType updateType)
        {
            UpdateType = updateType;
        }
    }
}
