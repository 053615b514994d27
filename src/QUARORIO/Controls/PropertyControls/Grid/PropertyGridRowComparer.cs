using System.Collections.Generic;
using System.ComponentModel;

namespace QUARORIO.Controls.PropertyControls.Grid
{
  /// <summary>
  /// Orders rows by the text of one cell; the cast throws if an item is not a PropertyGridRow, and
  /// a null cell Value throws on ToString.
  /// </summary>
  public class PropertyGridRowComparer : System.Collections.IComparer
  {
    ListSortDirection direction;
    int columnIndex = 0;
    public PropertyGridRowComparer(int columnIndex, ListSortDirection direction)
    {
        this.columnIndex = columnIndex;
        this.direction = direction;
    }

    #region IComparer Members
    /// <summary>
    /// This method is responsible for Comparing two objects.
    /// </summary>
    /// <param name="x">First object to be compared.</param>
    /// <param name="y">Second object to be compared.</param>
    /// <returns>Returns an integer indicating their relative position in the 
    /// sort order.</returns>
    public int Compare(object x, object y)
    {
        ////Getting comparison objects
        PropertyGridRow row1 = (PropertyGridRow)x;
        PropertyGridRow row2 = (PropertyGridRow)y;

        ////Comparing the objects
        if (direction == ListSortDirection.Ascending)
        {
            return string.Compare(row1.Cells[columnIndex].Value.ToString(), row2.Cells[columnIndex].Value.ToString());
        }
        else
        {
            // Descending negates the ascending result, so rows with equal text still compare as
            // zero.
            return string.Compare(row1.Cells[columnIndex].Value.ToString(), row2.Cells[columnIndex].Value.ToString()) * -1 ;
        }
    }
    #endregion
  }
}
