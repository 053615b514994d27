/*
 * Defines the pair type and the visitor contract through which objects push child/parent sync
 * items into a SyncList's shared list.
 */
using System.Collections.Generic;

using CpProxy = QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    #region SyncItemPair

    /// <summary>
    /// Only for internal use in SyncList
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SyncItemPair
    {
        public readonly CpProxy.ISyncItem _child;
        public readonly CpProxy.ISyncItem _parent;
        public SyncItemPair(CpProxy.ISyncItem child, CpProxy.ISyncItem parent)
        {
            _child = child;
            _parent = parent;
        }
    }
    #endregion

    [System.Runtime.InteropServices.ComVisible(false)]
    public interface ISyncVisitor
    {
        /// <summary>
        /// Implementations append their pairs to the given list, which SyncList passes in while it
        /// holds its mutex.
        /// </summary>
        bool AddSyncItemPairs(System.Collections.Generic.IList<SyncItemPair> syncList);
    }
}
