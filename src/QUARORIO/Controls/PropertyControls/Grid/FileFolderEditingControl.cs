/*
 * Lets a DataGridView cell edit a file or folder path by implementing IDataGridViewEditingControl
 * on FileFolderControl. The grid passes in itself and the row index, reads and writes the path
 * through EditingControlFormattedValue, and has the row's colours applied. A new path from the
 * base control sets the changed flag and marks the current cell dirty, so the grid commits it when
 * editing ends.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// File or folder editor of the file/folder rows of the property grid: the path box with its
    /// browse button.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public class FileFolderEditingControl : FileFolderControl, IDataGridViewEditingControl
    {
        #region Fields

        private DataGridView _dataGridView;
        private bool _valueChanged;
        private int _rowIndex;

        #endregion Fields

        #region IDataGridViewEditingControl members

        public object EditingControlFormattedValue
        {
            get { return Value; }
            // Null becomes the empty path, and any other object is stored as its ToString text.
            set { Value = value != null ? value.ToString() : string.Empty; }
        }

        public int EditingControlRowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public DataGridView EditingControlDataGridView
        {
            get { return _dataGridView; }
            set { _dataGridView = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return _valueChanged; }
            set { _valueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (dataGridViewCellStyle != null)
                Font = dataGridViewCellStyle.Font;
            // Colours follow the row's default style, so the grid must have set _dataGridView and
            // _rowIndex before this call.
            ForeColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.ForeColor;
            BackColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.BackColor;
        }

        /// <summary>
        /// The selectAll argument is ignored, and no selection is made in the path box.
        /// </summary>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Every key stays in the path box, so arrows, Home and End move the caret.
            return true;
        }

        #endregion IDataGridViewEditingControl members

        /// <summary>
        /// A new path, typed or chosen, marks the cell changed.
        /// </summary>
        protected override void OnSelectedPathChanged(object sender, EventArgs e)
        {
            // The base handler runs first, and only then is the edit flagged. Marking the cell
            // dirty lets the grid know there is a new path to commit, and this is skipped while no
            // grid is attached.
            base.OnSelectedPathChanged(sender, e);
            _valueChanged = true;
            if (_dataGridView != null)
                _dataGridView.NotifyCurrentCellDirty(true);
        }
    }
}
