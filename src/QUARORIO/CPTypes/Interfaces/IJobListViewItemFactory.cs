/*
 * Builds placeholder controls and full IItem rows for job IDs, and gives the item height for an
 * item count plus the first column and row sizes.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IJobListViewItemFactory
    {
        Control GetPlaceholder(Guid id, int noOfItems, bool darkerItem);
        Control GetPlaceholder(Guid id);
        IItem GetItem(Guid id, int noOfItems, IListSource listSource, bool iHistoryStyle);
        int GetItemHeight(int noOfItems);
        int FirstColumnWidth { get; }
        int FirstRowHeight { get; }
    }
}
