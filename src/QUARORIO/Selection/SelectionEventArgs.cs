using System;
using System.Collections.Generic;

namespace QUARORIO.Selection
{
    /// <summary>
    /// Tells subscribers which items (ItemList) were selected or deselected (IsSelected), and
    /// whether the previous selection was dropped first (DeselectPrevious).
    /// </summary>
    public class SelectionEventArgs<T> : EventArgs
    {
        public SelectionEventArgs(bool isSelected, bool deselectPrevious, IList<T> itemList)
        {
            IsSelected = isSelected;
            DeselectPrevious = deselectPrevious;
            ItemList = itemList;
        }

        public SelectionEventArgs(bool isSelected, bool deselectPrevious, T item)
            : this(isSelected, deselectPrevious, new List<T> { item })
        {
        }

        public bool IsSelected { get; private set; }

        public bool DeselectPrevious { get; private set; }

        public IList<T> ItemList { get; private set; }
    }
}
