using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// DataGrid whose column styles (DataGridColumns) paint the current row in caption colours
    /// while ShowSelectionMark is set.
    /// </summary>
    public class DataGridEx : DataGrid
    {
        private bool _showSelectionMark = true;

        public bool ShowSelectionMark
        {
            get { return _showSelectionMark; }
            set
            {
                _showSelectionMark = value;
                Invalidate();
            }
        }
    }
}
