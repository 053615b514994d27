/*
 * Supplies all and visible columns, tests first and last visible position, moves a column between
 * indices, and checks sortability by a string ID.
 */
using System.Collections.Generic;
namespace QUARORIO.CPTypes.Interfaces
{
    public interface IColumnProvider
    {
        IEnumerable<IColumn> VisibleColumns { get; }
        IEnumerable<IColumn> AllColumns { get; }
        bool IsFirstVisibleColumn(IColumn column);
        bool IsLastVisibleColumn(IColumn column);
        void ReorderColumn(int oldIndex, int newIndex);
        bool IsSortable(string columnID);
    }
}
