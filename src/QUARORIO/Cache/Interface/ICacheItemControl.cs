using System;

namespace QUARORIO.Cache.Interface
{
    /// <summary>
    /// interface for the controller of a cache item
    /// </summary>
    public interface ICacheItemControl : IDisposable
    {
        /// <summary>
        /// the id of the cached item controlled
        /// </summary>
        Guid ID { get; }

        /// <summary>
        /// Returns CacheUpdateType bits: None when nothing changed, All when everything did.
        /// </summary>
        CacheUpdateType IsChanged();

        bool Load(out bool isUnchanged);

        bool LoadLight();
    }
}
