/*
 * Paints and handles clicks for a grid cell whose value is a hierarchical node that may cover
 * several rows, with an expand/collapse glyph, status icons, an optional printer image and an add
 * link with a drop-down button. Rows with no value of their own get the spanning node and its row
 * from the grid's GetParentNode. Each such row then paints the whole merged rectangle, clipped to
 * what is visible, so the rows together show one large cell. While painting, the glyph and
 * add-button positions are stored, relative to the cell, in instance fields that OnMouseDown
 * hit-tests, so clicks are matched against the last painted layout. Mouse enter and leave set the
 * node's hover flag and repaint, which is what makes the add button appear and disappear.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using QUARORIO.CPTools.Controls.Properties;
using System.Drawing.Imaging;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CP.GUIElements;

namespace QUARORIO.CP.DatabaseTab
{
    public class DataGridViewCollapsibleSpannedCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// An expanded printer node is painted over at least this many rows even when its RowSpan
        /// is smaller, leaving room under its text row for the printer image, which can be up to
        /// 100 pixels tall.
        /// </summary>
        const int _minPrinterRowSpan = 6;
        /// <summary>
        /// Width and height of the expand/collapse glyph, and also the extra left padding that
        /// moves the text past it.
        /// </summary>
        const int _collapseSize = 12;
        /// <summary>
        /// Side of the lock and not-calibrated icons; each one reserves this plus 2 pixels of right
        /// padding.
        /// </summary>
        const int _glyphSize = 8;
        const int _stdIconSize = 11;
        /// <summary>
        /// Glyph rectangle from the last paint, offset to the cell's top-left so it compares
        /// directly with the cell-relative e.Location; it stays empty until first painted, so
        /// earlier clicks never hit it.
        /// </summary>
        Rectangle _collapseBounds;
        /// <summary>
        /// Add-button rectangle, cell-relative, written only while the button is drawn; when it is
        /// not drawn, the field keeps its previous rectangle.
        /// </summary>
        Rectangle _dropDownButtonBounds;

        protected override void OnMouseEnter(int rowIndex)
        {
            HierarchicalDataNode cellValue = this.GetValue(rowIndex) as HierarchicalDataNode;

            if (cellValue != null)
            {
                cellValue.IsMouseOver = true;
            }

            // The cell is invalidated even when its value is not a node, so the repaint picks up
            // the hover state.
            this.DataGridView.InvalidateCell(ColumnIndex, rowIndex);
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            HierarchicalDataNode cellValue = this.GetValue(rowIndex) as HierarchicalDataNode;

            if (cellValue != null)
            {
                cellValue.IsMouseOver = false;
            }
           
            // The repaint removes the add button unless its menu is still open under this cell.
            this.DataGridView.InvalidateCell(ColumnIndex, rowIndex);
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            HierarchicalDataNode cellValue = this.GetValue(e.RowIndex) as HierarchicalDataNode;

            if (e.Button == MouseButtons.Left && e.Button != MouseButtons.Right && e.Clicks == 1 && cellValue != null && cellValue.HasVisibleItems)
            {
                // Only a single left click on a node with visible children, landing inside the
                // painted glyph, toggles it. RowSpan is read before IsExpanded flips, so
                // CollapseFlatTable receives the span the node covered while it was open.
                if (_collapseBounds.Contains(e.Location))
                {
                    int prevRowSpan = cellValue.RowSpan;
                    cellValue.IsExpanded = !cellValue.IsExpanded;
                    if (cellValue.IsExpanded)
                        (DataGridView as DatabaseTabGridView).ExpandFlatTable(e.RowIndex, e.ColumnIndex);
                    else
                        (DataGridView as DatabaseTabGridView).CollapseFlatTable(e.RowIndex, e.ColumnIndex, prevRowSpan);
                }
            }
            else if (e.Button == MouseButtons.Left && e.Button != MouseButtons.Right && e.Clicks == 1 && cellValue != null && cellValue is AddMoreNode)
            {
                // An enabled single-item add node runs its action straight from the button; in any
                // other case, a click on the button opens the node's menu when it has one.
                if (_dropDownButtonBounds.Contains(e.Location) && (cellValue as AddMoreNode).IsSingleMenuItem && (cellValue as AddMoreNode).Enabled)
                {
                    (cellValue as AddMoreNode).Click(this);
                }
                else if (_dropDownButtonBounds.Contains(e.Location) && (cellValue as AddMoreNode).Menu != null)
                {
                    // The menu opens at the cell's left edge, just above the bottom padding, in
                    // grid client coordinates; DrawAddButton checks the menu's Top against this
                    // spot to keep the button drawn while the menu is open.
                    Rectangle rect = DataGridView.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                    (cellValue as AddMoreNode).Menu.Show(DataGridView, rect.X, rect.Bottom - Style.Padding.Bottom - 2);
                }
            }
        }

        /// <summary>
        /// Measures the node text and adds the same padding that DrawContent adds for the glyph and
        /// icons, plus 10 pixels. For example, 60x13 text with a 2,1,2,1 padding, children and a
        /// lock gives left 14 and right 12, so the result is 60+10+26 = 96 by 13+2 = 15.
        /// </summary>
        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize)
        {
            HierarchicalDataNode cellValue = GetValue(rowIndex) as HierarchicalDataNode;
            if (cellValue != null)
            {
                bool drawLockedPadding = cellValue.Tag != null && cellValue.Tag.System;

                //calibration not done and node is not system, dont draw not calibrated icon
                bool drawNotCalibrated = cellValue is CaliSetNode && cellValue.Tag != null && cellValue.Tag.Status != (int)ActivationStatus.NotActive;

                bool drawStandardIcon = cellValue.Tag is StandardTagInfo;

                // Each icon adds its own width, so icons stack up; a lock plus a not-calibrated
                // icon reserve 2 × (8+2) = 20 pixels on the right.
                if (cellValue.Items.Count > 0)
                {
                    cellStyle.Padding = new Padding(cellStyle.Padding.Left + _collapseSize, cellStyle.Padding.Top, cellStyle.Padding.Right, cellStyle.Padding.Bottom);
                }
                if (drawLockedPadding)
                {
                    cellStyle.Padding = new Padding(cellStyle.Padding.Left, cellStyle.Padding.Top, cellStyle.Padding.Right + _glyphSize + 2, cellStyle.Padding.Bottom);
                }
                if (drawNotCalibrated)
                {
                    cellStyle.Padding = new Padding(cellStyle.Padding.Left, cellStyle.Padding.Top, cellStyle.Padding.Right + _glyphSize + 2, cellStyle.Padding.Bottom);
                }
                if (drawStandardIcon)
                {
                    cellStyle.Padding = new Padding(cellStyle.Padding.Left, cellStyle.Padding.Top, cellStyle.Padding.Right + _stdIconSize + 2, cellStyle.Padding.Bottom);
                }

                SizeF size = graphics.MeasureString(cellValue.Text, cellStyle.Font);
                return new Size((int)size.Width + 10 + cellStyle.Padding.Horizontal, (int)size.Height + cellStyle.Padding.Vertical); 
            }
            else
            {
                // Values that are not nodes are sized as plain text.
                return base.GetPreferredSize(graphics, cellStyle, rowIndex, constraintSize);
            }
           
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds,
            Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, Object value, 
            Object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // A cell with its own value starts its span on its own row.
            int parentCellRowIndex = rowIndex;
            if (value == null)
            {
                // A null value marks a row inside another node's span, so the spanning node and
                // its row are fetched. An add node found this way is painted only on its own row,
                // and the rows under it stay blank.
                value = (DataGridView as DatabaseTabGridView).GetParentNode(rowIndex, ColumnIndex, out parentCellRowIndex);
                if (value is AddMoreNode && rowIndex != parentCellRowIndex)
                    value = null;
            }

            HierarchicalDataNode cellValue = value as HierarchicalDataNode ?? new HierarchicalDataNode(string.Empty);
            // For example, an expanded printer with RowSpan 3 is painted over 6 rows.
            int rowSpan = ((cellValue is PrinterNode) && cellValue.IsExpanded && cellValue.RowSpan < _minPrinterRowSpan) ?
                _minPrinterRowSpan : cellValue.RowSpan;
            // The blank rows that fill a printer's block lie below the span of the node above them.
            if (rowIndex >= parentCellRowIndex + rowSpan)
            {
                // A row outside even the widened span paints as an empty single cell; with rowSpan
                // 0, both bounds helpers return cellBounds unchanged.
                cellValue = new HierarchicalDataNode(string.Empty);
                parentCellRowIndex = rowIndex;
                rowSpan = 0;
            }
            // For example, a node on row 4 spanning 3 rows, painted from row 6 at Y=100 with
            // 20-pixel rows, gets Y=60 and height 60, covering rows 4 to 6.
            cellBounds = GetSpannedCellBoundsFromChildCellBounds(parentCellRowIndex, rowIndex, rowSpan, cellBounds);
            clipBounds = GetSpannedCellClipBounds(parentCellRowIndex, rowIndex, rowSpan, cellBounds);
            graphics.SetClip(clipBounds);

            // The border is taken out of the content paint and drawn once afterwards around the
            // whole merged rectangle, so no lines appear between the spanned rows.
            DrawContent(graphics, clipBounds, cellBounds, rowIndex, cellState, cellValue, errorText, cellStyle, advancedBorderStyle,
                paintParts & ~DataGridViewPaintParts.Border);

            if ((paintParts & DataGridViewPaintParts.Border) != 0)
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
        }

        /// <summary>
        /// Padding is widened before the text is painted so that the text stays clear of the glyph
        /// and icons. The icons are then drawn after the text so that they sit on top of its
        /// background.
        /// </summary>
        private void DrawContent(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, 
            DataGridViewElementStates cellState, HierarchicalDataNode cellValue, string errorText, 
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, 
            DataGridViewPaintParts paintParts)
        {
            bool drawCollapseGlyph = cellValue.HasVisibleItems;

            bool drawLockedIcon = cellValue.Tag != null && cellValue.Tag.System;

            //calibration not done and node is not system, dont draw not calibrated icon
            bool drawNotCalibrated = cellValue is CaliSetNode && cellValue.Tag != null && cellValue.Tag.Status != (int)ActivationStatus.NotActive;

            bool drawStandardIcon = cellValue.Tag is StandardTagInfo;

            // Selection comes from the node's IsSelected flag rather than the grid's row
            // selection, so an add node never looks selected.
            cellState &= ~DataGridViewElementStates.Selected;
            if (!(cellValue is AddMoreNode) && cellValue.IsSelected)
                cellState |= DataGridViewElementStates.Selected;

            // These padding steps mirror GetPreferredSize, so the measured width matches what is
            // drawn.
            if (drawCollapseGlyph)
            {
                cellStyle.Padding = new Padding(cellStyle.Padding.Left + _collapseSize, cellStyle.Padding.Top, cellStyle.Padding.Right, cellStyle.Padding.Bottom);
            }
            if (drawLockedIcon)
            {

                cellStyle.Padding = new Padding(cellStyle.Padding.Left, cellStyle.Padding.Top, cellStyle.Padding.Right + _glyphSize + 2, cellStyle.Padding.Bottom);

            }
            if (drawNotCalibrated)
            {
                cellStyle.Padding = new Padding(cellStyle.Padding.Left, cellStyle.Padding.Top, cellStyle.Padding.Right + _glyphSize + 2, cellStyle.Padding.Bottom);
            }
            if (drawStandardIcon)
            {
                cellStyle.Padding = new Padding(cellStyle.Padding.Left, cellStyle.Padding.Top, cellStyle.Padding.Right + _stdIconSize + 2, cellStyle.Padding.Bottom);
            }

            // Add nodes are drawn like links, underlined and blue when enabled or gray when not;
            // deactivated nodes are drawn in dark gray italics.
            if (cellValue is AddMoreNode)
            {
                cellStyle.Font = new Font(cellStyle.Font, cellStyle.Font.Style | FontStyle.Underline);
                cellStyle.ForeColor = (cellValue as AddMoreNode).Enabled ? Color.Blue : Color.Gray;
            }
            else if(cellValue.Status == ActivationStatus.Deactivated)
            {
                cellStyle.Font = new Font(cellStyle.Font, cellStyle.Font.Style | FontStyle.Italic);
                cellStyle.ForeColor = Color.DarkGray;
            }

            // Mono colours the text by the grid's own selection of the cell, which the node's replaces here.
            if ((cellState & DataGridViewElementStates.Selected) == 0)
                cellStyle.SelectionForeColor = cellStyle.ForeColor;

            // A standard node with a standard tag gets its icon in the left margin, and its text
            // is shifted right by DrawStandardIcon.
            if ((cellValue is StandardNode) && (cellValue.Tag is StandardTagInfo)) 
                DrawStandardIcon(graphics, clipBounds, cellBounds, rowIndex, cellState, cellValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            else
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, cellValue, cellValue.Text, errorText, cellStyle, advancedBorderStyle, paintParts);

            // The not-calibrated icon takes the rightmost slot, and DrawLocked moves the lock one
            // slot left when both are shown.
            if (drawNotCalibrated)
            {
                DrawNotCalibrated(graphics, ref clipBounds, ref cellBounds, cellStyle);
            }

            if (drawLockedIcon)
            {
                DrawLocked(graphics, ref clipBounds, ref cellBounds, cellStyle, cellValue, drawNotCalibrated);
            }

            // Drawing the glyph also records its hit rectangle for OnMouseDown.
            if (drawCollapseGlyph)
            {
                DrawCollapseGlyph(graphics, clipBounds, cellBounds, cellStyle, cellValue);
            }

            if (cellValue is AddMoreNode)
            {
                DrawAddButton(graphics, clipBounds, cellBounds, rowIndex, cellState, cellValue, cellValue.Text, errorText,
                    cellStyle, advancedBorderStyle, paintParts);
            }

            if (cellValue is PrinterNode && cellValue.IsExpanded)
            {
                DrawPrinterImage(graphics, cellBounds, cellValue as PrinterNode);
            }
        }

        /// <summary>
        /// Fits the image into a 100x100 box, keeping its proportions: 200x100 becomes 100x50, and
        /// 100x200 becomes 50x100. The image sits under the first row, to the right of the glyph
        /// column, and is skipped entirely unless the spanned bounds hold all of it.
        /// </summary>
        private void DrawPrinterImage(Graphics graphics, Rectangle cellBounds, PrinterNode cellValue)
        {
            double ratio = (double)cellValue.Image.Width / (double)cellValue.Image.Height;
            int height = (ratio > 1) ? (int)(100 / ratio) : 100;
            int width = (ratio > 1) ? 100 : (int)(100 * ratio);
            Rectangle rectangle = new Rectangle(cellBounds.X + _collapseSize + 2, cellBounds.Y + OwningRow.Height + Style.Padding.Top, width, height);
            if (cellBounds.Contains(rectangle))
            {
                    graphics.DrawImage(cellValue.Image, rectangle);
            }
        }

        private void DrawAddButton(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, 
            DataGridViewElementStates cellState, HierarchicalDataNode cellValue, string formattedValue, string errorText, 
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            //draw button
            Color c = ProductPalette.Current.GetColor(ProductColors.Crimson1_Fill_357);
            // The drop-down area is a 10-pixel-wide strip that starts right after the measured
            // text.
            int x = cellBounds.X + (int)graphics.MeasureString(cellValue.Text, cellStyle.Font).Width + cellStyle.Padding.Left + 1;
            Rectangle dropDownButtonBounds = new Rectangle(x, cellBounds.Y + cellStyle.Padding.Top, 10,
                OwningRow.Height - cellStyle.Padding.Vertical - 4);
                // The button is drawn while the node is hovered, or while its menu is visible with
                // its top at this cell's screen bottom minus the bottom padding, which is where
                // OnMouseDown opens it.
                if ((cellValue.IsMouseOver ||
                    ((cellValue as AddMoreNode).Menu != null && (cellValue as AddMoreNode).Menu.Visible &&
                    (cellValue as AddMoreNode).Menu.Top == DataGridView.RectangleToScreen(cellBounds).Bottom - cellStyle.Padding.Bottom)))
                {
                    bool enabled = true;
                    int width2 = 0;
                    // A single-item node has no arrow, so width2 trims the 10-pixel strip off the
                    // button. When that node is disabled, it shows gray text on white with no
                    // outline.
                    if ((cellValue as AddMoreNode).IsSingleMenuItem)
                    {
                        width2 = 10;
                        if ((cellValue as AddMoreNode).Enabled == false)
                        {
                            cellStyle.ForeColor = Color.Gray;
                            c = Color.White;
                            enabled = false;
                        }
                    }

                    // The button runs from the left padding to the end of the arrow strip and down
                    // to the strip's bottom.
                    _dropDownButtonBounds = new Rectangle(cellBounds.X + cellStyle.Padding.Left, cellBounds.Y + cellStyle.Padding.Top, dropDownButtonBounds.Right - cellBounds.X - width2,
                        dropDownButtonBounds.Bottom - cellBounds.Y);
                    graphics.FillRectangle(new SolidBrush(c), _dropDownButtonBounds);
                    if (enabled)
                        graphics.DrawPath(new Pen(Color.FromArgb(165, 205, 242)), RoundedRectangle.Create(_dropDownButtonBounds, 2));

                    // Only the foreground is repainted, so the text lands on top of the filled
                    // button.
                    base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, cellValue, formattedValue, errorText, cellStyle,
                   advancedBorderStyle, DataGridViewPaintParts.ContentForeground);
                    // The small triangle marks nodes that open a menu; it is centred in the
                    // 10-pixel strip.
                    if (!(cellValue as AddMoreNode).IsSingleMenuItem)
                        graphics.FillPolygon(new SolidBrush(Color.Blue), new Point[] { new Point(dropDownButtonBounds.Left + dropDownButtonBounds.Width / 2, dropDownButtonBounds.Top + dropDownButtonBounds.Height / 2 + 4), 
                    new Point(dropDownButtonBounds.Left + dropDownButtonBounds.Width / 2 - 3, dropDownButtonBounds.Top + dropDownButtonBounds.Height / 2), 
                    new Point(dropDownButtonBounds.Left + dropDownButtonBounds.Width / 2 + 4, dropDownButtonBounds.Top + dropDownButtonBounds.Height / 2) });

                    // Made cell-relative so that OnMouseDown can test it against e.Location.
                    _dropDownButtonBounds.Offset(-cellBounds.X, -cellBounds.Y);
                }            
        }

        /// <summary>
        /// Holds static builders that return a closed GraphicsPath for a rectangle with rounded
        /// corners.
        /// </summary>
        private abstract class RoundedRectangle {
            /// <summary>
            /// Bit flags that can be combined with |; All (15) is the four corners together.
            /// </summary>
            public enum RectangleCorners
            {
                None = 0,
                TopLeft = 1,
                TopRight = 2,
                BottomLeft = 4,
                BottomRight = 8,
                All = 15
            }

            /// <summary>
            /// Traces the path clockwise from the top-left corner. Each corner named in corners
            /// gets a quarter arc inside a 2·radius square, and each other corner gets two lines
            /// meeting at a right angle; straight edges join them. For example, x=0, y=0, w=20,
            /// h=10, r=2 places the arc squares at (0,0), (16,0), (16,6) and (0,6).
            /// </summary>
            public static GraphicsPath Create(int x, int y, int width, int height, int radius, RectangleCorners corners)
            {
                int xw = x + width;
                int yh = y + height;
                int xwr = xw - radius;
                int yhr = yh - radius;
                int xr = x + radius;
                int yr = y + radius;
                int r2 = radius * 2;
                int xwr2 = xw - r2;
                int yhr2 = yh - r2;
                GraphicsPath p = new GraphicsPath();
                p.StartFigure();

                //Top Left Corner
                if ((RectangleCorners.TopLeft & corners) == RectangleCorners.TopLeft)
                {
                    // Angles are in degrees, clockwise from the positive x axis; 180 to 270 sweeps
                    // from the left side up to the top.
                    p.AddArc(x, y, r2, r2, 180, 90);
                }
                else
                {
                    p.AddLine(x, yr, x, y);
                    p.AddLine(x, y, xr, y);
                }

                //Top Edge
                p.AddLine(xr, y, xwr, y);


                //Top Right Corner
                if ((RectangleCorners.TopRight & corners) == RectangleCorners.TopRight)
                {
                    p.AddArc(xwr2, y, r2, r2, 270, 90);
                }
                else
                {
                    p.AddLine(xwr, y, xw, y);
                    p.AddLine(xw, y, xw, yr);
                }


                //Right Edge
                p.AddLine(xw, yr, xw, yhr);

                //Bottom Right Corner
                if ((RectangleCorners.BottomRight & corners) == RectangleCorners.BottomRight)
                {
                    p.AddArc(xwr2, yhr2, r2, r2, 0, 90);
                }
                else
                {
                    p.AddLine(xw, yhr, xw, yh);
                    p.AddLine(xw, yh, xwr, yh);
                }

                //Bottom Edge
                p.AddLine(xwr, yh, xr, yh);

                //Bottom Left Corner
                if ((RectangleCorners.BottomLeft & corners) == RectangleCorners.BottomLeft)
                {
                    p.AddArc(x, yhr2, r2, r2, 90, 90);
                }
                else
                {
                    p.AddLine(xr, yh, x, yh);
                    p.AddLine(x, yh, x, yhr);
                }

                //Left Edge
                p.AddLine(x, yhr, x, yr);

                p.CloseFigure();
                return p;
            }

            /// <summary>
            /// The shorter overloads round all four corners, with a radius of 5 when none is given.
            /// </summary>
            public static GraphicsPath Create(int x, int y, int width, int height, int radius)
            {
                return Create(x, y, width, height, radius, RectangleCorners.All);
            }
            public static GraphicsPath Create(int x, int y, int width, int height) { return Create(x, y, width, height, 5); }
            public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c)
            {
                return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c);
            }
            public static GraphicsPath Create(Rectangle rect, int radius) { return Create(rect.X, rect.Y, rect.Width, rect.Height, radius); }
            public static GraphicsPath Create(Rectangle rect) { return Create(rect.X, rect.Y, rect.Width, rect.Height); }
        }

        private void DrawCollapseGlyph(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, 
            DataGridViewCellStyle cellStyle, HierarchicalDataNode cellValue)
        {
                // The glyph sits 1 pixel in from the left and 2 below the top padding. It is drawn
                // only when the clip holds all of it, but its bounds are recorded either way.
                _collapseBounds = new Rectangle(cellBounds.X + 1, cellBounds.Y + cellStyle.Padding.Top + 2,
                    _collapseSize, _collapseSize);
                if (clipBounds.Contains(_collapseBounds))
                    graphics.DrawImage(cellValue.IsExpanded ? Resources.collapse : Resources.expand, _collapseBounds);
                _collapseBounds.Offset(-cellBounds.X, -cellBounds.Y);           
        }

        /// <summary>
        /// The lock sits 10 pixels left of the right edge, or 20 when the not-calibrated icon is
        /// also shown. With Right=300, it covers 290–298 alone, or 280–288 next to the other icon,
        /// which takes 290–298. A separate image is used when the node is selected.
        /// </summary>
        private void DrawLocked(Graphics graphics, ref Rectangle clipBounds, ref Rectangle cellBounds, DataGridViewCellStyle cellStyle, HierarchicalDataNode cellValue, bool drawNotCalibrated)
        {
            int offset = 10 ; //distance between right border and lock icon
            if (drawNotCalibrated)
            {
                offset += _glyphSize + 2; //add width of not calibrated icon and border
            }
            Rectangle locker = new Rectangle(cellBounds.Right - offset, cellBounds.Y + cellStyle.Padding.Top + 5,
                    _glyphSize, _glyphSize);
            if (clipBounds.Contains(locker))
            {
                if (cellValue.IsSelected)
                    graphics.DrawImage(Resources.i_list_8x8_locked_readonly_selected, locker);
                else
                    graphics.DrawImage(Resources.i_list_8x8_locked_readonly, locker);
            }
        }

        private void DrawNotCalibrated(Graphics graphics, ref Rectangle clipBounds, ref Rectangle cellBounds, DataGridViewCellStyle cellStyle)
        {
            // Placed 10 pixels left of the right edge and 5 below the top padding; it is skipped
            // unless it lies fully inside the clip.
            Rectangle rectNotCalibrated = new Rectangle(cellBounds.Right - _glyphSize - 2, cellBounds.Y + cellStyle.Padding.Top + 5,
                    _glyphSize, _glyphSize);
            if (clipBounds.Contains(rectNotCalibrated))
            {
                graphics.DrawImage(Resources.status_8x8_Printer_NotCalibrated, rectNotCalibrated);
            }
        }

        /// <summary>
        /// Chooses the icon by profile type. For the non-MXD profile it also chooses by proof
        /// style, with a grayscale copy when the standard is not the main one. The icon is centred
        /// vertically 2 pixels from the left edge, and the text is then painted with its bounds
        /// shifted 13 pixels right.
        /// </summary>
        private void DrawStandardIcon(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, HierarchicalDataNode cellValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            StandardTagInfo tag = (StandardTagInfo)cellValue.Tag;
            Color backcolor = cellValue.IsSelected ? DataGridView.DefaultCellStyle.SelectionBackColor : Color.White;
            //draw background, ContentBackground at cell paint might not fill whole column after rssing search
            graphics.FillRectangle(new SolidBrush(backcolor), new Rectangle(cellBounds.X, cellBounds.Y, _collapseSize + 8, cellBounds.Height));
            
            Image image = Resources.StandardIcon;
            if (tag.ProfileType == ProfileType.StandardNonMXD)
            {
                if (tag.StandardType == StandardType.Main)
                {
                    if (tag.ProofStyle == ProofStyle.MxD) image = Resources.MultiMxdImage_12x12;
                    else image = Resources.MultiMxnImage_12x12;
                }
                else
                {
                    if (tag.ProofStyle == ProofStyle.MxD) image = QUARORIO.Controls.ImageLayout.Helper.ConvertToGrayscale(Resources.MultiMxdImage_12x12);
                    else image = QUARORIO.Controls.ImageLayout.Helper.ConvertToGrayscale(Resources.MultiMxnImage_12x12);
                }
            }
            else if (tag.ProfileType == ProfileType.Standard)
            {
                image = Resources.MultiImage12x12;
            }
            int width = image.Width;
            int height = image.Height;
            graphics.DrawImage(image, cellBounds.X + 2, cellBounds.Y + (cellBounds.Height-height)/2, width, height);

            Rectangle newCellBounds = new Rectangle(cellBounds.X + _collapseSize + 1, cellBounds.Y, cellBounds.Width, cellBounds.Height);

            base.Paint(graphics, clipBounds, newCellBounds, rowIndex, cellState, cellValue, cellValue.Text, errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        /// <summary>
        /// Starting from the merged bounds, one row height is cut from the top for each spanned row
        /// above the first displayed scrolling row, so that hidden rows are not painted. For
        /// example, for a span over rows 3 to 6 with row 5 shown first, rows 3 and 4 are cut. Every
        /// row is taken to be as tall as this cell's row.
        /// </summary>
        private Rectangle GetSpannedCellClipBounds(int ownerCellRowIndex, int cellRowIndex, int rowSpan, Rectangle cellBounds)
        {    
            Rectangle spannedCellBounds = cellBounds;
            for (int rowIndex = ownerCellRowIndex; rowIndex < ownerCellRowIndex + rowSpan; rowIndex++)
            {
                if (rowIndex >= DataGridView.FirstDisplayedScrollingRowIndex) break;
                spannedCellBounds.Y += OwningRow.Height;
                spannedCellBounds.Height -= OwningRow.Height;
            }
            // With a grid border, the result is kept one pixel inside the client area on the right
            // and bottom, so that the border line stays visible.
            if (DataGridView.BorderStyle != BorderStyle.None)
            {
                Rectangle dataGridViewDisplayRect = DataGridView.ClientRectangle;
                dataGridViewDisplayRect.Width--;
                dataGridViewDisplayRect.Height--;
                spannedCellBounds.Intersect(dataGridViewDisplayRect);
            }
            return spannedCellBounds;
        }

        /// <summary>
        /// Grows the child row's bounds by one row height for each further row of the span, and
        /// moves the top up once for each spanned row above the child.
        /// </summary>
        private Rectangle GetSpannedCellBoundsFromChildCellBounds(int ownerCellRowIndex, int childCellRowIndex, int rowSpan, Rectangle childCellBounds)
        {
            Rectangle spannedCellBounds = childCellBounds;
            for (int rowIndex = ownerCellRowIndex; rowIndex < ownerCellRowIndex + rowSpan - 1; rowIndex++)
            {
                if (rowIndex < childCellRowIndex) spannedCellBounds.Y -= OwningRow.Height;
                spannedCellBounds.Height += OwningRow.Height;
            }
            return spannedCellBounds;
        }
    }
}
