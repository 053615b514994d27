using System.Collections.Generic;
using QUARORIO.Colors;
using QUARORIO.CPTypes.System;

namespace CPTools.Pools.Pools
{
    /// <summary>
    /// The colour lists of spot sets already read, kept in memory by spot database file and spot
    /// set name, so a set shown again is not read again. A list not stored gives null.
    /// </summary>
    public class SpotColorListCache : ISpotColorCache
    {
        private readonly Dictionary<string, List<ColorItem>> _lists = new Dictionary<string, List<ColorItem>>();
        private readonly object _lock = new object();

        private static string Key(string dbFile, string spotSet)
        {
            return (dbFile ?? string.Empty) + "|" + (spotSet ?? string.Empty);
        }

        public void SaveListToCache(string dbFile, string spotSet, List<ColorItem> list)
        {
            lock (_lock)
            {
                _lists[Key(dbFile, spotSet)] = list;
            }
        }

        public List<ColorItem> GetListFromCache(string dbFile, string spotSet)
        {
            lock (_lock)
            {
                List<ColorItem> list;
                return _lists.TryGetValue(Key(dbFile, spotSet), out list) ? list : null;
            }
        }
    }
}
