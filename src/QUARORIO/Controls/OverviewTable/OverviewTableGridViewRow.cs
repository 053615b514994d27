/*
 * Renders one row of an overview table of input rows: group rows, their child rows, and summary
 * rows for recognized and not-recognized files. Each paint lets the base grid paint first, then
 * writes values into the cells and picks their back colors from hover, position within the group,
 * inactive outputs and deactivated rows. It then draws the caption, status image, expand image and
 * hover and selection borders onto the Graphics by hand. Cell 0 holds the caption, cell 1 the
 * total, and cells from 2 on the outputs, in CellValues order. All colors, images, border width
 * and HoveredCell are read from the owning OverviewTableGridView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Diagnostics.Contracts;
using System.Drawing.Text;
using System.Linq;

namespace QUARORIO.Controls.OverviewTable
{
    /// <summary>
    /// A DataGridViewRow that carries one IInputRow and repaints itself from it. The paint code
    /// casts its DataGridView to OverviewTableGridView, and on the output-cell path it casts that
    /// grid's Parent to OverviewTableCtrl.
    /// </summary>
    public class OverviewTableGridViewRow : DataGridViewRow
    {
        /// <summary>
        /// The data this row shows. Its runtime type (InputGroupRow, one of the two file summary
        /// row types, or another IInputRow) selects the paint path in PaintCells.
        /// </summary>
        private IInputRow _inputRow;

        private Font _textFont;

        #region Properties

        /// <summary>
        /// Hidden from designer serialization and shown read-only in the property grid, so the
        /// designer never writes the IInputRow into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ReadOnly(true)]
        public IInputRow InputRow
        {
            get { return _inputRow; }
            set { _inputRow = value; }
        }

        public Font TextFont
        {
            get { return _textFont; }
            set { _textFont = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Leaves InputRow null. It has to be assigned before the row paints, because the plain-row
        /// path in PaintCells reads _inputRow.Status and _inputRow.Caption.
        /// </summary>
        public OverviewTableGridViewRow()
        {
        }

        public OverviewTableGridViewRow(IInputRow inputRow)
        {
            _inputRow = inputRow;
        }

        #endregion Constructors

        #region Methods

        #region Private Methods

        /// <summary>
        /// Finds the nearest InputGroupRow above rowIndex by walking up one row at a time.
        /// rowLocation ends one past the distance, because it is incremented after the match. For a
        /// row at index 5 whose group sits at index 3, it checks 4, then 3, and returns with
        /// rowLocation 3, so callers pass rowLocation - 1 = 2 as the 1-based position inside the
        /// group. With no group above, it returns null and rowLocation is rowIndex + 1.
        /// </summary>
        private InputGroupRow GetInputGroupRow(OverviewTableGridView overviewTableGridView, int rowIndex, out int rowLocation)
        {
            InputGroupRow rowToReturn = null;
            InputGroupRow currentInputGroupRow = null;
            rowLocation = 1;
            // Stops at the first group row found, or after row 0 has been checked.
            while (rowIndex - rowLocation >= 0 && rowToReturn == null)
            {
                // Assumes every grid row is an OverviewTableGridViewRow. A row whose InputRow is
                // not an InputGroupRow gives null here and the search goes on upward.
                currentInputGroupRow = (overviewTableGridView.Rows[rowIndex - rowLocation] as OverviewTableGridViewRow).InputRow as InputGroupRow;
                if (currentInputGroupRow != null)
                {
                    rowToReturn = currentInputGroupRow;
                }
                rowLocation++;
            }

            return rowToReturn;
        }

        /// <summary>
        /// Maps Error, Held, InProces and Warning to the grid's matching images. Any other status,
        /// Deactivated included, returns null and no status image is drawn.
        /// </summary>
        private Image GetRowImageByStatus(OverviewTableGridView overviewTableGridView, QuarorioControlConstants.OverviewWorkFlowState status)
        {
            Image rowImage = null;
            switch (status)
            {
                case QuarorioControlConstants.OverviewWorkFlowState.Error:
                    rowImage = overviewTableGridView.RowErrorImage;
                    break;
                case QuarorioControlConstants.OverviewWorkFlowState.Held:
                    rowImage = overviewTableGridView.RowHoldedImage;
                    break;
                case QuarorioControlConstants.OverviewWorkFlowState.InProces:
                    rowImage = overviewTableGridView.RowInProcessImage;
                    break;
                case QuarorioControlConstants.OverviewWorkFlowState.Warning:
                    rowImage = overviewTableGridView.RowWarningImage;
                    break;
            }
            return rowImage;
        }

        /// <summary>
        /// Gets the column indexes of the outputs that are inactive for the inputRow.
        /// </summary>
        private int[] GetActiveOutputColumnIndexes(IInputRow inputRow, OverviewTableGridView gridView)
        {
            // One slot per entry of InactiveOutputIDs, in that order. An ID that matches no output
            // column leaves its slot at 0.
            int[] columnIndexes = new int[inputRow.InactiveOutputIDs.Count];

            for (int i = 0; i < inputRow.InactiveOutputIDs.Count; i++)
            {
                // Scans the OutputColumns of the parent OverviewTableCtrl. A match stores the
                // Index of grid column j, which is j itself, so output column j and grid column j
                // share a position. Callers add 2 to reach the cell.
                for (int j = 0; j < ((OverviewTableCtrl)gridView.Parent).OutputColumns.Count; j++)
                {
                    if (((OverviewTableCtrl)gridView.Parent).OutputColumns[j].OutputID.Equals(inputRow.InactiveOutputIDs[i]))
                    {
                        columnIndexes[i] = gridView.Columns[j].Index;
                    }
                }
            }
            return columnIndexes;
        }

        private void FillCells(OverviewTableGridView overviewTableGridView, int rowLocation, int rowIndex, Graphics graphics)
        {
            // Output values start at cell 2, after caption cell 0 and total cell 1. Each
            // CellValues entry takes the next cell in enumeration order.
            int cellIndex = 2;
            var cellStyle = new DataGridViewCellStyle();
            var curentInputRow = (this.DataGridView.Rows[rowIndex] as OverviewTableGridViewRow).InputRow;
            foreach (KeyValuePair<System.Guid, string> keyValuePair in _inputRow.CellValues)
            {
                // An entry beyond the last cell is skipped, but cellIndex still advances, so each
                // entry keeps its position.
                if (Cells.Count > cellIndex)
                {
                    if (keyValuePair.Value != null)
                    {
                        // A "0" value is shown as "-", matching how a zero total is shown in
                        // PaintCells.
                        if (keyValuePair.Value == "0")
                        {
                            Cells[cellIndex].Value = "-";
                        }
                        else
                        {
                            Cells[cellIndex].Value = keyValuePair.Value;
                        }
                        // A cell with a value gets the regular row colors and shows
                        // SelectedCellBackColor when selected.
                        cellStyle = GetCellStyleForCellWithValue(overviewTableGridView, cellIndex, rowLocation, rowIndex, graphics);
                        cellStyle.SelectionBackColor = overviewTableGridView.SelectedCellBackColor;
                    }
                    else
                    {
                        // An empty cell uses the empty-cell colors, and its selection color equals
                        // its back color, so selecting it shows no highlight.
                        Cells[cellIndex].Value = "";
                        cellStyle = GetCellStyleForEmptyCell(overviewTableGridView, cellIndex, rowLocation, rowIndex, graphics);
                        cellStyle.SelectionBackColor = cellStyle.BackColor;
                    }
                    // Only the back and selection colors are copied onto the cell. The fore colors
                    // are then set from the row's deactivated state.
                    Cells[cellIndex].Style.BackColor = cellStyle.BackColor;
                    Cells[cellIndex].Style.SelectionBackColor = cellStyle.SelectionBackColor;
                    SetCellStyleIfBelongsDeactivatedRow(Cells[cellIndex], overviewTableGridView, rowIndex);
                }
                cellIndex++;
            }

            // The caption and total cells are styled last, using the same position in the group.
            SetStyleForFirstTwoColumns(overviewTableGridView, rowIndex, rowLocation, graphics);
        }

        /// <summary>
        /// Picks the back color for an empty output cell. The hover color wins only when the cell
        /// is not in a deactivated row and is the grid's HoveredCell, and that cell's value is
        /// non-empty. Otherwise parity decides: position 1 gives RowEmptyCellColor and position 2
        /// gives AlternatingRowEmptyCellColor. An inactive output column then overrides this with
        /// the inactive color of the same parity.
        /// </summary>
        private DataGridViewCellStyle GetCellStyleForEmptyCell(OverviewTableGridView overviewTableGridView, int cellIndex, int rowLocation, int rowIndex, Graphics graphics)
        {
            DataGridViewCellStyle cellStyleToReturn = new DataGridViewCellStyle();

            //if the hoveredCell is in the current row then we have to change the state of his row
            if (!IsCellBelongsDeactivatedRow(Cells[cellIndex]) && overviewTableGridView.HoveredCell != null
                && cellIndex == overviewTableGridView.HoveredCell.ColumnIndex && rowIndex == overviewTableGridView.HoveredCell.RowIndex
                && !string.IsNullOrEmpty(overviewTableGridView.HoveredCell.Value.ToString()))
            {
                cellStyleToReturn.BackColor = overviewTableGridView.HoverBackColor;
                // The hover border is drawn straight onto the paint Graphics while the style is
                // being computed.
                DrawHoverRectangle(graphics, overviewTableGridView, overviewTableGridView.HoveredCell);
            }
            else
            {
                if (rowLocation % 2 == 0)
                {
                    cellStyleToReturn.BackColor = overviewTableGridView.AlternatingRowEmptyCellColor;
                }
                else
                {
                    cellStyleToReturn.BackColor = overviewTableGridView.RowEmptyCellColor;
                }

                //set backgroundcolor for the inactive output cells            
                foreach (int index in GetActiveOutputColumnIndexes(this.InputRow, overviewTableGridView))
                {
                    // index + 2 turns an output column index into its cell index; output column 0
                    // is cell 2.
                    if (index + 2 == cellIndex)
                    {
                        if (rowLocation % 2 == 0)
                        {
                            cellStyleToReturn.BackColor = overviewTableGridView.AlternatingRowInactiveOutputColor;
                        }
                        else
                        {
                            cellStyleToReturn.BackColor = overviewTableGridView.RegularRowInactiveOutputColor;
                        }
                    }
                }
            }
            return cellStyleToReturn;
        }

        /// <summary>
        /// Applies the same rules as GetCellStyleForEmptyCell, but with RowColor and
        /// AlternatingRowColor as the base colors for cells that hold a value.
        /// </summary>
        private DataGridViewCellStyle GetCellStyleForCellWithValue(OverviewTableGridView overviewTableGridView, int cellIndex, int rowLocation, int rowIndex, Graphics graphics)
        {
            DataGridViewCellStyle cellStyleToReturn = new DataGridViewCellStyle();

            //if the hoveredCell is in the current row then we have to change the state of his row
            if (!IsCellBelongsDeactivatedRow(Cells[cellIndex]) && overviewTableGridView.HoveredCell != null && cellIndex == overviewTableGridView.HoveredCell.ColumnIndex
                && rowIndex == overviewTableGridView.HoveredCell.RowIndex && !string.IsNullOrEmpty(overviewTableGridView.HoveredCell.Value.ToString()))
            {
                cellStyleToReturn.BackColor = overviewTableGridView.HoverBackColor;
                DrawHoverRectangle(graphics, overviewTableGridView, overviewTableGridView.HoveredCell);
            }
            else
            {
                if (rowLocation % 2 == 0)
                {
                    cellStyleToReturn.BackColor = overviewTableGridView.AlternatingRowColor;
                }
                else
                {
                    cellStyleToReturn.BackColor = overviewTableGridView.RowColor;
                }

                //set backgroundcolor for the inactive output cells            
                foreach (int index in GetActiveOutputColumnIndexes(this.InputRow, overviewTableGridView))
                {
                    if (index + 2 == cellIndex)
                    {
                        if (rowLocation % 2 == 0)
                        {
                            cellStyleToReturn.BackColor = overviewTableGridView.AlternatingRowInactiveOutputColor;
                        }
                        else
                        {
                            cellStyleToReturn.BackColor = overviewTableGridView.RegularRowInactiveOutputColor;
                        }
                    }
                }
            }
            return cellStyleToReturn;
        }

        /// <summary>
        /// Styles caption cell 0 and total cell 1 of a child or summary row. Unlike the output
        /// cells, hover here does not need a non-empty value, so cell 0 can show hover even though
        /// DrawImageAndString clears its Value to "". Odd positions get RowColor and even ones
        /// AlternatingRowColor. Then the deactivated fore colors are applied, and the selection
        /// back color is set to SelectedCellBackColor for both cells.
        /// </summary>
        private void SetStyleForFirstTwoColumns(OverviewTableGridView overviewTableGridView, int rowIndex, int rowLocation, Graphics graphics)
        {
            var curentInputRow = (this.DataGridView.Rows[rowIndex] as OverviewTableGridViewRow).InputRow;
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            // IsCellBelongsDeactivatedRow is false for column 0, so the caption cell of a
            // deactivated row can still take the hover color.
            if (!IsCellBelongsDeactivatedRow(Cells[0]) && overviewTableGridView.HoveredCell != null && overviewTableGridView.HoveredCell.ColumnIndex == 0
                && rowIndex == overviewTableGridView.HoveredCell.RowIndex)
            {
                cellStyle.BackColor = overviewTableGridView.HoverBackColor;
                DrawHoverRectangle(graphics, overviewTableGridView, overviewTableGridView.HoveredCell);
            }
            else if (rowLocation % 2 == 0)
            {
                cellStyle.BackColor = overviewTableGridView.AlternatingRowColor;
            }
            else
            {
                cellStyle.BackColor = overviewTableGridView.RowColor;
            }

            Cells[0].Style.BackColor = cellStyle.BackColor;

            DataGridViewCellStyle secondCellstyle = new DataGridViewCellStyle();
            if (!IsCellBelongsDeactivatedRow(Cells[1]) && overviewTableGridView.HoveredCell != null && overviewTableGridView.HoveredCell.ColumnIndex == 1
                && rowIndex == overviewTableGridView.HoveredCell.RowIndex)
            {
                secondCellstyle.BackColor = overviewTableGridView.HoverBackColor;
                DrawHoverRectangle(graphics, overviewTableGridView, overviewTableGridView.HoveredCell);
            }
            else if (rowLocation % 2 == 0)
            {
                secondCellstyle.BackColor = overviewTableGridView.AlternatingRowColor;
            }
            else
            {
                secondCellstyle.BackColor = overviewTableGridView.RowColor;
            }
            Cells[1].Style.BackColor = secondCellstyle.BackColor;


            // Called after the back colors are set, so only the fore colors change for deactivated
            // rows.
            SetCellStyleIfBelongsDeactivatedRow(Cells[0], overviewTableGridView, rowIndex);
            SetCellStyleIfBelongsDeactivatedRow(Cells[1], overviewTableGridView, rowIndex);

            Cells[0].Style.SelectionBackColor = overviewTableGridView.SelectedCellBackColor;
            Cells[1].Style.SelectionBackColor = overviewTableGridView.SelectedCellBackColor;
        }

        #endregion Private Methods

        #region Overriden Methods
        /// <summary>
        /// Paint entry point. The base row paints first; this method then writes values and styles
        /// into the cells and draws over the base paint. Group rows get a merged caption area with
        /// an expand image, and other rows get their status image. The caption text and the
        /// selection border are drawn last for every kind of row.
        /// </summary>
        protected override void PaintCells(Graphics graphics, Rectangle clipBounds, Rectangle rowBounds, int rowIndex, DataGridViewElementStates rowState, bool isFirstDisplayedRow, bool isLastVisibleRow, DataGridViewPaintParts paintParts)
        {
            base.PaintCells(graphics, clipBounds, rowBounds, rowIndex, rowState, isFirstDisplayedRow, isLastVisibleRow, paintParts);
            // Every color, image, HoveredCell and TextFont used below comes from this grid.
            var currentOverviewTableGridView = (this.DataGridView as OverviewTableGridView);
            Image rowImageToDraw = null;
            string stringForFirstCell = null;
            InputGroupRow curentInputGroupRow = this.InputRow as InputGroupRow;
            if (curentInputGroupRow != null)
            {
                // Rows 0 and 1 get no separator. Group rows further down get a 2-pixel white line
                // along their top edge, running from rowBounds.X to an x equal to rowBounds.Width.
                if (rowIndex > 1)
                {
                    using (Pen pWhiteThick = new Pen(Brushes.White, 2f))
                    {
                        graphics.DrawLine(pWhiteThick, new Point(rowBounds.X, rowBounds.Y), new Point(rowBounds.Width, rowBounds.Y));
                    }
                }

                rowImageToDraw = GetRowImageByStatus(currentOverviewTableGridView, curentInputGroupRow.Status);
                stringForFirstCell = curentInputGroupRow.Caption;
                // Group rows fill their own cells and never take alternating colors.
                FillInputGroupRowCells(currentOverviewTableGridView, rowIndex, curentInputGroupRow, graphics);
            }
            else
            {
                int rowLocation;
                // rowLocation - 1 is this row's 1-based position below its group and drives the
                // alternating colors. With no group above, it equals rowIndex.
                var inputGroupRow = GetInputGroupRow(currentOverviewTableGridView, rowIndex, out rowLocation);
                NotRecognizedFilesInputRow notRecognizedFilesInputRow = _inputRow as NotRecognizedFilesInputRow;
                RecognizedFilesInputRow recognizedFilesInputRow = _inputRow as RecognizedFilesInputRow;
                // File summary rows show only a caption and a total, and no status image. Their
                // output cells all get one plain color by position, with the selection color equal
                // to it, so a selected output cell shows no highlight.
                if (notRecognizedFilesInputRow != null || recognizedFilesInputRow != null)
                {
                    var notRecognizedFilesInputRows = notRecognizedFilesInputRow ?? (IInputRow)recognizedFilesInputRow;
                    stringForFirstCell = notRecognizedFilesInputRows.Caption;
                    // The total is written as is; zero and negative values are not replaced here,
                    // unlike on plain rows.
                    Cells[1].Value = notRecognizedFilesInputRows.Total;
                    SetStyleForFirstTwoColumns(currentOverviewTableGridView, rowIndex, rowLocation - 1, graphics);

                    Color rowColor;
                    // Uses the same parity as the caption cells: an odd position gives RowColor
                    // and an even one AlternatingRowColor.
                    if ((rowLocation - 1) % 2 == 0)
                    {
                        rowColor = currentOverviewTableGridView.AlternatingRowColor;
                        var deactivatedRowColor = currentOverviewTableGridView.AlternatingRowInactiveOutputColor;
                    }
                    else
                    {
                        rowColor = currentOverviewTableGridView.RowColor;
                        var deactivatedRowColor = currentOverviewTableGridView.RegularRowInactiveOutputColor;
                    }
                    for (int colindex = 2; colindex < Cells.Count; colindex++)
                    {
                        Cells[colindex].Style.BackColor = rowColor;
                        Cells[colindex].Style.SelectionBackColor = rowColor;
                    }
                    rowImageToDraw = null;
                }
                else
                {
                    //we have a simple input row
                    rowImageToDraw = GetRowImageByStatus(currentOverviewTableGridView, _inputRow.Status);

                    stringForFirstCell = _inputRow.Caption;

                    // A negative total shows an empty cell, zero shows "-", and any other value
                    // shows the number.
                    if (_inputRow.Total < 0)
                        Cells[1].Value = "";
                    else if (_inputRow.Total == 0)
                        Cells[1].Value = "-";
                    else
                        Cells[1].Value = _inputRow.Total;

                    // Plain rows fill their output cells by value, hover, inactive-output and
                    // deactivated rules.
                    FillCells(currentOverviewTableGridView, rowLocation - 1, rowIndex, graphics);
                }
            }
            // Group-row overlay, drawn after the base paint. Cell 0 is filled with either the
            // hover color or GroupRowColor, then with SelectedCellBackColor if the cell is
            // selected, so selection covers hover.
            if (curentInputGroupRow != null)
            {
                // The overlay covers cell 0 only, measured from the row's left edge using cell 0's
                // size.
                Rectangle mergeRectangle = new Rectangle(rowBounds.X, rowBounds.Y, Cells[0].Size.Width, Cells[0].Size.Height);
                //We have to change the state of the hovered cell
                if (currentOverviewTableGridView.HoveredCell != null && currentOverviewTableGridView.HoveredCell.ColumnIndex == 0
                    && rowIndex == currentOverviewTableGridView.HoveredCell.RowIndex)
                {
                    using (SolidBrush hoverBrush = new SolidBrush(currentOverviewTableGridView.HoverBackColor))
                    {
                        graphics.FillRectangle(hoverBrush, mergeRectangle);
                    }
                    DrawHoverRectangle(graphics, currentOverviewTableGridView, currentOverviewTableGridView.HoveredCell);
                }
                else
                {
                    using (SolidBrush myBrushB = new SolidBrush(currentOverviewTableGridView.GroupRowColor))
                    {
                        graphics.FillRectangle(myBrushB, mergeRectangle);
                    }
                }
                //We have to change the state of the selected cell

                if (Cells[0].Selected)
                {
                    using (SolidBrush mySelectedBrush = new SolidBrush(currentOverviewTableGridView.SelectedCellBackColor))
                    {
                        graphics.FillRectangle(mySelectedBrush, mergeRectangle);
                    }
                }

                // An expanded group shows ExpandImage and a collapsed one CollapseImage; a null
                // image draws nothing.
                Image expandedRowImage = null;
                if (curentInputGroupRow.IsExpanded)
                {
                    expandedRowImage = curentInputGroupRow.ExpandImage;
                }
                else
                {
                    expandedRowImage = curentInputGroupRow.CollapseImage;
                }
                if (expandedRowImage != null)
                {
                    // The image is a square with side height / 2 + 2, placed 5 pixels from the
                    // left and height / 4 - 1 below the top. For a 24-pixel cell that is a
                    // 14-pixel square at x + 5, y + 5.
                    graphics.DrawImage(expandedRowImage, rowBounds.X + 5, rowBounds.Location.Y + (((float)Cells[0].Size.Height) / 4) - 1,
                        ((float)Cells[0].Size.Height) / 2 + 2, ((float)Cells[0].Size.Height) / 2 + 2);
                }

                // The separator is drawn again over cell 0, because the fills above start at the
                // row's top edge and paint over part of the first line there.
                if (rowIndex > 1)
                {
                    using (Pen p = new Pen(Brushes.White, 2f))
                    {
                        graphics.DrawLine(p, new Point(rowBounds.X, rowBounds.Y), new Point(Cells[0].Size.Width, rowBounds.Y));
                    }
                }
            }

            // The caption and status image are drawn after the overlay so they sit on top of it.
            DrawImageAndString(graphics, currentOverviewTableGridView, rowBounds, rowImageToDraw, stringForFirstCell, rowIndex);
            DrawSelectionRectangle(graphics, currentOverviewTableGridView);
        }

        /// <summary>
        /// Writes a group row's totals and output values. Cell 1 reads "Total / OverallTotal" when
        /// OverallTotal has a value, for example "3 / 10", and the total alone otherwise. Output
        /// cells follow CellValues from cell 2 on, as in FillCells. Each gets GroupRowColor unless
        /// hovered, with no alternating, inactive-output or deactivated styling.
        /// </summary>
        private void FillInputGroupRowCells(OverviewTableGridView overviewTableGridView, int rowIndex, InputGroupRow inputGroupRow, Graphics graphics)
        {
            int cellIndex = 2;
            if (inputGroupRow.OverallTotal.HasValue)
            {
                Cells[1].Value = string.Format("{0} / {1}",  inputGroupRow.Total, inputGroupRow.OverallTotal);
            }
            else
            {
                Cells[1].Value = inputGroupRow.Total;
            }
            // Hover on the total cell needs only the hovered position; hover on the output cells
            // below also needs a non-empty value.
            if (overviewTableGridView.HoveredCell != null && overviewTableGridView.HoveredCell.ColumnIndex == 1
                && rowIndex == overviewTableGridView.HoveredCell.RowIndex)
            {
                Cells[1].Style.BackColor = overviewTableGridView.HoverBackColor;
                Cells[1].Style.SelectionBackColor = overviewTableGridView.SelectedCellBackColor;
                Cells[1].Style.SelectionForeColor = QuarorioControlConstants.CellSelectionForeColor;
                DrawHoverRectangle(graphics, overviewTableGridView, overviewTableGridView.HoveredCell);
            }
            else
            {
                Cells[1].Style.BackColor = overviewTableGridView.GroupRowColor;
            }
            if (inputGroupRow.CellValues != null)
            {
                foreach (Guid keyValuePair in inputGroupRow.CellValues.Keys)
                {
                    if (Cells.Count > cellIndex)
                    {
                        if (inputGroupRow.CellValues[keyValuePair] != null)
                        {
                            if (inputGroupRow.CellValues[keyValuePair] == "0")
                            {
                                Cells[cellIndex].Value = "-";
                            }
                            else
                            {
                                Cells[cellIndex].Value = inputGroupRow.CellValues[keyValuePair];
                            }
                        }
                        else
                        {
                            // The selection color is copied from the back color before this pass
                            // updates that back color, so it keeps the color from the previous
                            // paint.
                            Cells[cellIndex].Value = "";
                            Cells[cellIndex].Style.SelectionBackColor = Cells[cellIndex].Style.BackColor;
                        }
                        if (overviewTableGridView.HoveredCell != null && cellIndex == overviewTableGridView.HoveredCell.ColumnIndex
                            && rowIndex == overviewTableGridView.HoveredCell.RowIndex
                            && !string.IsNullOrEmpty(overviewTableGridView.HoveredCell.Value.ToString()))
                        {
                            Cells[cellIndex].Style.BackColor = overviewTableGridView.HoverBackColor;
                            Cells[cellIndex].Style.SelectionBackColor = overviewTableGridView.SelectedCellBackColor;
                            Cells[cellIndex].Style.SelectionForeColor = QuarorioControlConstants.CellSelectionForeColor;
                            DrawHoverRectangle(graphics, overviewTableGridView, overviewTableGridView.HoveredCell);
                        }
                        else
                        {
                            Cells[cellIndex].Style.BackColor = overviewTableGridView.GroupRowColor;
                        }
                    }
                    cellIndex++;
                }
            }
        }

        /// <summary>
        /// Draws the caption and status image into cell 0 by hand. Cell 0's Value is cleared, so
        /// the caption exists only in what is drawn here. A row whose InputRow is an InputRow with
        /// Status Deactivated loses its image and draws its text in DisabledRowForeColor.
        /// </summary>
        private void DrawImageAndString(Graphics graphics, OverviewTableGridView overviewTableGridView,
            Rectangle rowBounds, Image rowImage, string stringInCell, int rowIndex)
        {
            bool isRowDeactivated = false;

            Cells[0].Value = "";

            InputRow inputRow = (this.DataGridView.Rows[rowIndex] as OverviewTableGridViewRow).InputRow as InputRow;

            if (inputRow != null && inputRow.Status == QuarorioControlConstants.OverviewWorkFlowState.Deactivated)
            {
                rowImage = null;
                isRowDeactivated = true;
            }

            if (rowImage != null)
            {
                // The status image is the same size as the expand image but starts at x + 10 +
                // height / 2, to its right. For a 24-pixel cell it spans x + 22 to x + 36, and the
                // text starts at x + 25 + height / 2 = x + 37.
                graphics.DrawImage(rowImage, rowBounds.X + 10 + ((float)Cells[0].Size.Height) / 2,
                    rowBounds.Location.Y + (((float)Cells[0].Size.Height) / 4) - 1, ((float)Cells[0].Size.Height) / 2 + 2,
                    ((float)Cells[0].Size.Height) / 2 + 2);
            }


            if (string.IsNullOrEmpty(stringInCell))
            {
                using (SolidBrush textBrush = new SolidBrush(DataGridView.ForeColor))
                {
                    graphics.DrawString("", overviewTableGridView.TextFont, textBrush, rowBounds.X + 25 + ((float)Cells[0].Size.Height) / 2, rowBounds.Y);
                }
            }
            else
            {
                // The full caption is measured so it can be centred vertically with (row height -
                // text height) / 2.
                SizeF elementSize = graphics.MeasureString(stringInCell, overviewTableGridView.TextFont);
                string stringToDraw;
                if (rowImage != null)
                {
                    // The image width is reserved only when an image is drawn.
                    stringToDraw = GetShortString(stringInCell, overviewTableGridView.TextFont, Cells[0].Size.Width, rowImage.Width, graphics);
                }
                else
                {
                    stringToDraw = GetShortString(stringInCell, overviewTableGridView.TextFont, Cells[0].Size.Width, 0, graphics);
                }

                float middle = ((float)(rowBounds.Height - elementSize.Height) / 2);
                if (isRowDeactivated)
                {
                    using (SolidBrush textBrush = new SolidBrush(overviewTableGridView.DisabledRowForeColor))
                    {
                        graphics.DrawString(stringToDraw, overviewTableGridView.TextFont, textBrush, rowBounds.X + 25 + ((float)Cells[0].Size.Height) / 2, rowBounds.Y + middle);
                    }
                }
                else
                {
                    using (SolidBrush textBrush = new SolidBrush(DataGridView.ForeColor))
                    {
                        graphics.DrawString(stringToDraw, overviewTableGridView.TextFont, textBrush, rowBounds.X + 25 + ((float)Cells[0].Size.Height) / 2, rowBounds.Y + middle);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the shorten string if his length is bigger than the cell width
        /// </summary>
        private string GetShortString(string inputString, Font textFont, float cellWidth, float rowImageWidth, Graphics graphics)
        {
            // Estimates how many characters fit by proportion to the measured width, after
            // subtracting the image width and a 20-pixel padding from the cell width.
            var initialStringLenght = inputString.Length;
            var sizeOfLineString = graphics.MeasureString(inputString, textFont);
            float lineStringLenght = sizeOfLineString.Width;
            float numberOfCharcters = 0;
            float padding = 20;
            // At exact equality the estimate equals the full length, and nothing is removed.
            if (cellWidth <= lineStringLenght + rowImageWidth + padding)
            {
                // For a 40-character caption that is 400 pixels wide, in a 200-pixel cell with a
                // 16-pixel image: 40 * (200 - 16 - 20) / 400 = 16.4 characters fit.
                numberOfCharcters = initialStringLenght * (cellWidth - rowImageWidth - padding) / lineStringLenght; //int numbers of chars that will be displayed in the cell

            }
            else
            {
                numberOfCharcters = initialStringLenght;
            }

            // Both casts truncate, so in the example 16.4 becomes 16 and 24 characters are to be
            // removed.
            int numberOfCharctersToRemove = (int)initialStringLenght - (int)numberOfCharcters;
            if (numberOfCharctersToRemove > 0)
            {
                // Six more characters are dropped to make room for "...", so the example keeps 40
                // - 24 - 6 = 10 characters plus "...". If the cell is narrower than the image plus
                // padding, the estimate goes negative, Math.Max keeps 0 characters, and the result
                // is just "...".
                return inputString.Remove(Math.Max(0, initialStringLenght - numberOfCharctersToRemove - 6)) + "...";
            }
            else
            {
                return inputString;
            }
        }

        /// <summary>
        /// Gets the selection rectangle for the current cell
        /// </summary>
        private void DrawSelectionRectangle(Graphics graphics, OverviewTableGridView overviewTableGridView)
        {
            // Works on the grid's first selected cell, whichever row is painting, so every row
            // paint redraws that border. Nothing is drawn when there is no selection.
            if (this.DataGridView.SelectedCells.Count == 0) { return; }
            DataGridViewCell currentCell = this.DataGridView.SelectedCells[0];
            if (!IsCellBelongsDeactivatedRow(currentCell))
            {
                // Row 0 is never bordered. A cell qualifies when it holds a non-empty value or is
                // in the caption column, whose Value is "" once DrawImageAndString has run.
                if (currentCell.RowIndex > 0 && ((currentCell.Value != null && !string.IsNullOrEmpty(currentCell.Value.ToString())) || currentCell.ColumnIndex == 0))
                {
                    var currentRow = this.DataGridView.Rows[currentCell.RowIndex] as OverviewTableGridViewRow;
                    Rectangle cellRectangle = this.DataGridView.GetCellDisplayRectangle(currentCell.ColumnIndex, currentCell.RowIndex, true);
                    Point cellLocation = new Point(cellRectangle.X, cellRectangle.Y);
                    // The rectangle is inset by half the pen width, because a pen strokes centred
                    // on the line. For a 100 x 24 cell with border width 2, it starts at X + 1, Y
                    // + 1 and spans 98 x 22, so its outer edge meets the cell bounds. Summary rows
                    // get one pixel less height.
                    Size cellSize = new Size(cellRectangle.Width - overviewTableGridView.SelectedCellBorderWidth * 2,
                        cellRectangle.Height - overviewTableGridView.SelectedCellBorderWidth * 2);
                    // Only the current cell gets the border, not the other cells of a multi-cell
                    // selection.
                    if (this.DataGridView.CurrentCell == currentCell)
                    {
                        using (Pen pen = new Pen(overviewTableGridView.SelectedCellBorderColor, overviewTableGridView.SelectedCellBorderWidth))
                        {
                            var x = cellLocation.X + overviewTableGridView.SelectedCellBorderWidth / 2.0f;
                            var y = cellLocation.Y + overviewTableGridView.SelectedCellBorderWidth / 2.0f;
                            if (currentRow.InputRow is InputGroupRow)
                            {
                                DrawRectangleForInputGroupRow(graphics, currentRow, currentCell, overviewTableGridView, cellLocation, cellSize, pen);
                            }
                            else if (currentRow.InputRow is NotRecognizedFilesInputRow || currentRow.InputRow is RecognizedFilesInputRow)
                            {
                                graphics.DrawRectangle(pen, x, y, cellSize.Width + overviewTableGridView.SelectedCellBorderWidth,
                                    cellSize.Height + overviewTableGridView.SelectedCellBorderWidth - 1);
                            }
                            else
                            {
                                graphics.DrawRectangle(pen, x, y, cellSize.Width + overviewTableGridView.SelectedCellBorderWidth,
                                    cellSize.Height + overviewTableGridView.SelectedCellBorderWidth);
                            }
                        }
                    }
                }
            }
            else
            {
                // In a deactivated row the selection color is set to the back color, so the
                // selection does not show.
                currentCell.Style.SelectionBackColor = currentCell.Style.BackColor;
            }
        }

        /// <summary>
        /// Check if the current cell is on an deactivated row, if so will return true, else false
        /// </summary>
        private bool IsCellBelongsDeactivatedRow(DataGridViewCell cell)
        {
            // True only for a cell beyond column 0, in a row below row 0, whose InputRow is an
            // InputRow with Status Deactivated. The two summary row types take the same test. A
            // row whose InputRow is not an InputRow gives false.
            bool isCellBelongsDeactivatedRow = false;

            if (cell.RowIndex > 0)
            {
                var currentRow = this.DataGridView.Rows[cell.RowIndex] as OverviewTableGridViewRow;
                var inputRow = currentRow.InputRow as InputRow;
                if (inputRow != null)
                {
                    var notRecognizedFilesInputRow = currentRow.InputRow as NotRecognizedFilesInputRow;
                    var recognizedFilesInputRow = currentRow.InputRow as RecognizedFilesInputRow;
                    if (notRecognizedFilesInputRow != null)
                    {
                        if (notRecognizedFilesInputRow.Status == QuarorioControlConstants.OverviewWorkFlowState.Deactivated && cell.ColumnIndex > 0)
                        {
                            isCellBelongsDeactivatedRow = true;
                        }
                    }
                    else if (recognizedFilesInputRow != null)
                    {
                        if (recognizedFilesInputRow.Status == QuarorioControlConstants.OverviewWorkFlowState.Deactivated && cell.ColumnIndex > 0)
                        {
                            isCellBelongsDeactivatedRow = true;
                        }
                    }
                    else if (inputRow.Status == QuarorioControlConstants.OverviewWorkFlowState.Deactivated && cell.ColumnIndex > 0)
                    {
                        isCellBelongsDeactivatedRow = true;
                    }
                }
            }
            return isCellBelongsDeactivatedRow;
        }

        /// <summary>
        /// Unlike IsCellBelongsDeactivatedRow, this applies to every column, so the caption and
        /// total cells of a deactivated row also get DisabledRowForeColor, for both normal and
        /// selected text. Other rows revert to the grid's ForeColor and CellSelectionForeColor.
        /// </summary>
        private void SetCellStyleIfBelongsDeactivatedRow(DataGridViewCell cell, OverviewTableGridView overviewTableGridView, int rowIndex)
        {
            var inputRow = (this.DataGridView.Rows[rowIndex] as OverviewTableGridViewRow).InputRow as InputRow;
            if (inputRow != null && inputRow.Status == QuarorioControlConstants.OverviewWorkFlowState.Deactivated)
            {
                cell.Style.ForeColor = overviewTableGridView.DisabledRowForeColor;
                cell.Style.SelectionForeColor = overviewTableGridView.DisabledRowForeColor;
            }
            else
            {
                cell.Style.ForeColor = overviewTableGridView.ForeColor;
                cell.Style.SelectionForeColor = QuarorioControlConstants.CellSelectionForeColor;
            }
        }

        /// <summary>
        /// Draws the rectangle for the hover
        /// </summary>
        private void DrawHoverRectangle(Graphics graphics, OverviewTableGridView overviewTableGridView, DataGridViewCell cell)
        {
            // Draws the hover border with the same pen and geometry as the selection border. Group
            // rows go through DrawRectangleForInputGroupRow, and summary rows are one pixel
            // shorter.
            var currentRow = this.DataGridView.Rows[cell.RowIndex] as OverviewTableGridViewRow;
            Rectangle cellRectangle = this.DataGridView.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, true);
            Point cellLocation = new Point(cellRectangle.X, cellRectangle.Y);
            Size cellSize = new Size(cellRectangle.Width - overviewTableGridView.SelectedCellBorderWidth * 2,
                cellRectangle.Height - overviewTableGridView.SelectedCellBorderWidth * 2);
            using (Pen pen = new Pen(overviewTableGridView.SelectedCellBorderColor, overviewTableGridView.SelectedCellBorderWidth))
            {
                var x = cellLocation.X + overviewTableGridView.SelectedCellBorderWidth / 2.0f;
                var y = cellLocation.Y + overviewTableGridView.SelectedCellBorderWidth / 2.0f;
                if (currentRow.InputRow is InputGroupRow)
                {
                    DrawRectangleForInputGroupRow(graphics, currentRow, cell, overviewTableGridView, cellLocation, cellSize, pen);
                }
                else
                {
                    var notRecognizedFilesInputRow = currentRow.InputRow as NotRecognizedFilesInputRow;
                    var recognizedFilesInputRow = currentRow.InputRow as RecognizedFilesInputRow;
                    if (notRecognizedFilesInputRow != null || recognizedFilesInputRow != null)
                    {
                        graphics.DrawRectangle(pen, x, y, cellSize.Width + overviewTableGridView.SelectedCellBorderWidth,
                            cellSize.Height + overviewTableGridView.SelectedCellBorderWidth - 1);
                    }
                    else
                    {
                        graphics.DrawRectangle(pen, x, y, cellSize.Width + overviewTableGridView.SelectedCellBorderWidth,
                            cellSize.Height + overviewTableGridView.SelectedCellBorderWidth);
                    }
                }
            }
        }

        /// <summary>
        /// Draw selection rectangle for input group row
        /// </summary>
        /// <param name="row">The current input group row</param>
        private void DrawRectangleForInputGroupRow(Graphics graphics, OverviewTableGridViewRow row, DataGridViewCell cell, OverviewTableGridView overviewTableGridView,
                                                   Point location, Size size, Pen pen)
        {
            InputGroupRow inputGroupRow = row.InputRow as InputGroupRow;
            var x = location.X + overviewTableGridView.SelectedCellBorderWidth / 2.0f;
            var y = location.Y + overviewTableGridView.SelectedCellBorderWidth / 2.0f;
            // An expanded group at row 1 draws at y with height size.Height + bw - bw / 2 + 1, and
            // other expanded groups draw at y + 1 one pixel shorter. With bw 2 and a 24-pixel cell
            // (size.Height 20) that is 22 and 21. bw / 2 is integer division, so an odd width
            // rounds down.
            if (inputGroupRow.IsExpanded)
            {
                if (cell.RowIndex == 1)
                {
                    graphics.DrawRectangle(pen, x, y, size.Width + overviewTableGridView.SelectedCellBorderWidth,
                        size.Height + overviewTableGridView.SelectedCellBorderWidth - overviewTableGridView.SelectedCellBorderWidth / 2 + 1);
                }
                else
                {
                    graphics.DrawRectangle(pen, x, y + 1,
                        size.Width + overviewTableGridView.SelectedCellBorderWidth,
                        size.Height + overviewTableGridView.SelectedCellBorderWidth - overviewTableGridView.SelectedCellBorderWidth / 2);
                }
            }
            else
            {
                // For a collapsed group in the same example, row 1 gets 21, the last group gets 21
                // at y + 1, and any other group gets 20 at y + 1. The downward shift of one pixel
                // applies to group rows below index 1, the same rows that get the white top
                // separator in PaintCells.
                if (cell.RowIndex == 1)
                {
                    graphics.DrawRectangle(pen, x, y, size.Width + overviewTableGridView.SelectedCellBorderWidth,
                        size.Height + overviewTableGridView.SelectedCellBorderWidth - overviewTableGridView.SelectedCellBorderWidth / 2);
                }
                else if (IsLastInputGroupRow(overviewTableGridView, inputGroupRow, row))
                {
                    graphics.DrawRectangle(pen, x, y + 1,
                        size.Width + overviewTableGridView.SelectedCellBorderWidth,
                        size.Height + overviewTableGridView.SelectedCellBorderWidth - overviewTableGridView.SelectedCellBorderWidth / 2);
                }
                else
                {
                    graphics.DrawRectangle(pen, x, y + 1,
                        size.Width + overviewTableGridView.SelectedCellBorderWidth,
                        size.Height + overviewTableGridView.SelectedCellBorderWidth - overviewTableGridView.SelectedCellBorderWidth / 2 - 1);
                }
            }
        }

        /// <summary>
        /// Check if the inputGroupRow is the last input group row that will be
        /// displayed in the gridview
        /// </summary>
        private bool IsLastInputGroupRow(OverviewTableGridView overviewTableGridView, InputGroupRow inputGroupRow, DataGridViewRow row)
        {
            bool returnValue = false;
            //Row index + number of Input Rows in this group + 1 > overviewTableGridView.Rows.Count
            if (overviewTableGridView.Rows.IndexOf(row) + inputGroupRow.InputRows.Count + 1 >= overviewTableGridView.Rows.Count)
            {
                returnValue = true;
            }
            return returnValue;
        }

        #endregion Overriden Methods

        #endregion Methods
    }
}
