/*
 * Accepts a list of sync item pairs and reports the outcome as a bool; hidden from COM.
 */
using QUARORIO.CPTypes;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QUARORIO.Caching.Interfaces
{
    [ComVisible(false)]
    public interface ISyncVisitor
    {
        bool AddSyncItemPairs(IList<SyncItemPair> syncList);
    }
}
