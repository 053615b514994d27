/*
 * Hosts ButtonEditControl as a DataGridView editing control. The grid gives it the row index and
 * the grid itself and reads its value as text. After the base button handler returns, the control
 * marks itself changed and tells the grid the cell is dirty, so the grid commits the value the
 * type editor produced.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// Editor of the custom editor rows of the property grid: the value with a button that opens
    /// the property's own type editor.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public class ButtonEditingControl : ButtonEditControl, IDataGridViewEditingControl
    {
        #region Fields

        private DataGridView _dataGridView;
        private bool _valueChanged;
        private int _rowIndex;

        #endregion Fields

        #region IDataGridViewEditingControl members

        public object EditingControlFormattedValue
        {
            // A null Value reads as an empty string; the setter stores the given object as it is.
            get { return Value != null ? Value.ToString() : string.Empty; }
            set { Value = value; }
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
            // Colours come from the row's default style, so the grid and the row index must be set
            // before this call.
            ForeColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.ForeColor;
            BackColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.BackColor;
        }

        /// <summary>
        /// Nothing to prepare: the control has no text selection to set.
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
            // Returning true for every key keeps all key presses, arrows included, in the editor
            // while it is open.
            return true;
        }

        #endregion IDataGridViewEditingControl members

        /// <summary>
        /// The value the type editor returns marks the cell changed.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        protected override void OnButtonClicked(object sender, EventArgs e)
        {
            // The base runs first, so the new value is in place before the grid is told the cell
            // is dirty.
            base.OnButtonClicked(sender, e);
            _valueChanged = true;
            if (_dataGridView != null)
                _dataGridView.NotifyCurrentCellDirty(true);
        }
    }
}
