/*
 * Row item in a list view. It declares events for navigation, selection, item count, collapse and
 * double click, and takes its column provider, shared selection and context menu through set-only
 * properties. It also exposes focus, collapsed, darker and selected state.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IItem
    {
        event EventHandler<NextItemEventArgs> NextItem;
        event EventHandler<SelectEventArgs> SelectionChanged;
        event EventHandler<ItemCountEventArgs> ItemNumberChanged;
        event EventHandler<CollapseEventArgs> CollapsedChanged;
        event EventHandler DoubleClick;

        Guid ItemID { get; set; }
        IColumnProvider ColumnProvider { set; }
        IReadItemSelection SelectedItems { set; }

        void SelectNextItem(NextItemEventArgs args);
        void UpdateSelection();
        void SetFocus();
        bool ContainsFocus { get; }
        bool IsCollapsed { get; set; }
        bool DarkerItem { get; set; }
        ContextMenuStrip ItemMenu { set; }
        bool IsSelected { get; set; }
    }
}
