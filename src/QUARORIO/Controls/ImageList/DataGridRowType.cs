/*
 * Separates group rows from simple rows in an image list grid.
 */
#region



#endregion

namespace QUARORIO.Controls.ImageList
{
    public enum DataGridRowType
    {
        GroupRow,
        SimpleRow
    }

}
