/*
 * Holds a selected row and column as two public mutable fields.
 */
using QUARORIO.Types;

namespace QUARORIO.CP.Dialogs.StandardDialog.Helper
{
    public class TableField
    {
        public int SelectedRow;
        public int SelectedColumn;
    }
}
