/*
 * Caches IDbInfo reads by title and detail key, but only once NextRound has been called, and each
 * later NextRound call clears the cache. A read checks the cache under a lock; otherwise it
 * queries the source and stores the outcome, saving failed reads as null so that they are also
 * answered from the cache.
 */
using QUARORIO.Caching;
using System;
using System.Collections.Generic;

namespace QUARORIO.Db.EntityCache
{
	class DbInfoCache : IDbInfoCache
	{
		private readonly IDbInfo _dbInfo;
		private readonly object _lock = new object();
		private Dictionary<TitleDetailPair, string> _cache;

		public DbInfoCache(IDbInfo dbInfo)
		{
			_dbInfo = dbInfo;
		}

		bool IDbInfoCache.ReadDbInfo(string titleKey, string detailKey, out string value) 
		{
			lock (_lock)
			{
				if (_cache != null)
				{
					if(_cache.TryGetValue(new TitleDetailPair { TitleKey = titleKey, DetailKey = detailKey }, out value))
					{
						// Null marks a cached failed read, so return false with an empty value
						// instead of asking the source again.
						if (value == null)
						{
							value = String.Empty;
							return false;
						}

						return true;
					}
				}
			}

			// The source is queried outside the lock so other callers aren't blocked while it
			// runs.
			var result = _dbInfo.ReadDbInfo(titleKey, detailKey, out value);

			lock (_lock)
			{
				if (_cache != null)
					_cache[new TitleDetailPair { TitleKey = titleKey, DetailKey = detailKey } ] = result ? (value ?? String.Empty) : null;
			}

			return result;
		}

		void IDbInfoCache.NextRound()
		{
			lock (_lock)
			{
				if (_cache == null)
					_cache = new Dictionary<TitleDetailPair, string>();
				else
					_cache.Clear();
			}
		}

		private struct TitleDetailPair
		{
			public string TitleKey;
			public string DetailKey;

			public override bool Equals(object obj)
			{
				if (obj is TitleDetailPair)
				{
					var other = (TitleDetailPair)obj;
					return this.TitleKey == other.TitleKey && this.DetailKey == other.DetailKey;
				}
				return base.Equals(obj);
			}

			public override int GetHashCode()
			{
				int hash = 17;
				hash = hash * 23 + TitleKey.GetHashCode();
				hash = hash * 23 + DetailKey.GetHashCode();
				return hash;
			}
		}
	}
}
