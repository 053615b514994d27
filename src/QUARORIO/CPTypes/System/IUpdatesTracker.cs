/*
 * Callback signatures that carry an array of update items and a full-refresh flag. The generic
 * form accepts only UpdateItem subtypes.
 */
using System.Collections.Concurrent;

namespace QUARORIO.CPTypes.System
{
    public delegate void UpdatesDelegate(UpdateItem[] updateIDs, bool fullRefresh);

    public delegate void UpdateDelegate<T>(T[] updateIDs, bool fullRefresh) where T:UpdateItem;
}
