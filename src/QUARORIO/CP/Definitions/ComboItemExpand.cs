/*
 * Extends a combo item with its own list of sub-items and a record of which sub-item is checked.
 * The checked sub-item is stored as given and is not required to be in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUARORIO.CP.Definitions
{
    public class ComboItemExpand : ComboItem
    {
        ComboSubItem _checkedSubItem;

        List<ComboSubItem> _subItems = new List<ComboSubItem>();

        public ComboItemExpand(Guid id, String name, String description, List<ComboSubItem> subItems) : base(id, name, description) 
        {
            // ToList copies the caller's list, so later changes to that list do not reach this
            // item. If null is passed, the empty list from the field initializer stays.
            if(subItems != null)
                _subItems = subItems.ToList();
        }

        public List<ComboSubItem> SubItems { get {return _subItems; } }

        public ComboSubItem CheckedSubItem { get { return _checkedSubItem; } set { _checkedSubItem = value; } }


    }
}
