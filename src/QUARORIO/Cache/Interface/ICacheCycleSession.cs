/*
 * A disposable session that supplies its context to a cached item.
 */
using System;

namespace QUARORIO.Cache.Interface
{
	public interface ICacheCycleSession<TCacheable> : IDisposable
    {
        void ProvideContextTo(TCacheable cached);
    }
}
