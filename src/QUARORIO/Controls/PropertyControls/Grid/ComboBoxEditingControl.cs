/*
 * Hosts a combo box as a DataGridView editing control whose value is the displayed text. Items are
 * owner-drawn at a fixed height so that the list's default entry can be drawn in bold. Every
 * selection change or typed edit goes through MarkChanged, which flags the control and tells the
 * grid the cell is dirty so the value is committed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls.Grid
{
    /// <summary>
    /// Drop down editor of the list rows of the property grid. The default value of the list is
    /// shown in bold; texts wider than the list show a tool-tip.
    /// </summary>
    public class ComboBoxEditingControl : QuarorioComboBoxWithToolTip, IDataGridViewEditingControl
    {
        #region Fields

        private DataGridView _dataGridView;
        private bool _valueChanged;
        private int _rowIndex;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxEditingControl"/> class.
        /// </summary>
        public ComboBoxEditingControl()
        {
            // Owner drawing makes OnDrawItem paint every item.
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        #endregion Constructors

        #region IDataGridViewEditingControl members

        public object EditingControlFormattedValue
        {
            get { return Text; }
            // Null is shown as an empty string.
            set { Text = value != null ? value.ToString() : string.Empty; }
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
            get { return Cursor; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            if (dataGridViewCellStyle != null)
                Font = dataGridViewCellStyle.Font;
            // Colors come from the row's default style, as with the other editors of the grid.
            ForeColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.ForeColor;
            BackColor = _dataGridView.Rows[_rowIndex].DefaultCellStyle.BackColor;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // A DropDownList has no editable text, so text is selected only for editable styles.
            if (selectAll && DropDownStyle != ComboBoxStyle.DropDownList)
                SelectAll();
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Returning true for every key keeps arrows and other keys in the combo box while
            // editing.
            return true;
        }

        #endregion IDataGridViewEditingControl members

        #region Overrides

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // The grid is told before the base raises SelectedIndexChanged, so its subscribers
            // already see a dirty cell.
            MarkChanged();
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnTextUpdate(EventArgs e)
        {
            // Typed text marks the cell changed, as a selection does.
            MarkChanged();
            base.OnTextUpdate(e);
        }

        /// <summary>
        /// Draws an item; the default value of the list in bold.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index can be -1, for example when no item is selected; then only the background and
            // focus rectangle are drawn.
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                object item = Items[e.Index];
                PropertyEditorListItem listItem = item as PropertyEditorListItem;
                // Only a PropertyEditorListItem can be bold and supplies its own Text; other items
                // use the combo box's item text.
                bool bold = listItem != null && listItem.DefaultValue;
                string text = listItem != null ? listItem.Text : GetItemText(item);
                // A bold font is created only when needed; the using statement skips disposal when
                // it is null.
                using (Font font = bold ? new Font(e.Font, FontStyle.Bold) : null)
                {
                    // Selected items use the highlight text colour on the highlight background
                    // drawn by DrawBackground.
                    Color color = (e.State & DrawItemState.Selected) == DrawItemState.Selected ? SystemColors.HighlightText : ForeColor;
                    // Long texts end in an ellipsis, and NoPrefix keeps an ampersand literal
                    // instead of turning it into a mnemonic.
                    TextRenderer.DrawText(e.Graphics, text, font ?? e.Font, e.Bounds, color,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }

        private void MarkChanged()
        {
            // Shared by the selection and text handlers so both set the flag and notify the grid
            // the same way.
            _valueChanged = true;
            if (_dataGridView != null)
                _dataGridView.NotifyCurrentCellDirty(true);
        }

        #endregion Overrides
    }
}
