using System;

namespace QUARORIO.CPTools.ProductInfo.Internal
{
    /// <summary>
    /// A pending licence check: its wait handle is signalled once the licence cache holds the
    /// answer; disposing it releases the handle.
    /// </summary>
    internal interface ICheckAsyncResult : IAsyncResult, IDisposable
    {
    }
}
