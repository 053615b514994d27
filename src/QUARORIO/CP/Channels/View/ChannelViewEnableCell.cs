using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Channels.Interfaces;

namespace QUARORIO.CP.Channels.View
{
    /// <summary>
    /// Enable check box of a channel row. Rows that cannot be switched (DisplayEnable false) show
    /// an empty cell and ignore clicks; a click on a shown box is committed at once, so the view
    /// sees the change in CellValueChanged without the cell losing the focus first.
    /// </summary>
    internal class ChannelViewEnableCell : DataGridViewCheckBoxCell
    {
        protected IChannelTableItem RowItem
        {
            get
            {
                if (DataGridView == null || RowIndex < 0 || RowIndex >= DataGridView.Rows.Count)
                    return null;
                return DataGridView.Rows[RowIndex].DataBoundItem as IChannelTableItem;
            }
        }

        protected virtual bool IsBoxShown
        {
            get
            {
                IChannelTableItem item = RowItem;
                return item == null || item.DisplayEnable;
            }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState,
            object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (IsBoxShown)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle,
                paintParts & ~(DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ContentBackground));
        }

        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            if (!IsBoxShown)
                return;
            base.OnMouseUp(e);
        }

        protected override void OnKeyUp(KeyEventArgs e, int rowIndex)
        {
            if (!IsBoxShown)
                return;
            base.OnKeyUp(e, rowIndex);
        }

        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            base.OnContentClick(e);
            if (IsBoxShown && DataGridView != null && DataGridView.IsCurrentCellDirty)
            {
                DataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
    }
}
