using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Channels.Interfaces;

namespace QUARORIO.CP.Channels.View
{
    /// <summary>
    /// Text cell of a channel row that offers a choice list: the cell shows the row's current
    /// choice as text, a click opens a drop-down list over the cell, and a picked entry is handed
    /// to OnItemChosen. The list is a control of the grid and is removed when closed or when the
    /// view drops its old rows (ICleanOldControls).
    /// </summary>
    internal abstract class ChannelViewComboBoxCellBase : DataGridViewTextBoxCell, ICleanOldControls
    {
        private ComboBox _comboBox;

        protected IChannelTableItem GetRowItem(int rowIndex)
        {
            if (DataGridView == null || rowIndex < 0 || rowIndex >= DataGridView.Rows.Count)
                return null;
            return DataGridView.Rows[rowIndex].DataBoundItem as IChannelTableItem;
        }

        /// <summary>Text shown for the row.</summary>
        protected abstract string GetDisplayText(IChannelTableItem item);

        /// <summary>Entries of the list, or null when the row offers no choice.</summary>
        protected abstract IList GetChoices(IChannelTableItem item);

        protected abstract void OnItemChosen(IChannelTableItem item, object choice);

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            IChannelTableItem item = GetRowItem(rowIndex);
            return item != null ? GetDisplayText(item) ?? string.Empty : string.Empty;
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);
            IChannelTableItem item = GetRowItem(e.RowIndex);
            if (item == null || DataGridView == null || !DataGridView.Enabled)
                return;

            IList choices = GetChoices(item);
            if (choices == null || choices.Count == 0)
                return;

            CleanOldControls();
            Rectangle bounds = DataGridView.GetCellDisplayRectangle(ColumnIndex, e.RowIndex, false);
            _comboBox = new ComboBox();
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBox.Bounds = bounds;
            foreach (object choice in choices)
            {
                _comboBox.Items.Add(choice);
            }
            _comboBox.Tag = item;
            _comboBox.SelectionChangeCommitted += ComboBox_SelectionChangeCommitted;
            _comboBox.DropDownClosed += ComboBox_DropDownClosed;
            DataGridView.Controls.Add(_comboBox);
            _comboBox.Focus();
            _comboBox.DroppedDown = true;
        }

        private void ComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            IChannelTableItem item = (IChannelTableItem)comboBox.Tag;
            object choice = comboBox.SelectedItem;
            CleanOldControls();
            if (choice != null)
            {
                OnItemChosen(item, choice);
            }
        }

        private void ComboBox_DropDownClosed(object sender, System.EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // The list is removed after the choice (if any) has been handled.
            comboBox.BeginInvoke(new MethodInvoker(delegate
            {
                if (ReferenceEquals(comboBox, _comboBox))
                    CleanOldControls();
            }));
        }

        /// <summary>
        /// Writes the new value through the row's binding, which marks the row as changed and
        /// raises the grid's CellValueChanged.
        /// </summary>
        protected void SetRowValue(IChannelTableItem item, object value)
        {
            if (DataGridView == null)
                return;
            int rowIndex = -1;
            for (int i = 0; i < DataGridView.Rows.Count; i++)
            {
                if (ReferenceEquals(DataGridView.Rows[i].DataBoundItem, item))
                {
                    rowIndex = i;
                    break;
                }
            }
            if (rowIndex < 0)
                return;
            DataGridView.Rows[rowIndex].Cells[ColumnIndex].Value = value;
        }

        /// <summary>
        /// The context of the view that hosts the grid, or null outside a channel view.
        /// </summary>
        protected ColorComboContext GetContext()
        {
            Control parent = DataGridView;
            while (parent != null && !(parent is IColorComboContextProvider))
            {
                parent = parent.Parent;
            }
            IColorComboContextProvider provider = parent as IColorComboContextProvider;
            return provider != null ? provider.Context : null;
        }

        public void CleanOldControls()
        {
            if (_comboBox == null)
                return;
            ComboBox comboBox = _comboBox;
            _comboBox = null;
            comboBox.SelectionChangeCommitted -= ComboBox_SelectionChangeCommitted;
            comboBox.DropDownClosed -= ComboBox_DropDownClosed;
            if (comboBox.Parent != null)
                comboBox.Parent.Controls.Remove(comboBox);
            comboBox.Dispose();
        }
    }
}
