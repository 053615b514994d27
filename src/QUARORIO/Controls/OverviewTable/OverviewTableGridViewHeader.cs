/*
 * Custom header row for an overview grid. After the base row paints, it relabels every cell from
 * two caption collections and gives each cell one of three shared cell styles. It then draws
 * per-column value and status images, vertical spacer lines and a selection border over the output
 * columns. Layout walks the cells in display order, adds up each cell's unscrolled left edge, and
 * subtracts the grid's horizontal scroll offset to get its on-screen position. The two leftmost
 * display slots form a fixed area whose width is measured from row 0, and drawing in the output
 * columns is clipped or skipped where it would fall inside that area. Colors, hover state and
 * border width are read from the owning OverviewTableGridView on every paint, so the row must be
 * hosted by that grid type.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls.OverviewTable
{
    public class OverviewTableGridViewHeader : DataGridViewRow
    {
        #region Fields

        /// <summary>
        /// Captions and images for every column after the first two. Column index n maps to entry n
        /// - 2, so once set it needs at least Cells.Count - 2 entries. Painting beyond the base row
        /// only happens while this is non-null.
        /// </summary>
        private Collection<IOutputColumn> _outputColumns;
        /// <summary>
        /// Captions for the two leftmost display slots, looked up by column index. It is null until
        /// assigned and is read on every paint once OutputColumns is non-null.
        /// </summary>
        private Collection<IOutputColumn> _firstTwoColumns;
        private Font _textFont;
        private Color _scrollableColumnsSpacerColor;
        private Color _nonscrollableColumnsSpacerColor;
        private Color _selectionRectangleColor;
        /// <summary>
        /// Written only in PaintCells from the grid, so it is zero until the first paint; it is
        /// used as the selection pen width.
        /// </summary>
        private int _selectionCellBorderWidth;

        /// <summary>
        /// Each of these three style objects is shared by several cells, so changing one, including
        /// the Font set on each paint, changes every cell it is assigned to.
        /// </summary>
        DataGridViewCellStyle _cellStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle _firstTwoColumnsStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle _hoveredCellStyle = new DataGridViewCellStyle();
        
        #endregion Fields

        #region Constructors

        public OverviewTableGridViewHeader()
        {
            InitData();
        }

        #endregion Constructors

        #region Methods

        private void InitData()
        {
            _outputColumns = new Collection<IOutputColumn>();
            // Fixed header height of 75 pixels. The image tops (15 and 25) and the spacer lines,
            // inset 5 pixels from top and bottom, are laid out within it.
            this.Height = 75;
            

            _cellStyle.SelectionForeColor = QuarorioControlConstants.CellSelectionForeColor;
            _cellStyle.Alignment = DataGridViewContentAlignment.TopCenter;
            _scrollableColumnsSpacerColor = QuarorioControlConstants.OverviewTableHeaderDefaultThinSpacerColor;
            _nonscrollableColumnsSpacerColor = QuarorioControlConstants.OverviewTableHeaderDefaultThickSpacerColor;
            _selectionRectangleColor = QuarorioControlConstants.OverviewTableSelectionRectangleColor;

            _firstTwoColumnsStyle.SelectionBackColor = QuarorioControlConstants.OverviewTableHeaderDefaultBackColor;
            _firstTwoColumnsStyle.SelectionForeColor = QuarorioControlConstants.CellSelectionForeColor;
            _firstTwoColumnsStyle.Alignment = DataGridViewContentAlignment.TopCenter;

            _hoveredCellStyle.Alignment = DataGridViewContentAlignment.TopCenter;
            _hoveredCellStyle.SelectionBackColor = Color.White;
            _hoveredCellStyle.SelectionForeColor = QuarorioControlConstants.CellSelectionForeColor;

            // Replaces the color set from OverviewTableSelectionRectangleColor above. Both start
            // values are overwritten from the grid in PaintCells before any selection border is
            // drawn.
            this.SelectionRectangleColor = QuarorioControlConstants.SelectedCellBackgroundColor;
        }

        public Collection<IOutputColumn> OutputColumns
        {
            set { _outputColumns = value; }
            get { return _outputColumns; }
        }

        public Collection<IOutputColumn> FirstTwoColumns
        {
            set { _firstTwoColumns = value; }
            get { return _firstTwoColumns; }
        }

        /// <summary>
        /// Applied to the shared header styles on each paint; null until set.
        /// </summary>
        public Font TextFont
        {
            set { _textFont = value; }
            get { return _textFont; }
        }

        public Color ScrollableColumnsSpacerColor
        {
            set { _scrollableColumnsSpacerColor = value; }
            get { return _scrollableColumnsSpacerColor; }
        }

        public Color NonScrollableColumnsSpacerColor
        {
            set { _nonscrollableColumnsSpacerColor = value; }
            get { return _nonscrollableColumnsSpacerColor; }
        }

        /// <summary>
        /// A value set here lasts only until the next paint, which reloads it from the grid's
        /// SelectedCellBorderColor.
        /// </summary>
        public Color SelectionRectangleColor
        {
            set { _selectionRectangleColor = value; }
            get { return _selectionRectangleColor; }
        }

        protected override void PaintCells(Graphics graphics, Rectangle clipBounds, Rectangle rowBounds, int rowIndex, DataGridViewElementStates rowState, bool isFirstDisplayedRow, bool isLastVisibleRow, DataGridViewPaintParts paintParts)
        {
            // The base row is painted first, so everything drawn below is layered on top of the
            // standard cell rendering.
            base.PaintCells(graphics, clipBounds, rowBounds, rowIndex, rowState, isFirstDisplayedRow, isLastVisibleRow, paintParts);
            // Refreshing the styles here rather than once at construction makes changes to the
            // grid's colors appear on the next repaint.
            _hoveredCellStyle.BackColor = ((OverviewTableGridView)this.DataGridView).HoverBackColor;
            _hoveredCellStyle.SelectionBackColor = ((OverviewTableGridView)this.DataGridView).HoverBackColor;
            _cellStyle.SelectionBackColor = ((OverviewTableGridView)this.DataGridView).SelectedCellBackColor;
            _selectionRectangleColor = ((OverviewTableGridView)this.DataGridView).SelectedCellBorderColor;
            _selectionCellBorderWidth = ((OverviewTableGridView)this.DataGridView).SelectedCellBorderWidth;
            _cellStyle.BackColor = ((OverviewTableGridView)this.DataGridView).HeaderBackColor;
            _firstTwoColumnsStyle.BackColor = ((OverviewTableGridView)this.DataGridView).HeaderBackColor;
            _firstTwoColumnsStyle.SelectionBackColor = ((OverviewTableGridView)this.DataGridView).HeaderBackColor;
            _firstTwoColumnsStyle.SelectionForeColor = ((OverviewTableGridView)this.DataGridView).ForeColor;

            if (this._outputColumns != null)
            {
                int cellLeft = 0;
                int currentCellLeft = 0;

                // Width of the fixed area, measured from row 0: widths 100 and 80 give 180. This
                // requires at least one data row with two cells.
                int firstTwoColumnsWith = this.DataGridView.Rows[0].Cells[0].Size.Width + this.DataGridView.Rows[0].Cells[1].Size.Width;

                // Walks the slots in display order so cellLeft adds up widths left to right on
                // screen, independent of column index order.
                for (int displayIndex = 0; displayIndex < this.Cells.Count; displayIndex++)
                {
                    int columnIndex = 0;
                    // Finds the column whose DisplayIndex matches this slot. If several match, the
                    // last one wins; if none matches, columnIndex stays 0.
                    for (int cellIndex = 0; cellIndex < this.Cells.Count; cellIndex++)
                    {
                        if (this.DataGridView.Columns[cellIndex].DisplayIndex == displayIndex)
                        {
                            columnIndex = cellIndex;
                        }
                    }
                    DataGridViewCell currentCell = this.Cells[columnIndex];

                    // The caption source is chosen by display slot, while the style and images
                    // below are chosen by column index. The two agree only when the first two
                    // columns keep display slots 0 and 1.
                    if (displayIndex < 2)
                    {
                        currentCell.Value = this._firstTwoColumns[columnIndex].Caption;
                    }
                    else
                    {
                        currentCell.Value = this._outputColumns[columnIndex - 2].Caption;
                    }

                    // Paint hovered column
                    if (((OverviewTableGridView)this.DataGridView).HoveredCell != null && columnIndex == ((OverviewTableGridView)this.DataGridView).HoveredCell.ColumnIndex && columnIndex > 1 && ((OverviewTableGridView)this.DataGridView).HoveredCell.RowIndex == 0)
                    {
                        // The hover style applies only to output columns (index above 1), and only
                        // when the hovered cell lies in row 0, the grid's first data row.
                        currentCell.Style = this._hoveredCellStyle;
                    }
                    else if (columnIndex < 2)
                    {
                        currentCell.Style = this._firstTwoColumnsStyle;
                    }
                    else
                    {
                        currentCell.Style = this._cellStyle;
                    }
                    // Setting Font on a shared style object sets it for every cell using that
                    // style.
                    currentCell.Style.Font = this._textFont;

                    // On-screen left edge: with cellLeft 180 and a scroll offset of 50 this is
                    // 130.
                    currentCellLeft = cellLeft - this.DataGridView.HorizontalScrollingOffset;

                    // Images are drawn only for output columns and only when output entries exist.
                    // DrawImages receives the output-collection index, not the column index.
                    if (_outputColumns.Count != 0 && columnIndex >= 2)
                    {
                        // Draw cell content
                        DrawImages(graphics, columnIndex - 2, firstTwoColumnsWith, cellLeft, currentCell);
                    }

                    // Receives the display slot, not the column index, as its cellIndex.
                    DrawVerticalSpacerLines(graphics, displayIndex, firstTwoColumnsWith, cellLeft, currentCell);

                    // Draw selection rectangle
                    if ((object)this.DataGridView.CurrentCell == (object)currentCell || (object)((OverviewTableGridView)this.DataGridView).HoveredCell == (object)currentCell)
                    {
                        // The border is drawn only when the cell's on-screen left edge is at or
                        // right of the fixed area. In the 180/130 example above, the cell is
                        // partly hidden and gets no border.
                        if (columnIndex >= 2 && firstTwoColumnsWith <= currentCellLeft)
                        {
                            DrawSelectionRectangle(graphics, cellLeft, currentCell);
                        }
                    }

                    // Uses the unscrolled position; each drawing method subtracts the scroll
                    // offset itself.
                    cellLeft = cellLeft + currentCell.Size.Width;
                }
            }
        }

        /// <summary>
        /// Draws the column's value image and, to its right, a status image chosen from the grid by
        /// the column's Status. It then raises the column's MinimumWidth to fit both images.
        /// </summary>
        private void DrawImages(Graphics graphics, int cellIndex, int firstTwoColumnsWith, int cellLeft, DataGridViewCell currentCell)
        {
            Image value = this._outputColumns[cellIndex].Image;

            Image state = null;
            OverviewTableGridView _dataGridView = this.DataGridView as OverviewTableGridView;

            switch (this._outputColumns[cellIndex].Status)
            {
                case QuarorioControlConstants.OverviewWorkFlowState.Error:
                    state = _dataGridView.OutputColumnErrorImage;
                    break;
                case QuarorioControlConstants.OverviewWorkFlowState.Held:
                    state = _dataGridView.OutputColumnHoldedImage;
                    break;
                case QuarorioControlConstants.OverviewWorkFlowState.InProces:
                    state = _dataGridView.OutputColumnInProcessImage;
                    break;
                case QuarorioControlConstants.OverviewWorkFlowState.Warning:
                    state = _dataGridView.OutputColumnWarningImage;
                    break;
                case QuarorioControlConstants.OverviewWorkFlowState.NotCalibrated:
                    state = _dataGridView.OutputColumnNotCalibratedImage;
                    break;
            }

            int top = 15;
            // Centers the two images as one block, ignoring the 5-pixel gap. With cellLeft 180,
            // offset 0, cell width 120 and images 40 and 20 wide, this gives 180 + (120 - 60) / 2
            // = 210.
            int valueLeft = cellLeft - this.DataGridView.HorizontalScrollingOffset + (currentCell.Size.Width - (value.Width + state.Width)) / 2;
            Rectangle valuerRect = new Rectangle(valueLeft, top, value.Width, value.Height);

            int stateTop = 25;
            // The state image starts 5 pixels right of the value image (250 in the example above)
            // and 10 pixels lower.
            int stateLeft = valuerRect.Right + 5;
            Rectangle stateRect = new Rectangle(stateLeft, stateTop, state.Width, state.Height);

            Rectangle valueImageRectSource = new Rectangle();
            int newLeftOffset = 2;

            // Draw value in the viable area
            if (valueLeft < firstTwoColumnsWith)
            {
                // When the value image would start inside the fixed area, it is drawn from
                // firstTwoColumnsWith + 2 with the source shifted by the hidden amount. For
                // example, valueLeft 170 and a fixed width of 180 give leftOffset -10, source x 12
                // and destination x 182.
                int leftOffset = valueLeft - firstTwoColumnsWith;
                valueImageRectSource = new Rectangle(-leftOffset + newLeftOffset, 0, value.Width , value.Height);
                 Rectangle destRect = new Rectangle(firstTwoColumnsWith + newLeftOffset, top, value.Width , value.Height);
                 graphics.DrawImage(value, destRect, valueImageRectSource, GraphicsUnit.Pixel);
            }
            else
            {
                graphics.DrawImage(value, valuerRect);               
            }

            // Draw state in the viable area
            if (stateLeft < firstTwoColumnsWith)
            {
                // Same clipping as for the value image, applied to the state image's own left
                // edge.
                int leftOffset = stateLeft - firstTwoColumnsWith;
                Rectangle stateImageRectSource = new Rectangle(-leftOffset + newLeftOffset, 0, state.Width, state.Height);
                Rectangle stateDestRect = new Rectangle(firstTwoColumnsWith + newLeftOffset, stateTop, state.Width, state.Height);
                graphics.DrawImage(state, stateDestRect, stateImageRectSource, GraphicsUnit.Pixel);
            }
            else
            {
                graphics.DrawImage(state, stateRect);
            }

            int newImageWidth = valuerRect.Width + stateRect.Width + 20;
            // Changes column layout from inside painting. With images 40 and 20 wide, the column
            // cannot shrink below 80 pixels. Adding 2 turns the output index back into the column
            // index.
            this.DataGridView.Columns[cellIndex + 2].MinimumWidth = newImageWidth;
        }

        /// <summary>
        /// Draws thin separators at the left edge of scrolled output slots and thick separators
        /// around display slot 1; cellIndex here is a display slot.
        /// </summary>
        private void DrawVerticalSpacerLines(Graphics graphics, int cellIndex, int firstTwoColumnsWith, int cellLeft, DataGridViewCell currentCell)
        {
            int currentCellLeft = cellLeft - this.DataGridView.HorizontalScrollingOffset;

            int currentCellCol = 0;
            int currentCellRow = 0;
            // Without a current cell, both values default to 0, which takes the row-0 branch
            // below.
            if (this.DataGridView.CurrentCell != null)
            {
                currentCellCol = this.DataGridView.CurrentCell.ColumnIndex;
                currentCellRow = this.DataGridView.CurrentCell.RowIndex;
            }

            int cellPrecedingIndex = cellIndex - 1;

            if (currentCellRow == 0)
            {
                // Slot 2, the first output slot, never gets a thin separator. No separator is
                // drawn while a slot's left edge lies under the fixed area.
                if (cellIndex > 2 && firstTwoColumnsWith <= currentCellLeft)
                {
                    // Compares the current cell's column index with the preceding display slot, so
                    // the separator is omitted beside the current cell's column when column
                    // indices and slots coincide.
                    if (currentCellCol != cellPrecedingIndex)
                    {
                        Point pointStartLineThinWhite = new Point(currentCellLeft, 5);
                        Point pointEndLineThinWhite = new Point(currentCellLeft, currentCell.Size.Height - 5);
                        using (Pen penThinWhite = new Pen(this._scrollableColumnsSpacerColor, 1f))
                        {
                            graphics.DrawLine(penThinWhite, pointStartLineThinWhite, pointEndLineThinWhite);
                        }
                    }
                }
            }


            // When the current cell is below row 0, every scrolled output slot after slot 2 gets
            // its separator with no exclusion.
            if (currentCellRow > 0 && cellIndex > 2 && firstTwoColumnsWith <= currentCellLeft)
            {
                Point pointStartLineThinWhite = new Point(currentCellLeft, 5);
                Point pointEndLineThinWhite = new Point(currentCellLeft, currentCell.Size.Height - 5);
                using (Pen penThinWhite = new Pen(this._scrollableColumnsSpacerColor, 1f))
                {
                    graphics.DrawLine(penThinWhite, pointStartLineThinWhite, pointEndLineThinWhite);
                }
            }

            if (cellIndex == 1)
            {
                // Thick lines use the unscrolled cellLeft, so they stay fixed with the first two
                // columns; the first marks the boundary between slots 0 and 1.
                Point pointStartLineFirstThickWhite = new Point(cellLeft, 5);
                Point pointEndLineFirstThickWhite = new Point(cellLeft, currentCell.Size.Height - 5);
                Point pointStartLineSecondThickWhite = new Point(cellLeft + currentCell.Size.Width, 5);
                Point pointEndLineSecondThickWhite = new Point(cellLeft + currentCell.Size.Width, currentCell.Size.Height - 5);
                using (Pen penThickWhite = new Pen(_nonscrollableColumnsSpacerColor, 2f))
                {
                    graphics.DrawLine(penThickWhite, pointStartLineFirstThickWhite, pointEndLineFirstThickWhite);
                    
                    // Right edge of slot 1, the boundary with the output columns. It is drawn only
                    // when the fixed width is at least this slot's on-screen left edge.
                    if (firstTwoColumnsWith >= currentCellLeft)
                    {
                        graphics.DrawLine(penThickWhite, pointStartLineSecondThickWhite, pointEndLineSecondThickWhite);
                    }
                }
            }
        }

        /// <summary>
        /// Outlines the whole header cell at its scrolled position from y 0, using the pen color
        /// and width refreshed from the grid in PaintCells.
        /// </summary>
        private void DrawSelectionRectangle(Graphics graphics, int cellLeft, DataGridViewCell currentCell)
        {
            Point pointStart = new Point(cellLeft - this.DataGridView.HorizontalScrollingOffset, 0);
            Size size = new Size(currentCell.Size.Width, currentCell.Size.Height);
            Rectangle topRectangle = new Rectangle(pointStart, size);
            using (Pen pen = new Pen(_selectionRectangleColor, _selectionCellBorderWidth))
            {
                graphics.DrawRectangle(pen, topRectangle);
            }
        }

        #endregion Methods
    }
}
