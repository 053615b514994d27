/*
 * Implements the cache-cycle session for cached frames with members that do nothing: disposal only
 * suppresses finalization, and handing context to a cached frame leaves it untouched.
 */
using QUARORIO.Cache.Interface;

namespace QUARORIO.CacheStructure.Frame
{
    public class CacheSessionFrame : ICacheCycleSession<ICachedFrameControl>, System.IDisposable
    {
        #region IDisposable Members

        void System.IDisposable.Dispose()
        {
            System.GC.SuppressFinalize(this);
        }

        #endregion

        #region ICacheCycleSession<ICachedFrameControl> Members

        void ICacheCycleSession<ICachedFrameControl>.ProvideContextTo(ICachedFrameControl cached)
        {
        }
        #endregion
    }
} // end of namespace QUARORIO.CacheStructure.Frame
