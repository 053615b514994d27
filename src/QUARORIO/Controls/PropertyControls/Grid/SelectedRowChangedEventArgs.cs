using System;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// Event data of <see cref="PropertyEditorGridView.SelectedRowChanged"/>: the index of the row
    /// now selected.
    /// </summary>
    public class SelectedRowChangedEventArgs : EventArgs
    {
        private readonly int _rowIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedRowChangedEventArgs"/> class.
        /// </summary>
        /// <param name="rowIndex">The index of the selected row.</param>
        public SelectedRowChangedEventArgs(int rowIndex)
        {
            _rowIndex = rowIndex;
        }

        /// <summary>
        /// Gets the index of the selected row.
        /// </summary>
        public int RowIndex
        {
            get { return _rowIndex; }
        }
    }
}
