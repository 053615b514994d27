/*
 * Extends IDbReadInfo with a NextRound step for the cache.
 */
using QUARORIO.Db;

namespace QUARORIO.Caching
{
    public interface IDbInfoCache : IDbReadInfo
    {
        void NextRound();
    }
}
