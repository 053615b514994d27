using System.Windows.Forms;
using System.Drawing;
using QUARORIO.Controls.WorkflowView.Enums;

namespace QUARORIO.Controls.WorkflowView.ControlParts
{
    /// <summary>
    /// Represents the cell of a workflow row that contains the name of the workflow and its status image
    /// </summary>
    public class WorkflowNameCell : DataGridViewBaseCell
    {
        private QuarorioControlConstants.OverviewWorkFlowState _status;
        public WorkflowNameCell(System.Guid hfId)
            : base(CellBackgroundStyle.Default, CellDragBorderPart.WorkflowName, CellDrawStringStyle.FirstColumn, CellType.WorkFlow, hfId)
        { 
        }

        public QuarorioControlConstants.OverviewWorkFlowState Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    _status = value;

                    // A cell not yet added to a grid has no DataGridView. The status is still
                    // stored and is drawn on the first paint.
                    if (this.DataGridView != null)
                    {
                        this.DataGridView.InvalidateCell(this.ColumnIndex, this.RowIndex); //this to make cell refresh
                    }
                }
            }
        }
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            // The icon is painted after the base cell so it sits on top of the background and
            // text.
            PaintStatusImage(graphics,cellBounds);
            
        }

        private void PaintStatusImage(Graphics graphics, Rectangle cellBounds)
        {
            Image img = Classes.WorkflowViewHelper.GetStatusImage(_status);
            // The icon is placed 20 px right of and 4 px below the cell's top-left corner. Each
            // icon is first passed through ResizeResource with 14.
            graphics.DrawImage(img, new Point(cellBounds.X+20, cellBounds.Y+4));
            img.Dispose();
        }
    }
}
