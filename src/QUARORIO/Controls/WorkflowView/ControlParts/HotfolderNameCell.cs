/*
 * Hotfolder name cell that paints a collapse/expand icon and a status icon on top of the base
 * painting, and raises CollapseExpandChanged when a click falls on the collapse/expand icon area.
 * Setting Status stores it and, once the cell sits in a grid, invalidates the cell so the next
 * Paint draws the new status icon. The cell never flips its own collapsed flag on click; it
 * reports the current IsHotfolderCollapsed value and leaves the toggle to the handler, which in
 * HotfolderRow calls ChangeCollapsed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.Controls.Properties;
using QUARORIO.Controls.WorkflowView.Enums;
using QUARORIO.Controls.WorkflowView.EventArguments;
using QUARORIO.Controls.WorkflowView.Classes;

namespace QUARORIO.Controls.WorkflowView.ControlParts
{
    public class HotfolderNameCell : DataGridViewBaseCell
    {
        #region variables

        /// <summary>
        /// Hotfolder id sent in the collapse/expand event arguments.
        /// </summary>
        private Guid _hfId;
        private QuarorioControlConstants.OverviewWorkFlowState _status;

        #endregion

        #region Constructor

        public HotfolderNameCell(Guid hfId)
            : base(CellBackgroundStyle.Hotfolder, CellDragBorderPart.HotfolderName,
            CellDrawStringStyle.FirstColumn, CellType.HotFolder, hfId)
        {
            _hfId = hfId;
        }

        #endregion

        #region Events

        public event EventHandler<CellCollapseExpandTogleEventArgs> CollapseExpandChanged;

        #endregion

        #region Properties

        public QuarorioControlConstants.OverviewWorkFlowState Status
        {
            get { return _status; }
            set 
            {
                _status = value;

                // Before the cell is added to a grid DataGridView is null, so the value is only
                // stored and drawn at the first paint.
                if (DataGridView != null)
                {
                    DataGridView.InvalidateCell(ColumnIndex, RowIndex);
                }  
            }
        }

        #endregion

        #region Methods

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {

            // Base painting runs first so both icons are drawn over the background and text.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            PaintCollapseExpandImage(graphics, cellBounds);
            PaintStatusImage(graphics, cellBounds);
        }


        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // Hit test on cell-relative coordinates: X in 4 to 15 and Y in 5 to 16, a 12 by 12
            // box. A click at (10, 8) raises the event; one at (3, 8) or (10, 17) does not.
            if (e.Location.X >= 4)
            {
                if (e.Location.X < 4 + 12) //if mouse is over Collapse/expand Image
                {
                    if (e.Location.Y >= 5)
                    {
                        if (e.Location.Y < 5 + 12)//if mouse is over Collapse/expand Image
                        {
                            if (CollapseExpandChanged != null)
                            {
                                // The arguments carry the collapsed flag as it is before any
                                // handler toggles it.
                                CollapseExpandChanged(this, new CellCollapseExpandTogleEventArgs(_hfId, IsHotfolderCollapsed));
                            }
                        }
                    }
                }
            }
            // The base handler runs for every click, on the icon or not.
            base.OnMouseClick(e);
        }

        private void PaintStatusImage(Graphics graphics, Rectangle cellBounds)
        {
            // Any status without an icon gives null, and no icon is drawn.
            Image image = WorkflowViewHelper.GetStatusImage(_status);
            if (image != null)
            {
                // Drawn at offset (20, 4), right of the collapse/expand icon that spans 5 to 16.
                graphics.DrawImage(image, new Point(cellBounds.X + 20, cellBounds.Y + 4));
                // Disposed right after drawing; each paint asks the helper for the image again.
                image.Dispose();
            }
        }


        private void PaintCollapseExpandImage(Graphics graphics, Rectangle cellBounds)
        {
            Image collapseExpandImage = null;
            // A collapsed hotfolder shows the expand icon, an expanded one the collapse icon, both
            // resized to 12 to match the click area.
            if (IsHotfolderCollapsed)
            {
                collapseExpandImage = WorkflowViewHelper.ResizeResource(Resources.expand, 12);
            }
            else
            {
                collapseExpandImage = WorkflowViewHelper.ResizeResource(Resources.collapse, 12);
            }

            graphics.DrawImage(collapseExpandImage, new Point(cellBounds.X + 5, cellBounds.Y + 5));
            // Disposed after each draw.
            collapseExpandImage.Dispose();
        }

        #endregion
    }
}
