/*
 * Wraps an IDbReadInfo with a per-round memo of (titleKey, detailKey) lookups, failed ones
 * included. Until NextRound is first called, _cache is null and every read goes straight to the
 * wrapped reader; each later NextRound call clears all entries.
 */
using System.Collections.Concurrent;

using QUARORIO.CPTypes.DB;
using QUARORIO.Caching;

namespace QUARORIO.Db.EntityCache
{
    public class DbInfoCache : IDbInfoCache, IDbReadInfo
    {
        private readonly IDbReadInfo _dbInfo;

        private ConcurrentDictionary<(string k1, string k2), string> _cache;

        public DbInfoCache(IDbReadInfo dbInfo)
        {
            _dbInfo = dbInfo;
        }


        public bool ReadDbInfo(string titleKey, string detailKey, out string value)
        {
            if (_cache?.TryGetValue((titleKey, detailKey), out value) == true)
            {
                if (value == null)
                {
                    value = string.Empty;
                    return false;
                }
                return true;
            }

            bool result = _dbInfo.ReadDbInfo(titleKey, detailKey, out value);

            // Failed reads are stored as null, so a repeat lookup in the same round returns false
            // with an empty value without querying again.
            _cache?.TryAdd((titleKey, detailKey), result ? (value ?? string.Empty) : null);

            return result;
        }

        void IDbInfoCache.NextRound()
        {
            if (_cache == null)
                _cache = new ConcurrentDictionary<(string k1, string k2), string>();
            else
                _cache.Clear();
        }
    }
}
