/*
 * Stores select-updates dialog items by Guid, with single and bulk overloads for get, set and
 * remove, where each write returns success.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes.FileLoadService;

namespace QUARORIO.Db
{
    public interface IDbEntityUpdateItem
    {
       SelectUpdatesDialogItem Get(Guid id);
       List<SelectUpdatesDialogItem> Get();
       bool Set(SelectUpdatesDialogItem item);
       bool Set(IEnumerable<SelectUpdatesDialogItem> items);
       bool Remove(Guid id);
       bool Remove(IEnumerable<Guid> ids);
    }
}
