/*
 * Holds a child sync item and its parent in readonly fields set once by the constructor, which
 * accepts null for either.
 */
using System.Runtime.InteropServices;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    [ComVisible(false)]
    public class SyncItemPair
    {
        public readonly ISyncItem _child;
        public readonly ISyncItem _parent;

        public SyncItemPair(ISyncItem child, ISyncItem parent)
        {
            _child = child;
            _parent = parent;
        }
    }
}
