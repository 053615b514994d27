/*
 * A DataGridView text cell that draws itself instead of using the grid's default rendering. Paint
 * runs three helpers in turn: background, text, then border. All three read the same state: the
 * hover, drag-over, collapsed and deactivated flags, plus style enums set in the constructor. The
 * flags are plain fields, so changing them does not repaint the cell by itself. Drag borders are
 * split into parts, so neighbouring cells each draw some edges and together form one frame.
 * GetPreferredSize adds room for the icons that derived first-column cells draw.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.Controls.WorkflowView.Enums;
using QUARORIO.Controls.WorkflowView.Classes;

namespace QUARORIO.Controls.WorkflowView.ControlParts
{
    /// <summary>
    /// Text cell with custom painting of background, text and border by hover, drag-over, selection
    /// and collapsed state.
    /// </summary>
    public class DataGridViewBaseCell : DataGridViewTextBoxCell
    {
        #region variables

        /// <summary>
        /// Hover and drag-over are set only from outside, through the properties. Nothing in this
        /// class clears them, so they stay until a caller resets them.
        /// </summary>
        private bool _isHovered;
        private bool _isDragOver;
        /// <summary>
        /// Chooses between the collapsed and expanded drag-border helpers. HotfolderNameCell also
        /// reads it to pick its arrow image.
        /// </summary>
        private bool _isHotfolderCollapsed;
        /// <summary>
        /// Only changes the text colour. Background and borders ignore it, and the link style
        /// replaces the colour with blue anyway.
        /// </summary>
        private bool _isDeactivated;

        /// <summary>
        /// Background style only matters when the cell is not selected, dragged over or hovered;
        /// the default style falls back to alternating row colours.
        /// </summary>
        private CellBackgroundStyle _cellBackgroundStyle;
        /// <summary>
        /// NotDropArea turns off both the drag border and the drag background; any other part
        /// selects which edges get drawn.
        /// </summary>
        private CellDragBorderPart _cellDragBorderPart;
        private CellDrawStringStyle _cellDrawStringStyle;
        /// <summary>
        /// WorkFlow and HotFolder cells get the open two-cell hover outline in columns 0 and 1;
        /// every other type gets a full inset rectangle.
        /// </summary>
        private CellType _cellType;
        /// <summary>
        /// Replaced by the constructor argument; the random default is always overwritten.
        /// </summary>
        private Guid _parentID = Guid.NewGuid();

        #endregion

        #region Constructor

        /// <summary>
        /// Stores all five arguments. CellType and ParentID have no setters, so they stay fixed for
        /// the life of the cell.
        /// </summary>
        public DataGridViewBaseCell(CellBackgroundStyle backgroundStyle, CellDragBorderPart dragBorderPart,
            CellDrawStringStyle drawStringStyle, CellType cellType, Guid parentID)
        {
            _cellBackgroundStyle = backgroundStyle;
            _cellDragBorderPart = dragBorderPart;
            _cellDrawStringStyle = drawStringStyle;
            _cellType = cellType;
            _parentID = parentID;
        }
        #endregion

        #region Properties

        public CellDrawStringStyle CellDrawStringStyle
        {
            get { return _cellDrawStringStyle; }
            set { _cellDrawStringStyle = value; }
        }

        public CellDragBorderPart CellDragBorderPart
        {
            get { return _cellDragBorderPart; }
            set { _cellDragBorderPart = value; }
        }

        public CellBackgroundStyle CellBackgroundStyle
        {
            get { return _cellBackgroundStyle; }
            set { _cellBackgroundStyle = value; }
        }

        public bool IsDeactivated
        {
            get { return _isDeactivated; }
            set { _isDeactivated = value; }
        }

        public bool IsHotfolderCollapsed
        {
            get { return _isHotfolderCollapsed; }
            set { _isHotfolderCollapsed = value; }
        }

        public bool IsDragOver
        {
            get { return _isDragOver; }
            set { _isDragOver = value; }
        }

        public bool IsHovered
        {
            get { return _isHovered; }
            set { _isHovered = value; }
        }

        public CellType CellType
        {
            get { return _cellType; }
        }

        public Guid ParentID
        {
            get { return _parentID; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// First-column cells reserve 36 px for the two icons plus 8 px padding, e.g. text width
        /// 100 gives 144.
        /// </summary>
        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize)
        {
            // The base size comes from measuring the formatted text with the given style, before
            // any icon room is added.
            Size size = base.GetPreferredSize(graphics, cellStyle, rowIndex, constraintSize);

            // Only the FirstColumn style is widened; every other style returns the base size
            // unchanged.
            if (_cellDrawStringStyle == CellDrawStringStyle.FirstColumn)
            {
                size = new Size(size.Width + 36 + 8, size.Height);
            }
            return size;
        }

        /// <summary>
        /// The grid's own painting is not invoked, so the cell's look comes only from the three
        /// helpers and the state fields. Selection is read from Selected rather than from
        /// cellState.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // Order matters: background first, then text, then border on top.
            PaintBackground(graphics, cellBounds, value);
            PaintStringValue(graphics, cellBounds, value);
            PaintBorder(graphics, cellBounds, value);
        }

        /// <summary>
        /// Each style fits the text to a width with StringSizeHelper.GetShortString, then draws it
        /// 4 px below the cell's top edge. Only the x position and the fitted width differ between
        /// styles.
        /// </summary>
        private void PaintStringValue(Graphics graphics, Rectangle cellBounds, object value)
        {
            // Null and empty values draw no text, but the background and border are still painted
            // by Paint.
            if (value == null)
            {
                return;
            }

            string strValue = value.ToString();
            if (string.IsNullOrEmpty(strValue))
            {
                return;
            }

            // The grid supplies the font. A cell not yet added to a grid paints its background and
            // border but no text.
            if (DataGridView != null)
            {
                // Black is the colour for active cells; only the deactivated flag changes it here.
                Color textColor = Color.Black;

                if (_isDeactivated)
                {
                    textColor = WorkflowViewConstants.DisabledRowForeColor;
                }

                switch (_cellDrawStringStyle)
                {
                    case CellDrawStringStyle.FirstColumn:
                        // Text starts at x 40, to the right of the icons at x 5 and 20; width
                        // shrinks by 36 to leave them room.
                        string shortString = StringSizeHelper.GetShortString(strValue,
                            DataGridView.Font, cellBounds.Width - 36, graphics);

                        // X is 40 in grid coordinates, not cellBounds.X + 40, so this only lines
                        // up while the first column sits at the left edge.
                        using (SolidBrush textBrush = new SolidBrush(textColor))
                            graphics.DrawString(shortString, DataGridView.Font, textBrush,
                            40,
                            cellBounds.Y + 4);
                        break;

                    case CellDrawStringStyle.StandardColumn:
                        // The text is fitted to the full cell width but drawn starting 4 px in
                        // from the cell's left edge.
                        string firstColumnShortString = StringSizeHelper.GetShortString(strValue,
                           DataGridView.Font, cellBounds.Width, graphics);

                        using (SolidBrush textBrush = new SolidBrush(textColor))
                            graphics.DrawString(firstColumnShortString, DataGridView.Font, textBrush,
                            4 + cellBounds.X, cellBounds.Y + 4);
                        break;

                    case CellDrawStringStyle.ProofStandardLinkCell:

                        // Link style: underlined and always blue, overriding the deactivated
                        // colour.
                        Font font = new Font(DataGridView.Font, FontStyle.Underline);
                        // This assignment comes after the deactivated check, so link cells stay
                        // blue even when deactivated.
                        textColor = Color.Blue;
                        string proofStandardFirstColumnShortString = StringSizeHelper.GetShortString(strValue,
                                                                                        DataGridView.Font, cellBounds.Width, graphics);

                        // Disposes the underlined font created above once the text is drawn; the
                        // grid's own font is left alone.
                        using (font)
                        using (SolidBrush textBrush = new SolidBrush(textColor))
                            graphics.DrawString(proofStandardFirstColumnShortString, font, textBrush,
                            4 + cellBounds.X, cellBounds.Y + 4);
                        break;

                    case CellDrawStringStyle.Default:
                    default:

                        // Shortened to the cell's Size width minus 4, then centred horizontally
                        // within cellBounds.
                        string shortStr = StringSizeHelper.GetShortString(strValue,
                            DataGridView.Font, Size.Width - 4, graphics);
                        
                        // The shortened text's measured width drives the centring below. If the
                        // text is wider than cellBounds, the computed start lies left of
                        // cellBounds.Left.
                        SizeF strSize = graphics.MeasureString(shortStr, DataGridView.Font);

                        // Centring: cell at x 100, width 80, text 30 wide gives 100 + 25 = 125.
                        int topMargine = (int)((cellBounds.Width - strSize.Width) / 2 + cellBounds.Left);
                        
                        using (SolidBrush textBrush = new SolidBrush(textColor))
                            graphics.DrawString(shortStr, DataGridView.Font, textBrush,
                            topMargine, cellBounds.Y + 4);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws a 2 px outline in the selected-border colour for drag-over or hover. When neither
        /// applies, nothing is drawn and the background fill shows edge to edge.
        /// </summary>
        private void PaintBorder(Graphics graphics, Rectangle cellBounds, object value)
        {
            // Drag-over wins over hover; cells marked NotDropArea never get a drag border.
            if (IsDragOver && _cellDragBorderPart != CellDragBorderPart.NotDropArea)
            {
                // One pen serves whichever drag helper runs and is disposed after it returns.
                using (Pen borderPen = new Pen(WorkflowViewConstants.SelectedCellBorderColor, 2))
                {
                    if (IsHotfolderCollapsed)
                    {
                        PaintDragBorderCollapsed(graphics, cellBounds, borderPen);
                    }
                    else
                    {
                        PaintDragBorderExpanded(graphics, cellBounds, borderPen);
                    }
                }
            }
            else if (IsHovered)
            {
                // Columns 0 to 2 highlight even when empty; later columns only when they show
                // text.
                if (ColumnIndex < 3 || (value != null && !string.IsNullOrEmpty(value.ToString())))
                {
                    // Any other cell type falls through to the full inset rectangle in the else
                    // branch.
                    if (CellType == CellType.WorkFlow || CellType == CellType.HotFolder)
                    {
                        // Column 0 and 1 draw open outlines, so the two cells together read as one
                        // box around the row's name area.
                        if (ColumnIndex == 0)
                        {
                            // The points run from the right edge along the top to x + 2, down, and
                            // back to the right edge, giving a bracket open on the right. For a
                            // cell at X 0, width 100, height 20, the points are (100,2), (2,2),
                            // (2,18), (100,18).
                            Point topLeft = new Point(cellBounds.X + cellBounds.Width, cellBounds.Y + 2);
                            Point topRight = new Point(cellBounds.X + 2, cellBounds.Y + 2);
                            Point bottomRight = new Point(cellBounds.X + 2, cellBounds.Y + cellBounds.Height - 2);
                            Point bottomLeft = new Point(cellBounds.X + cellBounds.Width, cellBounds.Y + cellBounds.Height - 2);

                            using (Pen borderPen = new Pen(WorkflowViewConstants.SelectedCellBorderColor, 2))
                            {
                                graphics.DrawLines(borderPen, new[] { topLeft, topRight, bottomRight, bottomLeft });
                            }
                        }
                        else if (ColumnIndex == 1)
                        {
                            // This is the mirror of column 0: from the left edge along the top to
                            // the right edge minus 2, down, and back, giving a bracket open on the
                            // left. For X 100, width 80, height 20, the path is (100,2), (178,2),
                            // (178,18), (100,18).
                            Point topLeft = new Point(cellBounds.X - 2 + cellBounds.Width, cellBounds.Y + 2);
                            Point topRight = new Point(cellBounds.X, cellBounds.Y + 2);
                            Point bottomRight = new Point(cellBounds.X, cellBounds.Y + cellBounds.Height - 2);
                            Point bottomLeft = new Point(cellBounds.X - 2 + cellBounds.Width, cellBounds.Y + cellBounds.Height - 2);

                            using (Pen borderPen = new Pen(WorkflowViewConstants.SelectedCellBorderColor, 2))
                            {
                                graphics.DrawLines(borderPen, new[] { topRight, topLeft, bottomLeft, bottomRight });
                            }

                        }
                    }
                    else
                    {
                        using (Pen borderPen = new Pen(WorkflowViewConstants.SelectedCellBorderColor, 2))
                        {
                            // The rectangle is inset by 2 on every side, so width and height
                            // shrink by 4. A cell at (100,0) sized 80×20 gives a rectangle at
                            // (102,2) sized 76×16.
                            graphics.DrawRectangle(borderPen, cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 4, cellBounds.Height - 4);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expanded groups draw only the outer edges of each part, so the hotfolder, recognized and
        /// unrecognized rows together frame the whole group.
        /// </summary>
        private void PaintDragBorderExpanded(Graphics graphics, Rectangle cellBounds, Pen pen)
        {
            // Parts not listed here draw nothing. Left lines sit at X + 1 and right lines at X +
            // Width − 1, so a 2 px pen stays inside the cell; for example, a line at X + 1 covers
            // X to X + 2.
            switch (_cellDragBorderPart)
            {
                // The top part draws its top and left edges. The left line runs to the cell's
                // bottom with no lower edge, leaving the frame open downward.
                case CellDragBorderPart.HotfolderName:
                    graphics.DrawLine(pen, cellBounds.X, cellBounds.Y + 2, cellBounds.X + cellBounds.Width, cellBounds.Y + 2); //upper border
                    graphics.DrawLine(pen, cellBounds.X + 1, cellBounds.Y + 2, cellBounds.X + 1, cellBounds.Y + cellBounds.Height);    //left border
                    break;
                case CellDragBorderPart.HotfolderStandard:
                    graphics.DrawLine(pen, cellBounds.X, cellBounds.Y + 2, cellBounds.X + cellBounds.Width, cellBounds.Y + 2); //upper border
                    graphics.DrawLine(pen, cellBounds.X + cellBounds.Width - 1, cellBounds.Y + 2, cellBounds.X + cellBounds.Width - 1, cellBounds.Y + cellBounds.Height);    //right border
                    break;
                // Middle parts draw only their side line over the full height, starting at Y with
                // no top inset, so they continue the lines of the rows above and below.
                case CellDragBorderPart.WorkflowName:
                    graphics.DrawLine(pen, cellBounds.X + 1, cellBounds.Y, cellBounds.X + 1, cellBounds.Y + cellBounds.Height);  //left border
                    break;
                case CellDragBorderPart.WorkflowStandard:
                    graphics.DrawLine(pen, cellBounds.X + cellBounds.Width - 1, cellBounds.Y, cellBounds.X + cellBounds.Width - 1, cellBounds.Y + cellBounds.Height);    //right border
                    break;
                case CellDragBorderPart.Recognized:
                    graphics.DrawLine(pen, cellBounds.X + 1, cellBounds.Y, cellBounds.X + 1, cellBounds.Y + cellBounds.Height);  //left border
                    break;
                case CellDragBorderPart.RecognizedStandard:
                     graphics.DrawLine(pen, cellBounds.X + cellBounds.Width - 1, cellBounds.Y, cellBounds.X + cellBounds.Width - 1, cellBounds.Y + cellBounds.Height);   //right border
                    break;
                // The bottom part's side line stops at Height − 2, where its lower edge is drawn,
                // so the two lines meet in a corner.
                case CellDragBorderPart.Unrecognized:
                    graphics.DrawLine(pen, cellBounds.X + 1, cellBounds.Y, cellBounds.X + 1, cellBounds.Y + cellBounds.Height - 2);  //left border
                    graphics.DrawLine(pen, cellBounds.X, cellBounds.Y + cellBounds.Height - 2, cellBounds.X + cellBounds.Width, cellBounds.Y + cellBounds.Height - 2);    //lower border
                    break;
                case CellDragBorderPart.UnrecognizedStandard:
                    graphics.DrawLine(pen, cellBounds.X + cellBounds.Width - 1, cellBounds.Y, cellBounds.X + cellBounds.Width - 1, cellBounds.Y + cellBounds.Height - 2);    //right border
                    graphics.DrawLine(pen, cellBounds.X, cellBounds.Y + cellBounds.Height - 2, cellBounds.X + cellBounds.Width, cellBounds.Y + cellBounds.Height - 2);    //lower border
                    break;
            }
        }

        /// <summary>
        /// A collapsed group is one row, so its two hotfolder cells close the box with a lower
        /// border too; other parts draw nothing here.
        /// </summary>
        private void PaintDragBorderCollapsed(Graphics graphics, Rectangle cellBounds, Pen pen)
        {
            // Like the expanded hotfolder parts, but with a lower edge as well. The side lines end
            // at Height − 2 to meet it, so a single row is fully closed.
            switch (_cellDragBorderPart)
            {
                case CellDragBorderPart.HotfolderName:
                    graphics.DrawLine(pen, cellBounds.X, cellBounds.Y + 2, cellBounds.X + cellBounds.Width, cellBounds.Y + 2); //upper border
                    graphics.DrawLine(pen, cellBounds.X + 1, cellBounds.Y + 2, cellBounds.X + 1, cellBounds.Y + cellBounds.Height - 2);    //left border
                    graphics.DrawLine(pen, cellBounds.X, cellBounds.Y + cellBounds.Height - 2, cellBounds.X + cellBounds.Width, cellBounds.Y + cellBounds.Height - 2);    //lower border
                    break;
                case CellDragBorderPart.HotfolderStandard:
                    graphics.DrawLine(pen, cellBounds.X, cellBounds.Y + 2, cellBounds.X + cellBounds.Width, cellBounds.Y + 2); //upper border
                    graphics.DrawLine(pen, cellBounds.X + cellBounds.Width - 1, cellBounds.Y + 2, cellBounds.X + cellBounds.Width - 1, cellBounds.Y + cellBounds.Height - 2);    //right border
                    graphics.DrawLine(pen, cellBounds.X, cellBounds.Y + cellBounds.Height - 2, cellBounds.X + cellBounds.Width, cellBounds.Y + cellBounds.Height - 2);    //lower border
                    break;
            }
        }

        /// <summary>
        /// Fills the whole cellBounds with one solid colour, erasing anything under it, which is
        /// why it runs before text and border.
        /// </summary>
        private void PaintBackground(Graphics graphics, Rectangle cellBounds, object value)
        {
            // Priority: selection, then drag-over, then hover, then the style colour.
            Color color;
            // Selected comes from the base DataGridViewCell, so selection beats every flag here.
            if (Selected)
            {
                color = WorkflowViewConstants.SelectedCellBackgroundColor;
            }
            else if (IsDragOver && _cellDragBorderPart != CellDragBorderPart.NotDropArea)
            {
                // Drag-over uses the same colour as hover. It is tested first only so it applies
                // even where the hover rule below would not.
                color = WorkflowViewConstants.HoverBackgroundColor;
            }
            else if (IsHovered && (ColumnIndex < 3 || (value != null && !string.IsNullOrEmpty(value.ToString()))))
            {
                // The condition matches the hover test in PaintBorder, so the hover fill and hover
                // outline always appear together.
                color = WorkflowViewConstants.HoverBackgroundColor;
            }
            else
            {
                switch (_cellBackgroundStyle)
                {
                    case CellBackgroundStyle.Hotfolder:
                        color = WorkflowViewConstants.HotfolderRowColor;
                        break;
                    case CellBackgroundStyle.InactivePrinter:
                        color = WorkflowViewConstants.InactivePrinterCell;
                        break;
                    // For example, row 0 gets RegularRowColor and row 1 gets AlternatingRowColor.
                    // Hotfolder and InactivePrinter rows keep one colour whatever their index.
                    default:
                        // Default rows alternate colour by odd and even row index.
                        if (RowIndex % 2 != 0)
                            color = WorkflowViewConstants.AlternatingRowColor;
                        else
                            color = WorkflowViewConstants.RegularRowColor;

                        break;
                }
            }
            // The brush is created per paint and disposed right after the fill.
            using (SolidBrush brush = new SolidBrush(color))
                graphics.FillRectangle(brush, cellBounds);
        }

        #endregion
    }
}
