/*
 * Hosts the recipients editor in a DataGridView cell by implementing IDataGridViewEditingControl
 * on top of EmailAddContactControl. The grid passes in itself and the row index. It reads and
 * writes the cell text through EditingControlFormattedValue and asks for styling before editing
 * starts. Every change of the recipients box sets the changed flag and marks the current cell
 * dirty, so the grid commits the text when editing ends.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QUARORIO.Controls.EmailAddContactItem;
using QUARORIO.CPTypes.System;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// Editor of the e-mail recipient rows of the property grid: the recipients box with the
    /// address book button.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public class EmailAddContactEditingControl : EmailAddContactControl, IDataGridViewEditingControl
    {
        #region Fields

        private DataGridView _dataGridView;
        private bool _valueChanged;
        private int _rowIndex;

        #endregion Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="EmailAddContactEditingControl"/> class.
        /// </summary>
        public EmailAddContactEditingControl()
        {
            // Each change of the recipients box text goes through RecipientsTextChanged, which
            // flags the cell as edited.
            tbEmailContacts.TextChanged += new EventHandler(RecipientsTextChanged);
        }

        /// <summary>
        /// The system of the property editor grid hosting this editor.
        /// </summary>
        protected override ICPSystem CPSystem
        {
            get
            {
                // The result is null until the grid is set, and also when the hosting grid is not
                // a PropertyEditorGridView.
                PropertyEditorGridView grid = _dataGridView as PropertyEditorGridView;
                return grid != null ? grid.CPSystem : null;
            }
        }

        #region IDataGridViewEditingControl members

        public object EditingControlFormattedValue
        {
            get { return Value; }
            // A null cell value becomes the empty string, and any other object is stored as its
            // ToString text.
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
            // Colours come from the row's default style, not from the passed cell style. The grid
            // must have set _dataGridView and _rowIndex before this call.
            ForeColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.ForeColor;
            BackColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.BackColor;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
                tbEmailContacts.SelectAll();
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Every key is left to the recipients box, so the grid takes none of them for its own
            // navigation while the cell is edited.
            return true;
        }

        #endregion IDataGridViewEditingControl members

        private void RecipientsTextChanged(object sender, EventArgs e)
        {
            // The flag is read back through EditingControlValueChanged. Marking the cell dirty
            // tells the grid there is a value to commit, and this step is skipped while no grid is
            // attached.
            _valueChanged = true;
            if (_dataGridView != null)
                _dataGridView.NotifyCurrentCellDirty(true);
        }
    }
}
