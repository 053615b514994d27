/*
 * Selection view keyed by Guid: test membership, remove an item, read the list.
 */
using System;
using System.Collections.Generic;
using QUARORIO.Selection;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IReadItemSelection 
    {
        void Remove(Guid guid);
        bool IsSelected(Guid guid);
        IList<SelectionItem> SelectionList { get; }
    }
}
