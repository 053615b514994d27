/*
 * Adds a painted button at the right edge of a WinForms DataGridView text box cell. The
 * constructors set up pens, brushes and a right padding that keeps the cell text clear of the
 * button. Paint rebuilds _buttonRectangle from the cell bounds and draws the button over the base
 * text. Once the cell joins a grid, it listens to that grid's mouse and resize events. Hit testing
 * for hover and clicks uses the same rectangle, so it holds whatever bounds the last paint or
 * resize produced.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace QUARORIO.CP.DataGridViewElements.Cells
{
    public class DgvTextBoxCellWithButton : DataGridViewTextBoxCell
    {
        #region Fields
        /// <summary>
        /// Width of the button in pixels; the constructor that takes a button text replaces this
        /// default with the measured text width.
        /// </summary>
        protected int _buttonWidth = 20;
        protected int _buttonPadding = 2;
        protected string _buttonText = "...";
        /// <summary>
        /// Shared by painting and hit testing; it is in grid client coordinates because it comes
        /// from cellBounds or GetCellDisplayRectangle.
        /// </summary>
        protected Rectangle _buttonRectangle;

        protected bool _isMouseOverButton;

        protected Pen _outerButtonShadowPen;
        protected Pen _buttonBorderPen;
        protected Color _buttonBorderColor;
        protected Color _buttonBorderColorDisabled;
        protected Color _buttonBorderColorOnHovered;
        protected StringFormat _strFormat;

        protected SolidBrush _buttonBackgroundBrush;
        protected bool _isMousePressed;

        private DataGridView _subscribedGrid;

        /// <summary>
        /// Invoked by OnButtonClicked with this cell as sender and the cell's column and row
        /// indices.
        /// </summary>
        public Action<object, DataGridViewCellEventArgs> ButtonClicked;
        #endregion

        public DgvTextBoxCellWithButton()
        {
            _buttonRectangle = new Rectangle();

            _outerButtonShadowPen = new Pen(Color.FromArgb(100, 124, 140, 156), 1);

            _buttonBorderColor = Color.FromArgb(255, 136, 155, 172);
            _buttonBorderColorOnHovered = Color.FromArgb(255, 0, 184, 230);
            _buttonBorderColorDisabled = Color.FromArgb(255, 204, 204, 204);
            _buttonBorderPen = new Pen(_buttonBorderColor, 1);

            _buttonBackgroundBrush = new SolidBrush(Color.FromArgb(239, 239, 239));

            _strFormat = new StringFormat();
            _strFormat.Alignment = StringAlignment.Center;
            _strFormat.LineAlignment = StringAlignment.Center;

            // Reserves right padding before any paint, so the base text layout already avoids the
            // button area.
            UpdateCellLayoutForButton();
        }

        public DgvTextBoxCellWithButton(int buttonPadding, string buttonText) : this()
        {
            _buttonPadding = buttonPadding;
            _buttonText = buttonText;

            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                // Button width is the text width plus padding on both sides, rounded by
                // Convert.ToInt32; a text measuring 15.4 px with padding 2 gives 19.
                _buttonWidth = Convert.ToInt32(g.MeasureString(_buttonText, Control.DefaultFont).Width + 2*_buttonPadding);

                // Called again because the width changed after the parameterless constructor
                // applied the default padding.
                UpdateCellLayoutForButton();
            }
        }

        #region Properties

        /// <summary>
        /// An auto property that starts false, so a new cell paints a gray, disabled-looking button
        /// and ignores hover and clicks until this is set.
        /// </summary>
        public bool IsButtonEnabled { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Places the button flush right, inset by padding: for a cell at X=100, Width=120, Y=40,
        /// Height=22 with padding 2 and width 20, the button is X=196, Y=42, W=20, H=16, leaving 4
        /// px to the cell edge for the shadow lines.
        /// </summary>
        private void UpdateButtonRectangle(Rectangle currentRectangle)
        {
            _buttonRectangle.X = currentRectangle.X + currentRectangle.Width - 2*_buttonPadding - _buttonWidth;
            _buttonRectangle.Y = currentRectangle.Y + _buttonPadding;
            _buttonRectangle.Width = _buttonWidth;
            _buttonRectangle.Height = currentRectangle.Height - 2*_buttonPadding - 2;
        }

        protected virtual void PaintButton(Graphics g, DataGridViewCellStyle cellStyle)
        {
            System.Drawing.Drawing2D.GraphicsPath path = RoundedRect(_buttonRectangle.X, _buttonRectangle.Y, _buttonRectangle.Width, _buttonRectangle.Height, 3, false);
            g.FillPath(_buttonBackgroundBrush, path);

            // The border colour is picked on each paint by mutating the one shared pen, so no new
            // pen is allocated per paint.
            if (IsButtonEnabled)
            {
                if (_isMouseOverButton)
                {
                    _buttonBorderPen.Color = _buttonBorderColorOnHovered;
                }
                else
                {
                    _buttonBorderPen.Color = _buttonBorderColor;
                }
            }
            else
            {
                _buttonBorderPen.Color = _buttonBorderColorDisabled;
            }

            g.DrawPath(_buttonBorderPen, path);

            // Draws a soft shadow one pixel below the bottom edge, inset 3 px at each end so it
            // clears the rounded corners.
            g.DrawLine(_outerButtonShadowPen, _buttonRectangle.Left + 3,
                _buttonRectangle.Bottom + 1, _buttonRectangle.Right - 3, _buttonRectangle.Bottom + 1);

            System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath();
            RectangleF endArc = new RectangleF(new Point(_buttonRectangle.Right - 3, _buttonRectangle.Bottom - 3), new SizeF(3, 3));
            p.AddArc(endArc, 0, 90);
            p.CloseFigure();
            g.DrawPath(_buttonBorderPen, p);

            g.DrawLine(_outerButtonShadowPen, _buttonRectangle.Right + 1,
                _buttonRectangle.Bottom - 3, _buttonRectangle.Right + 1, _buttonRectangle.Top + 3);
        }

        /// <summary>
        /// Builds the outline clockwise from the top-left corner, using arcs in a square box of
        /// twice the radius. When pressed is true, the bottom corners become straight lines instead
        /// of arcs.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath RoundedRect(int x, int y, int width, int height, int radius, bool pressed)
        {
            RectangleF r = new RectangleF(x, y, width, height);
            float xx = (float)(radius * 2);
            SizeF size = new SizeF(xx, xx);
            RectangleF arc = new RectangleF(r.Location, size);
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddArc(arc, 180, 90);

            arc.X = r.Right - xx;
            path.AddArc(arc, 270, 90);

            arc.Y = r.Bottom - xx;

            if (pressed)
            {
                path.AddLine((float)arc.Right, (float)(arc.Top + radius * 2), (float)(arc.Right), r.Bottom);
            }
            else
            {
                path.AddArc(arc, 0, 90);
            }

            arc.X = r.Left;
            
            if (pressed)
            {
                path.AddLine((float)arc.Right, r.Bottom, arc.Left, r.Bottom);
            }
            else
            {
                path.AddArc(arc, 90, 90);
            }

            path.CloseFigure();

            return path;
        }
     
        protected void OnDgvMouseMove(object sender, MouseEventArgs e)
        {
            // Ignores hover tracking while disabled, so a disabled button keeps the disabled
            // border.
            if (!IsButtonEnabled || DataGridView == null)
                return;

            bool isInvalidateCellPaint = false;

            if (_buttonRectangle.Contains(e.Location))
            {
                if (!_isMouseOverButton)
                {
                    _isMouseOverButton = true;
                    isInvalidateCellPaint = true;
                }
            }
            else
            {
                if (_isMouseOverButton)
                {
                    _isMouseOverButton = false;
                    isInvalidateCellPaint = true;
                }
            }

            // The cell is invalidated only when the hover state flips, not on every mouse move
            // over the grid.
            if (isInvalidateCellPaint)
                DataGridView.InvalidateCell(this);
        }

        private void DataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (DataGridView != null && e.Column.Index == ColumnIndex)
            {
                // Recomputes the hit rectangle right away, so clicks line up with the resized cell
                // even before the next paint.
                UpdateButtonRectangle(DataGridView.GetCellDisplayRectangle(ColumnIndex, RowIndex, false));
            }
        }

        private void DataGridView_RowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            if (DataGridView != null && e.Row.Index == RowIndex)
            {
                UpdateButtonRectangle(DataGridView.GetCellDisplayRectangle(ColumnIndex, RowIndex, false));
            }
        }

        private void OnDgvMouseClick(object sender, MouseEventArgs e)
        {
            // Guards against a click while the cell is detached or while the grid has no current
            // cell.
            if (DataGridView == null || DataGridView.CurrentCell == null)
                return;

            // Needs this cell to be current already, so the first click selects the cell and only
            // a later single left click on the button fires. Double clicks are rejected through
            // e.Clicks.
            if (IsButtonEnabled && e.Clicks == 1 && e.Button == MouseButtons.Left && DataGridView.CurrentCell == this &&
                _buttonRectangle.Contains(e.Location))
            {
                OnButtonClicked();
            }
        }

        protected virtual void OnButtonClicked()
        {
            if (ButtonClicked != null)
                ButtonClicked(this, new DataGridViewCellEventArgs(ColumnIndex, RowIndex));
        }

        protected virtual void UpdateCellLayoutForButton()
        {
            // Keeps the existing left, top and bottom padding and sets the right padding to the
            // button width plus padding on both sides, 24 px with the defaults.
            Style.Padding = new Padding(Style.Padding.Left, Style.Padding.Top, _buttonWidth + 2*_buttonPadding,
                Style.Padding.Bottom);
        }
        #endregion

        #region Override(s)
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            // The rectangle is refreshed from the bounds given to this paint, which covers
            // scrolling and moves that raise no resize event.
            UpdateButtonRectangle(cellBounds);
            PaintButton(graphics, cellStyle);
            var brush = IsButtonEnabled ? Brushes.Black : Brushes.Gray;

            // Uses the grid font instead of cellStyle.Font. The label is centred in the button
            // through _strFormat.
            graphics.DrawString(_buttonText, DataGridView.Font, brush, _buttonRectangle, _strFormat);
        }

        protected override void OnDataGridViewChanged()
        {
            base.OnDataGridViewChanged();

            // The handlers are detached from the previous grid and attached only when the cell joins a grid.
            if (_subscribedGrid != null)
            {
                _subscribedGrid.ColumnWidthChanged -= DataGridView_ColumnWidthChanged;
                _subscribedGrid.RowHeightChanged -= DataGridView_RowHeightChanged;
                _subscribedGrid.MouseClick -= OnDgvMouseClick;
                _subscribedGrid.MouseMove -= OnDgvMouseMove;
                _subscribedGrid = null;
            }

            if (DataGridView != null)
            {
                DataGridView.ColumnWidthChanged += DataGridView_ColumnWidthChanged;
                DataGridView.RowHeightChanged += DataGridView_RowHeightChanged;
                DataGridView.MouseClick += OnDgvMouseClick;
                DataGridView.MouseMove += OnDgvMouseMove;
                // The grid is remembered because, when this override runs, DataGridView already
                // refers to the new grid or null, and the handlers must come off the old one.
                _subscribedGrid = DataGridView;
            }
        }

        protected override void Dispose(bool disposing)
        {
            _outerButtonShadowPen.Dispose();
            _buttonBorderPen.Dispose();
            _buttonBackgroundBrush.Dispose();
            _strFormat.Dispose();
            // Clearing the references after release makes any later use of these fields fail at
            // once.
            _outerButtonShadowPen = _buttonBorderPen = null;
            _strFormat = null;
            _buttonBackgroundBrush = null;

            base.Dispose(disposing);
        }
        #endregion

        protected override Size GetPreferredSize(Graphics graphics, DataGridViewCellStyle cellStyle, int rowIndex, Size constraintSize)
        {
            Size preferedSize = base.GetPreferredSize(graphics, cellStyle, rowIndex, constraintSize);
            // Widens the base preferred size by the same amount reserved as right padding, so
            // auto-sizing leaves room for the button: a base width of 80 becomes 104 with the
            // defaults.
            preferedSize.Width += _buttonWidth + 2 * _buttonPadding;
            return preferedSize;
        }
    }
}
