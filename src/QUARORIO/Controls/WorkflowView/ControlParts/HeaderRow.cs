/*
 * Builds the fixed header row from three non-droppable header cells whose captions come from the
 * control resources, then fixes its height. Empty ids, zero totals and null collections go to the
 * base, so CellValues and InactiveOutputIDs are null on this row and its counts never change
 * through this class.
 */
using System;
using System.Windows.Forms;
using QUARORIO.Controls.WorkflowView.Enums;

namespace QUARORIO.Controls.WorkflowView.ControlParts
{
    /// <summary>
    /// Represents 2 first columns of Place Table.
    /// This row is used to draw header cells above Hotfolder and Printer/Workflow columns
    /// </summary>
    public class HeaderRow : DataGridViewBaseRow
    {
        #region Variables

        /// <summary>
        /// Row height in pixels, applied as the last step of the constructor.
        /// </summary>
        private const int HEADER_HEIGHT = 75;

        private DataGridViewBaseCell _nameCell;
        private DataGridViewBaseCell _standardCell;
        private DataGridViewBaseCell _filesCell;
        #endregion

        #region Constructor

        public HeaderRow()
            : base(Guid.Empty, Guid.Empty, RowType.Header, 0, 0, null, null)
        {
            _nameCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.NotDropArea,  CellDrawStringStyle.Default, CellType.Header, Guid.Empty);
            _nameCell.Value = QuarorioControlResources.OverviewTable_OverviewTableFirstColumnCaption;

            _standardCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.NotDropArea,  CellDrawStringStyle.Default, CellType.Header, Guid.Empty);
            _standardCell.Value = QuarorioControlResources.OverviewTable_OverviewTableThirdColumnCaption;

            _filesCell = new DataGridViewBaseCell(CellBackgroundStyle.Default, CellDragBorderPart.NotDropArea,  CellDrawStringStyle.Default, CellType.Header, Guid.Empty);
            _filesCell.Value = QuarorioControlResources.OverviewTable_OverviewTableSecondColumnCaption;

            // Add order decides column order: name, then standard, then files. The standard cell
            // holds the resource named for the third column and the files cell the one named for
            // the second, so resource names and positions differ.
            Cells.Add(_nameCell);
            Cells.Add(_standardCell);
            Cells.Add(_filesCell);

            // Set after the cells are added; the row is 75 pixels tall.
            Height = HEADER_HEIGHT;
        }

        #endregion
    }
}
