/*
 * Writable selection on top of IReadItemSelection that replaces it with a list, adds or sets one
 * item, or clears it, each returning a bool.
 */
using System.Collections.Generic;
using QUARORIO.Selection;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IItemSelection : IReadItemSelection
    {
        bool UpdateSelection(IList<SelectionItem> items);
        bool UpdateSelection(SelectionItem item, bool addToSelection, bool multiSelect);
        bool ClearSelection();
    }
}
