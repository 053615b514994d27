using System.Windows.Forms;

namespace QUARORIO.CP.ExportImportGUI.General
{
    /// <summary>
    /// A button column whose cells can be disabled one by one.
    /// </summary>
    public class QuarorioDataGridViewDisableButtonColumn : DataGridViewButtonColumn
    {
        public QuarorioDataGridViewDisableButtonColumn()
        {
            CellTemplate = new QuarorioDataGridViewDisableButtonCell();
        }
    }
}
