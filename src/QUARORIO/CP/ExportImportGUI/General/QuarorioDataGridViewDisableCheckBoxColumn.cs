using System.Windows.Forms;

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// A check box column whose cells can be disabled one by one.
    /// </summary>
    public class QuarorioDataGridViewDisableCheckBoxColumn : DataGridViewCheckBoxColumn
    {
        public QuarorioDataGridViewDisableCheckBoxColumn()
        {
            CellTemplate = new QuarorioDataGridViewDisableCheckBoxCell();
        }
    }
}
