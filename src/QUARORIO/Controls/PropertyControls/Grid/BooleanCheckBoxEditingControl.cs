/*
 * Hosts a CheckBox as the in-cell editor of a DataGridView under the IDataGridViewEditingControl
 * contract. The grid must assign the grid and the row index before ApplyCellStyleToEditingControl
 * runs, because that method reads the row's colours. The edited value travels as the string form
 * of Checked. Entering the control already flags the current cell as dirty.
 */
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// Represents the boolean editingi control.
    /// </summary>
    public class BooleanCheckBoxEditingControl : CheckBox, IDataGridViewEditingControl
    {
        #region Fields (2) 

        private DataGridView _dataGridView;
        private bool _valueChanged;
        private int _rowIndex;

        #endregion Fields 

        #region IDataGridViewEditingControl Members (9)

        #region Properties (8) 

        public object EditingControlFormattedValue
        {
            // Yields "True" or "False". The setter, by contrast, casts to bool, so it needs a
            // boxed bool; a string such as "True" fails the cast.
            get { return Checked.ToString(); }
            set { Checked = (bool) value; }
        }

        public int EditingControlRowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return Cursor; }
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

        #endregion Properties 

        #region Constructors (1) 

        public BooleanCheckBoxEditingControl()
        {
        }

        #endregion Constructors 

        #region Methods (9) 

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (dataGridViewCellStyle != null)
            {
                Font = dataGridViewCellStyle.Font;
            }
            // Colours always come from the row's default style, not from the passed cell style.
            // They are applied even when that style is null.
            ForeColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.ForeColor;
            BackColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.BackColor;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // No preparation needs to be done.
        }

        protected override void OnEnter(System.EventArgs e)
        {
            // Marks the cell dirty on entry, before any toggle happens, so the grid treats the
            // cell as changed even if the check state stays the same.
            _valueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
            base.OnEnter(e);
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Returning true for every key leaves all keystrokes to the check box rather than to
            // the grid while the editor is active.
            return true;
        }
        
        #endregion Methods 

        #endregion
    }
}
