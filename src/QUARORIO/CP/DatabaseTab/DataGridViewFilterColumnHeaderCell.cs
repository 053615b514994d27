/*
 * A column header cell that draws a drop-down arrow button at the right edge of the header and,
 * when IsFiltered is set, a filter icon at the left. A left click on the button opens the assigned
 * ToolStripDropDownMenu under the header. The button rectangle is worked out from the cell's
 * display rectangle and border widths, and that calculation also widens the right padding so the
 * header text stays clear of the button. The menu's AutoClose is turned off, so outside clicks
 * close it through a global UserActivityHook. The hook is started in the Opened handler and
 * stopped in the Closed handler, and IsFilterShowing follows that open state and repaints the
 * cell.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Permissions;
using BasicTools.ActivityHook;
using QUARORIO.CPTools.Controls.Properties;

namespace QUARORIO.CP.DatabaseTab
{
    public class DataGridViewFilterColumnHeaderCell : DataGridViewColumnHeaderCell
    {
        #region Members/ctor
        /// <summary>
        /// Starts true; while false the button bounds are empty, and both painting and clicks skip
        /// the button.
        /// </summary>
        private bool _filterEnabled = true;
        private bool _isFiltered;
        private bool _isFilterShowing;
        private ToolStripDropDownMenu _dropDown;
        /// <summary>
        /// Set by OnMouseEnter/OnMouseLeave and read only by Paint to draw the hover outline;
        /// changing it does not invalidate the cell.
        /// </summary>
        private bool _isMouseOver;
        /// <summary>
        /// Each cell owns its own hook, which runs only between the menu's Opened and Closed
        /// events.
        /// </summary>
        private UserActivityHook _uah;

        public DataGridViewFilterColumnHeaderCell()
        {
            _uah = new UserActivityHook();
        }

        /// <summary>
        /// Used by Clone. The same menu instance is assigned here, so the DropDown setter
        /// subscribes this cell as well and the menu's events reach both cells.
        /// </summary>
        public DataGridViewFilterColumnHeaderCell(DataGridViewFilterColumnHeaderCell oldHeaderCell)
        {
            _uah = new UserActivityHook();
            this.ContextMenuStrip = oldHeaderCell.ContextMenuStrip;
            this.DropDown = oldHeaderCell.DropDown;
            this.ErrorText = oldHeaderCell.ErrorText;
            this.Tag = oldHeaderCell.Tag;
            this.ToolTipText = oldHeaderCell.ToolTipText;
            this.Value = oldHeaderCell.Value;
            this.ValueType = oldHeaderCell.ValueType;
            // Style is copied only when the old cell has one of its own, so that reading Style
            // does not create an empty style on it.
            if (oldHeaderCell.HasStyle)
            {
                this.Style = oldHeaderCell.Style;
            }
            if (oldHeaderCell is DataGridViewFilterColumnHeaderCell)
            {
                DataGridViewFilterColumnHeaderCell dataGridViewFilterColumnHeaderCell =
                    (DataGridViewFilterColumnHeaderCell) oldHeaderCell;
                this.FilterEnabled = dataGridViewFilterColumnHeaderCell.FilterEnabled;
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Given in DataGridView client coordinates, because it is built from
        /// GetCellDisplayRectangle. Each read recalculates it, which can also grow the right
        /// padding.
        /// </summary>
        public Rectangle DropDownButtonBounds
        {
            get
            {
                if (!this.FilterEnabled)
                {
                    return Rectangle.Empty;
                }
                else
                {
                    return CalculateDropDownButtonBounds();
                }
            }
        }

        [DefaultValue(true)]
        public bool FilterEnabled
        {
            get
            {
                return _filterEnabled;
            }
            set
            {
                if (!value)
                {
                    AdjustPadding(0, 0);
                }
                _filterEnabled = value;
            }
        }

        [DefaultValue(false)]
        public bool IsFilterShowing
        {
            get
            {
                return _isFilterShowing;
            }
            private set
            {
                // The cell repaints only on a real change, so Paint can switch between the shaded
                // open button and the normal one.
                if (_isFilterShowing != value)
                {
                    _isFilterShowing = value;
                    if (this.DataGridView != null)
                        this.DataGridView.InvalidateCell(this);
                }
            }
        }

        [DefaultValue(false)]
        public bool IsFiltered
        {
            get
            {
                return _isFiltered;
            }
            set
            {
                if (_isFiltered != value)
                {
                    _isFiltered = value;
                    if (this.DataGridView != null)
                        this.DataGridView.InvalidateCell(this);
                }
            }
        }

        public ToolStripDropDownMenu DropDown
        {
            get
            {
                return _dropDown;
            }
            set
            {
                // Handlers are removed from the previous menu first, so a replaced menu no longer
                // changes this cell's state.
                if (_dropDown != null)
                {
                    _dropDown.Closed -= _dropDown_Closed;
                    _dropDown.Opened -= _dropDown_Opened;
                }
                _dropDown = value;
                if (_dropDown != null)
                {
                    _dropDown.Closed += _dropDown_Closed;
                    _dropDown.Opened += _dropDown_Opened;
                    _dropDown.Width = 200;
                    // With AutoClose off the menu stays open until HideDropDown calls Close.
                    // Clicks inside its child controls therefore do not dismiss it.
                    _dropDown.AutoClose = false;
                }
            }
        }

        #endregion
        #region Overrides

        public override object Clone()
        {
            return new DataGridViewFilterColumnHeaderCell(this);
        }

        /// <summary>
        /// Bounds are calculated as soon as the cell is attached, so the right padding is already
        /// reserved before the first paint. CalculateDropDownButtonBounds needs a non-null
        /// DataGridView.
        /// </summary>
        protected override void OnDataGridViewChanged()
        {
            if (this.DataGridView == null)
            {
                return;
            }
            this.CalculateDropDownButtonBounds();
            base.OnDataGridViewChanged();
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds,
                                      int rowIndex, DataGridViewElementStates cellState, object value,
                                      object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
                                      DataGridViewAdvancedBorderStyle advancedBorderStyle,
                                      DataGridViewPaintParts paintParts)
        {
            // Reading the bounds before base.Paint applies the right-padding side effect in time
            // for the text layout.
            Rectangle dropDownButtonBounds = this.DropDownButtonBounds;
            Bitmap filterImage = Resources.Filter;
            if (this.FilterEnabled)
            {
                // The left padding equals the icon width whether or not the column is filtered, so
                // the text does not shift when the icon appears.
                this.AdjustPadding(filterImage.Width, 0);
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
                       cellStyle, advancedBorderStyle, paintParts);
            if (!this.FilterEnabled || (paintParts & DataGridViewPaintParts.ContentBackground) == 0)
            {
                return;
            }
            // A very narrow column can leave the button with no width, because it is capped at
            // ContentBounds.Width - 3.
            if (dropDownButtonBounds.Width < 1 || dropDownButtonBounds.Height < 1)
            {
                return;
            }
            if (this._isFiltered)
            {
                graphics.DrawImage(filterImage,
                                   new Rectangle(cellBounds.Left + 3, (cellBounds.Height - filterImage.Height)/2,
                                                 filterImage.Width, filterImage.Height));
            }
            // When the menu is open the button gets a shaded background; otherwise it gets an
            // outline only while the pointer is over the cell.
            if (this.IsFilterShowing)
            {
                graphics.FillRectangle(
                    new SolidBrush(Color.FromArgb(239, 239, 239)),
                    dropDownButtonBounds);
            }
            else if (this._isMouseOver)
            {
                graphics.DrawRectangle(new Pen(Color.FromArgb(165, 205, 242)), dropDownButtonBounds);
            }
            // Draws a small downward triangle around the button centre. For bounds (100,2,15,20)
            // the centre is (107,12) and the points are (107,16), (104,12) and (111,12).
            graphics.FillPolygon(SystemBrushes.ControlText, new[]
            {
                new Point(dropDownButtonBounds.Left + (dropDownButtonBounds.Width)/2,
                          dropDownButtonBounds.Top + dropDownButtonBounds.Height/2 + 4),
                new Point(dropDownButtonBounds.Left + (dropDownButtonBounds.Width)/2 - 3,
                          dropDownButtonBounds.Top + dropDownButtonBounds.Height/2),
                new Point(dropDownButtonBounds.Left + (dropDownButtonBounds.Width)/2 + 4,
                          dropDownButtonBounds.Top + dropDownButtonBounds.Height/2)
            });
        }

        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // e.X is relative to the whole cell, but a first column that is partly scrolled off
            // gets a clipped display rectangle. Its hidden width is added back here and subtracted
            // again when the point is mapped to grid coordinates.
            Rectangle cellRect = this.DataGridView.GetCellDisplayRectangle(e.ColumnIndex, -1, false);
            int width = 0;
            if (this.DataGridView.FirstDisplayedScrollingColumnIndex == this.ColumnIndex)
            {
                width = this.DataGridView.FirstDisplayedScrollingColumnHiddenWidth;
            }
            if (this.OwningColumn.Resizable == DataGridViewTriState.True)
            {
                // On resizable columns, clicks within 6 px of either edge are ignored so the
                // column resize grip keeps working.
                if (cellRect.Width + width - e.X < 6 || e.X < 6)
                {
                    return;
                }
            }
            if (!IsFilterShowing && e.Button == MouseButtons.Left &&
                e.Button != MouseButtons.Right && this.FilterEnabled)
            {
                // Maps the click to grid coordinates. For example, cellRect.Left 0, hidden width
                // 30 and e.X 120 give grid x 90, which is then tested against the button.
                if (this.DropDownButtonBounds.Contains(e.X + cellRect.Left - width, e.Y + cellRect.Top))
                {
                    this.ShowDropDown();
                    return;
                }
            }
            // Any other click reaching this point, including a click on the button while the menu
            // is open, closes the menu.
            HideDropDown();
        }

        protected override void OnMouseEnter(int rowIndex)
        {
            base.OnMouseEnter(rowIndex);
            _isMouseOver = true;
        }

        protected override void OnMouseLeave(int rowIndex)
        {
            _isMouseOver = false;
            base.OnMouseLeave(rowIndex);
        }

        #endregion
        #region Events and Event Handlers

        private void ShowDropDown()
        {
            if (DropDown != null)
            {
                Rectangle rect = DataGridView.GetCellDisplayRectangle(this.ColumnIndex, -1, false);
                // Places the menu under the header with its right edge on the header's right edge
                // and its top 2 px above the header's bottom.
                DropDown.Show(this.DataGridView, rect.Right - DropDown.Size.Width, rect.Bottom - 2);
            }
        }

        /// <summary>
        /// Runs from the global hook while the menu is open; e.Location is treated as a screen
        /// point. A left click outside the menu and outside the button closes the menu. Button
        /// clicks are left to OnMouseDown so that one click is not handled twice.
        /// </summary>
        void OnMouseActivity(object sender, MouseEventArgs e)
        {
            if (_dropDown != null && e.Button == MouseButtons.Left)
            {
                if (!ChildContainsLocation(_dropDown, e.Location))
                {
                    if (!this.DropDownButtonBounds.Contains(this.DataGridView.PointToClient(e.Location)))
                    {
                        HideDropDown();
                    }
                }

            }

        }

        /// <summary>
        /// Tests the control and all of its descendants recursively and ORs the results together. A
        /// ComboBox whose list is dropped down also counts the area below it, DropDownHeight tall,
        /// because that list lies outside the ComboBox bounds.
        /// </summary>
        private bool ChildContainsLocation(Control ctrl, Point point)
        {
            bool res = ctrl.ClientRectangle.Contains(ctrl.PointToClient(point));
            foreach (Control child in ctrl.Controls)
            {
                res |= this.ChildContainsLocation(child, point);
                if (child is ComboBox && (child as ComboBox).DroppedDown)
                {
                    Rectangle dropdownChildRect =
                        new Rectangle(child.Left, child.Bottom, child.Width, (child as ComboBox).DropDownHeight);
                    res |= dropdownChildRect.Contains(ctrl.PointToClient(point));
                }
            }
            return res;
        }

        private void HideDropDown()
        {
            // Close raises Closed, and _dropDown_Closed then clears IsFilterShowing and stops the
            // hook.
            if (IsFilterShowing)
            {
                _dropDown.Close();
            }
        }



        #endregion
        #region Helpers

        /// <summary>
        /// Places the button at the bottom right of the display rectangle. realColumnBorderWidth is
        /// the top and bottom border plus the vertical padding. Example: size 100x23, borders 0 and
        /// 1, padding vertical 2 gives 3, so the height is 20. With cellRect (50,0,100,23) that
        /// gives y 23-20-1-1=1 and x 150-15-1=134, and the right padding becomes at least 18.
        /// </summary>
        private Rectangle CalculateDropDownButtonBounds()
        {
            int dropDownButtonHeight = this.Size.Height - 3;
            int dropDownButtonWidth = 15;
            Rectangle cellRect = this.DataGridView.GetCellDisplayRectangle(this.ColumnIndex, -1, false);
            Rectangle realBorderWidths =
                this.BorderWidths(
                    this.DataGridView.AdjustColumnHeaderBorderStyle(this.DataGridView.AdvancedColumnHeadersBorderStyle,
                                                                    new DataGridViewAdvancedBorderStyle(), false, false));
            int realColumnBorderWidth = realBorderWidths.Top + realBorderWidths.Height +
                                        this.InheritedStyle.Padding.Vertical;
            if (dropDownButtonWidth > this.ContentBounds.Width - 3)
            {
                dropDownButtonWidth = this.ContentBounds.Width - 3;
            }
            int y = cellRect.Bottom - dropDownButtonHeight - realColumnBorderWidth/2 - 1;
            int x = cellRect.Right - dropDownButtonWidth - realColumnBorderWidth/2;
            AdjustPadding(0, dropDownButtonWidth + realColumnBorderWidth);
            return new Rectangle(x, y, dropDownButtonWidth, dropDownButtonHeight);
        }

        /// <summary>
        /// A zero argument leaves that side unchanged. For the one-sided calls made in this class,
        /// the left side is set to exactly `left`. The right side is raised to `right` only when it
        /// is currently smaller: a current 5 with a target of 18 adds 13, and a current 20 is left
        /// as is.
        /// </summary>
        private void AdjustPadding(int left, int right)
        {
            int leftDiff = 0;
            if (left != 0)
            {
                leftDiff = left - this.Style.Padding.Left;
            }
            int rightDiff = 0;
            if (right != 0)
            {
                rightDiff = right - this.Style.Padding.Right;
            }
            if (rightDiff > 0 || leftDiff != 0)
            {
                Padding newPadding = new Padding(leftDiff, 0, rightDiff, 0);
                this.Style.Padding = Padding.Add(this.Style.Padding, newPadding);
            }
        }

        private void _dropDown_Opened(object sender, EventArgs e)
        {
            // The guard stops a second Opened event from starting the hook again or subscribing
            // twice.
            if (this.DataGridView == null || this.IsFilterShowing)
            {
                return;
            }
            // The state is set before the hook starts, so the shaded button is drawn as soon as
            // the menu appears.
            this.IsFilterShowing = true;
            this._uah.Start(true, false);
            this._uah.OnMouseActivity += OnMouseActivity;
        }

        private void _dropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            if (!this.IsFilterShowing)
            {
                return;
            }
            this.IsFilterShowing = false;
            // The handler is unsubscribed before the hook stops, so no stray mouse events reach it
            // after closing.
            this._uah.OnMouseActivity -= OnMouseActivity;
            this._uah.Stop(true, false, false);
        }

        #endregion
    }
}
