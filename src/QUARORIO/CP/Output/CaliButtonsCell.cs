using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Output
{
    /// <summary>
    /// Datagridview cell class for the datagridview buttons, the buttons are drawn at paint event
    /// </summary>
    public class CaliButtonsCell : DataGridViewTextBoxCell
    {
        #region Members

        /// <summary>
        /// Member to define if the start calibration button is show
        /// </summary>
        private bool _showStartCaliBtn;

        /// <summary>
        /// Member to define if the start auto calibration wizard button is show
        /// </summary>
        private bool _showStartAutoCaliWizardBtn;
        
        /// <summary>
        /// Member to define if the check calibration wizard button is show
        /// </summary>
        private bool _showCheckCaliBtn;
        
        /// <summary>
        /// Member to define if the start white linearization wizard button is show
        /// </summary>
        private bool _showStartWhiteLinBtn;

        /// <summary>
        /// Member to define if the calibration import button is show
        /// </summary>
        private bool _showCaliImportBtn;
        
        /// <summary>
        /// Member to define if the start calibration button is enabled
        /// </summary>
        private bool _isEnabledStartCaliBtn;

        /// <summary>
        /// Member to define if the start auto calibration wizard button is enabled
        /// </summary>
        private bool _isEnabledStartAutoCaliWizardBtn;
        
        /// <summary>
        /// Member to define if the check calibration wizard button is enabled
        /// </summary>
        private bool _isEnabledCheckCaliBtn;

        /// <summary>
        /// Member to define if the white linearization wizard button is enabled
        /// </summary>
        private bool _isEnabledStartWhiteLinBtn;
        
        /// <summary>
        /// Member to define if the calibration import button is enabled
        /// </summary>
        private bool _isEnabledCaliImportBtn;

        /// <summary>
        /// Member that holds the start calibration button rectangle area
        /// </summary>
        private Rectangle _startCaliBtnRect;
        
        /// <summary>
        /// Member that holds the start auto calibration wizard button rectangle area
        /// </summary>
        private Rectangle _startAutoCaliWizardBtnRect;
        
        /// <summary>
        /// Member that holds the check calibration wizard button rectangle area
        /// </summary>
        private Rectangle _checkCaliBtnRect;
        
        /// <summary>
        /// Member that holds the white linearization wizard button rectangle area
        /// </summary>
        private Rectangle _startWhiteLinBtnRect;
        
        /// <summary>
        /// Member that holds the import calibration file button rectangle area
        /// </summary>
        private Rectangle _caliImportBtnRect;

        /// <summary>
        /// Member that holds the datagridview cell location
        /// </summary>
        private Point _cellBoundsLocation;

        /// <summary>
        /// Member to indicate when the mouse is over the start calibration button
        /// </summary>
        private bool _startCaliBtnMouseOver;
        
        /// <summary>
        /// Member to indicate when the mouse is over the start auto calibration wizard button
        /// </summary>
        private bool _startAutoCaliBtnMouseOver;
        
        /// <summary>
        /// Member to indicate when the mouse is over the check calibration wizard button
        /// </summary>
        private bool _checkCaliBtnMouseOver;
        
        /// <summary>
        /// Member to indicate when the mouse is over the white linearization wizard button
        /// </summary>
        private bool _startWhiteLinBtnMouseOver; 
        
        /// <summary>
        /// Member to indicate when the mouse is over the import calibration button
        /// </summary>
        private bool _caliImportBtnMouseOver;

        /// <summary>
        /// Member to indicate if the start calibration button was clicked
        /// </summary>
        private bool _startCaliBtnPress;
        
        /// <summary>
        /// Member to indicate if the start auto calibration wizard button was clicked
        /// </summary>
        private bool _startAutoCaliBtnPress;

        /// <summary>
        /// Member to indicate if the check calibration wizard button was clicked
        /// </summary>
        private bool _startCheckCaliBtnPress;

        /// <summary>
        /// Member to indicate if the white linearization wizard button was clicked
        /// </summary>
        private bool _startWhiteLinBtnPress;
        
        /// <summary>
        /// Member to indicate if the import calibration wizard button was clicked
        /// </summary>
        private bool _startImportCaliBtnPress;

        /// <summary>
        /// Member that stores the last mouse location
        /// </summary>
        private Point _mouseLocation;

        #endregion

        #region Properties

        /// <summary>
        /// Property to define if the start calibration button is show
        /// </summary>
        public bool ShowStartCaliBtn
        {
            get { return _showStartCaliBtn; }
            set { _showStartCaliBtn = value; }
        }

        /// <summary>
        /// Property to define if the start auto calibration wizard button is show
        /// </summary>
        public bool ShowStartAutoCaliWizardBtn
        {
            get { return _showStartAutoCaliWizardBtn; }
            set { _showStartAutoCaliWizardBtn = value; }
        }
        
        /// <summary>
        /// Property to define if the check calibration wizard button is show
        /// </summary>
        public bool ShowCheckCaliBtn
        {
            get { return _showCheckCaliBtn; }
            set { _showCheckCaliBtn = value; }
        }

        /// <summary>
        /// Property to define if the start white linearization wizard button is show
        /// </summary>
        public bool ShowStartWhiteLinBtn
        {
            get { return _showStartWhiteLinBtn; }
            set { _showStartWhiteLinBtn = value; }
        }

        /// <summary>
        /// Property to define if the calibration import button is show
        /// </summary>
        public bool ShowCaliImportBtn
        {
            get { return _showCaliImportBtn; }
            set { _showCaliImportBtn = value; }
        }

        /// <summary>
        /// Property to define if the start calibration button is enabled
        /// </summary>
        public bool IsEnabledStartCaliBtn
        {
            get { return _isEnabledStartCaliBtn; }
            set { _isEnabledStartCaliBtn = value; }
        }

        /// <summary>
        /// Property to define if the start auto calibration wizard button is enabled
        /// </summary>
        public bool IsEnabledStartAutoCaliWizardBtn
        {
            get { return _isEnabledStartAutoCaliWizardBtn; }
            set 
            { 
                _isEnabledStartAutoCaliWizardBtn = value; 
            }
        }

        /// <summary>
        /// Property to define if the check calibration wizard button is enabled
        /// </summary>
        public bool IsEnabledCheckCaliBtn
        {
            get { return _isEnabledCheckCaliBtn; }
            set 
            { 
                _isEnabledCheckCaliBtn = value;
            }
        }

        /// <summary>
        /// Property to define if the white linearization wizard button is enabled
        /// </summary>
        public bool IsEnabledStartWhiteLinBtn
        {
            get { return _isEnabledStartWhiteLinBtn; }
            set { _isEnabledStartWhiteLinBtn = value; }
        }

        /// <summary>
        /// Property to define if the calibration import button is enabled
        /// </summary>
        public bool IsEnabledCaliImportBtn
        {
            get { return _isEnabledCaliImportBtn; }
            set { _isEnabledCaliImportBtn = value; }
        }

        /// <summary>
        /// Gets the type of the cell's value.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Type"/> of the cell's value.
        /// </returns>
        public override Type ValueType
        {
            get { return typeof(CaliButtonCellValueType); }
        }

        /// <summary>
        /// Gets the type of the hosted editing control.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Type"/> of the hosted editing control.
        /// </returns>
        public override Type EditType
        {
            get { return typeof(CaliButtonCellValueType); }
        }

        /// <summary>
        /// Gets the type of the formatted value.
        /// </summary>
        /// <returns>
        /// The <see cref="T:System.Type"/> of the formatted value associated with the cell.
        /// </returns>
        public override Type FormattedValueType
        {
            get { return typeof(CaliButtonCellValueType); }
        }

        /// <summary>
        /// Gets the calibration button cell value.
        /// </summary>
        /// <returns>
        /// The <see cref="CaliButtonCellValueType"/> value of the cell.
        /// </returns>
        public CaliButtonCellValueType CaliButtonCellValue
        {
            get
            {
               return this.Value as CaliButtonCellValueType;
            }
        }

        #endregion

        #region member variables

        /// <summary>
        /// member of the tooltip
        /// </summary>
        private ToolTip _toolTipBtns = 
            new ToolTip();
        /// <summary>
        /// member of the tooltip text of last drawn cell
        /// </summary>
        string _lastToolTipText = string.Empty;
        /// <summary>
        /// member of the tooltip text
        /// </summary>
        string _toolTipText = string.Empty;

        #endregion

        #region Constructors
        /// <summary>
        /// setting the tooltip not to fade
        /// </summary>
        public CaliButtonsCell()
        {             
            this._toolTipBtns.UseFading = false;
        }
        #endregion

        /// <summary>
        /// set the color on the calibvation overview calibration grid
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="clipBounds"></param>
        /// <param name="bounds"></param>
        /// <param name="cellStyle"></param>
        /// <param name="advancedBorderStyle"></param>
        protected override void PaintBorder(Graphics graphics, Rectangle clipBounds, Rectangle bounds,
                            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle)
        {
            //colorize the even rows
            if (this.RowIndex % 2 == 0)
            {
                // cellStyle is the style object passed in for this paint. Setting BackColor here,
                // before base.PaintBorder and before the background is painted, is what stripes
                // even rows.
                cellStyle.BackColor = ProductPalette.Current.GetColor(ProductColors.BlueLight);
                
            }

            //colorize the selected row border
            if (DataGridView.SelectedRows.Count > 0 && RowIndex == DataGridView.SelectedRows[0].Index)
            {
                // This sets GridColor on the whole grid, not only this cell. Every cell that
                // paints the selected row changes it again.
                DataGridView.GridColor = ProductPalette.Current.GetColor(ProductColors.ColumnHeader);
                advancedBorderStyle.Right =
                    DataGridViewAdvancedCellBorderStyle.Single;
                advancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.Single;
                advancedBorderStyle.Bottom = 
                    DataGridViewAdvancedCellBorderStyle.Single;
            }
            else
            {
                advancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.None;
            }

            base.PaintBorder(graphics, clipBounds, bounds, cellStyle, advancedBorderStyle);
        }

        /// <summary>
        /// Draws the cell.
        /// </summary>
        /// <param name="graphics">The <see cref="T:System.Drawing.Graphics"/> used to paint the <see cref="T:System.Windows.Forms.DataGridViewCell"/>.</param>
        /// <param name="clipBounds">A <see cref="T:System.Drawing.Rectangle"/> that represents the area of the <see cref="T:System.Windows.Forms.DataGridView"/> that needs to be repainted.</param>
        /// <param name="cellBounds">A <see cref="T:System.Drawing.Rectangle"/> that contains the bounds of the <see cref="T:System.Windows.Forms.DataGridViewCell"/> that is being painted.</param>
        /// <param name="rowIndex">The row index of the cell being painted.</param>
        /// <param name="elementState">A bitwise combination of <see cref="T:System.Windows.Forms.DataGridViewElementStates"/> values that specifies the state of the cell.</param>
        /// <param name="value">The data of the <see cref="T:System.Windows.Forms.DataGridViewCell"/> being painted.</param>
        /// <param name="formattedValue">The formatted data of the <see cref="T:System.Windows.Forms.DataGridViewCell"/> being painted.</param>
        /// <param name="errorText">An error message that is associated with the cell.</param>
        /// <param name="cellStyle">A <see cref="T:System.Windows.Forms.DataGridViewCellStyle"/> that contains formatting and style information about the cell.</param>
        /// <param name="advancedBorderStyle">A <see cref="T:System.Windows.Forms.DataGridViewAdvancedBorderStyle"/> that contains border styles for the cell that is being painted.</param>
        /// <param name="paintParts">A bitwise combination of <see cref="T:System.Windows.Forms.DataGridViewPaintParts"/> values that specifies which parts of the cell need to be painted.</param>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
                                      DataGridViewElementStates elementState, object value, object formattedValue,
                                      string errorText, DataGridViewCellStyle cellStyle,
                                      DataGridViewAdvancedBorderStyle advancedBorderStyle,
                                      DataGridViewPaintParts paintParts)
        {
            // Paint records where the cell is drawn; the mouse handlers add it to cell-relative
            // event coordinates so they can be compared with the button rectangles, which are
            // stored in grid coordinates. Until the first paint it is (0,0), so hit tests before
            // then use the wrong origin.
            _cellBoundsLocation = cellBounds.Location;

            int btnImageWidth = 23;

            // This forces every row this cell paints to 27 pixels, leaving room for the 23-pixel
            // buttons and their frame and shadow lines, which reach startPoint.Y+24 from a start
            // of Y+1.
            this.DataGridView.Rows[rowIndex].Height = 27;

            base.Paint(graphics, clipBounds, cellBounds, rowIndex,
                       elementState, value, formattedValue, errorText,
                       cellStyle, advancedBorderStyle, paintParts);

            // Buttons are right-aligned. The start point is 5 pixels inside the right edge, and
            // each shown button moves it 23 pixels left. The buttons are then drawn left to right
            // from there. With three shown buttons in a cell at X=100 and width 200, the first
            // button starts at 100+200-5-69 = 226.
            Point btnImageLocation = new Point(cellBounds.X + cellBounds.Width - 5, cellBounds.Y + 1);
            
            // This counting pass reads the show flags before SetProperties refreshes them from
            // Value. A change to the cell value therefore takes effect in the layout only on the
            // next paint, while the drawing below already uses the new flags. Moving SetProperties
            // above this block would change that timing.
            if (_showCaliImportBtn)
            {
                btnImageLocation.Offset(-btnImageWidth, 0);
            }
            if (_showCheckCaliBtn)
            {
                btnImageLocation.Offset(-btnImageWidth, 0);
            }
            if (_showStartAutoCaliWizardBtn)
            {
                btnImageLocation.Offset(-btnImageWidth, 0);
            }
            if (_showStartCaliBtn)
            {
                btnImageLocation.Offset(-btnImageWidth, 0);
            }
            if (_showStartWhiteLinBtn)
            {
                btnImageLocation.Offset(-btnImageWidth, 0);
            }

            // Only a CaliButtonCellValueType value updates the flags. For a null or other value,
            // the flags stay as set through the properties or as left by the last paint.
            CaliButtonCellValueType cellValue = this.Value as CaliButtonCellValueType;
            if (cellValue != null)
            {
                SetProperties(cellValue);
            }

            // The drawing order, from left to right, is import, white linearization, check, auto
            // wizard, start. It does not match the order used to count widths, but that pass only
            // adds widths, so the total width is the same.
            _startCaliBtnRect = _startAutoCaliWizardBtnRect = _checkCaliBtnRect = _startWhiteLinBtnRect = _caliImportBtnRect = Rectangle.Empty;
            if (_showCaliImportBtn)
            {
                // Hit rectangles are stored only for buttons that are shown. A hidden button has
                // Rectangle.Empty, which contains no point.
                _caliImportBtnRect = new Rectangle(btnImageLocation, new Size(btnImageWidth, 23));

                DrawCellContent(graphics, btnImageLocation, CPTools.Controls.Properties.Resources.ImportCaliFromFileIcon, _isEnabledCaliImportBtn, _caliImportBtnMouseOver, _startImportCaliBtnPress);

                btnImageLocation.Offset(btnImageWidth, 0);
            }

            if (_showStartWhiteLinBtn)
            {
                _startWhiteLinBtnRect = new Rectangle(btnImageLocation, new Size(btnImageWidth, 23));

                DrawCellContent(graphics, btnImageLocation, CPTools.Controls.Properties.Resources.StartWhiteLin, _isEnabledStartWhiteLinBtn, _startWhiteLinBtnMouseOver, _startWhiteLinBtnPress);

                btnImageLocation.Offset(btnImageWidth, 0);
            }

            if (_showCheckCaliBtn)
            {
                _checkCaliBtnRect = new Rectangle(btnImageLocation, new Size(btnImageWidth, 23));
                
                DrawCellContent(graphics, btnImageLocation, CPTools.Controls.Properties.Resources.CheckCali, _isEnabledCheckCaliBtn, _checkCaliBtnMouseOver, _startCheckCaliBtnPress);

                btnImageLocation.Offset(btnImageWidth, 0);
            }

            if (_showStartAutoCaliWizardBtn)
            {
                _startAutoCaliWizardBtnRect = new Rectangle(btnImageLocation,
                    new Size(btnImageWidth, 23));

                DrawCellContent(graphics, btnImageLocation, CPTools.Controls.Properties.Resources.StartAutoCaliWizard, _isEnabledStartAutoCaliWizardBtn, _startAutoCaliBtnMouseOver, _startAutoCaliBtnPress);

                btnImageLocation.Offset(btnImageWidth, 0);
            }

            if (_showStartCaliBtn)
            {
                _startCaliBtnRect = new Rectangle(btnImageLocation, new Size(btnImageWidth, 23));

                DrawCellContent(graphics, btnImageLocation, CPTools.Controls.Properties.Resources.StartCali, _isEnabledStartCaliBtn, _startCaliBtnMouseOver, _startCaliBtnPress);

                btnImageLocation.Offset(btnImageWidth, 0);
            }

            // This is the same selection test as in PaintBorder. The extra line at Right-2 marks
            // the right edge of the selected row over the drawn buttons.
            if (DataGridView.SelectedRows.Count > 0 && RowIndex == DataGridView.SelectedRows[0].Index)
            {
                using (Pen selectionBorderColorPen = new Pen(Color.FromArgb(96, 144, 190)))
                {
                    graphics.DrawLine(selectionBorderColorPen,
                        new Point(cellBounds.Right - 2, cellBounds.Y),
                        new Point(cellBounds.Right - 2, cellBounds.Y + cellBounds.Height));
                }
            }
        }

        #region Events

        /// <summary>
        /// Marks the enabled button under the mouse as pressed.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(DataGridViewCellMouseEventArgs e)
        {
            // These are cell-relative mouse coordinates moved into grid coordinates by using the
            // location saved at the last Paint.
            var mouseLocation = new Point(_cellBoundsLocation.X + e.Location.X, _cellBoundsLocation.Y + e.Location.Y);

            // Clearing all pressed flags first means a press outside any button, or on a disabled
            // one, leaves no button shown as pressed.
            _startCaliBtnPress = false;
            _startAutoCaliBtnPress = false;
            _startCheckCaliBtnPress = false;
            _startWhiteLinBtnPress = false;
            _startImportCaliBtnPress = false;
            
            // The grid's Tag holds one LastRegions shared by all cells of this type. The pressed
            // cell and the last hovered rectangle are tracked per grid, not per cell. Anything
            // else stored in Tag is replaced here.
            LastRegions lr = this.DataGridView.Tag as LastRegions;
            if (lr == null)
            {
                lr = new LastRegions();
            }

            lr.CellPressed = this;
            this.DataGridView.Tag = lr;

            // The tests run in a fixed order, and the first rectangle that contains the point
            // wins. Hidden buttons have empty rectangles and never take a hit.
            if (_startCaliBtnRect.Contains(mouseLocation))
            {
                if (_isEnabledStartCaliBtn)
                {
                    _startCaliBtnPress = true;
                }
            }
            else if (_startAutoCaliWizardBtnRect.Contains(mouseLocation))
            {
                if (_isEnabledStartAutoCaliWizardBtn)
                {
                    _startAutoCaliBtnPress = true;
                }
            }
            else if (_checkCaliBtnRect.Contains(mouseLocation))
            {
                if (_isEnabledCheckCaliBtn)
                {
                    _startCheckCaliBtnPress = true;
                }
            }
            else if (_startWhiteLinBtnRect.Contains(mouseLocation))
            {
                if (_isEnabledStartWhiteLinBtn)
                {
                    _startWhiteLinBtnPress = true;
                }
            }
            else if (_caliImportBtnRect.Contains(mouseLocation))
            {
                if (_isEnabledCaliImportBtn)
                {
                    _startImportCaliBtnPress = true;
                }
            }
        }

        /// <summary>
        /// Releasing the mouse clears every pressed flag. The click itself is handled in
        /// OnMouseClick, which does not read these flags.
        /// </summary>
        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            _startCaliBtnPress = false;
            _startAutoCaliBtnPress = false;
            _startCheckCaliBtnPress = false;
            _startWhiteLinBtnPress = false;
            _startImportCaliBtnPress = false;

            base.OnMouseUp(e);
        }

        /// <summary>
        /// Handles the mouse click event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            var mouseLocation = new Point(_cellBoundsLocation.X + e.Location.X, _cellBoundsLocation.Y + e.Location.Y);
            CalibrationEventArgs evnArgs = null;
            
            if (_startCaliBtnRect.Contains(mouseLocation))
            {
                if (_isEnabledStartCaliBtn)
                {
                    // The event reports the row and column from the mouse event, so the handler
                    // can find the row's data.
                    evnArgs = new CalibrationEventArgs(CalibrationEventType.Calibrate, e.RowIndex, e.ColumnIndex);
                }
            }
            else if (_startAutoCaliWizardBtnRect.Contains(mouseLocation))
            {
                if (_isEnabledStartAutoCaliWizardBtn)
                {
                    evnArgs = new CalibrationEventArgs(CalibrationEventType.AutoCaliWizard, e.RowIndex, e.ColumnIndex);
                }
            }
            else if (_checkCaliBtnRect.Contains(mouseLocation))
            {
                if (_isEnabledCheckCaliBtn)
                {
                    evnArgs = new CalibrationEventArgs(CalibrationEventType.CheckCali, e.RowIndex, e.ColumnIndex);
                }
            }
            else if (_startWhiteLinBtnRect.Contains(mouseLocation))
            {
                if (_isEnabledStartWhiteLinBtn)
                {
                    evnArgs = new CalibrationEventArgs(CalibrationEventType.WhiteLin, e.RowIndex, e.ColumnIndex);
                }
            }
            else if (_caliImportBtnRect.Contains(mouseLocation))
            {
                if (_isEnabledCaliImportBtn)
                {
                    evnArgs = new CalibrationEventArgs(CalibrationEventType.CaliImport, e.RowIndex, e.ColumnIndex);
                }
            }
           
            // No action is raised unless the cell value is a CaliButtonCellValueType, because the
            // callback is on the value object.
            if (CaliButtonCellValue != null && evnArgs != null)
            {
                CaliButtonCellValue.OnCaliButonAction(this, evnArgs);
            }
        }

        /// <summary>
        /// handled the mouse leave event
        /// </summary>
        /// <param name="rowIndex"></param>
        protected override void OnMouseLeave(int rowIndex)
        {
            _startCaliBtnMouseOver = false;
            _startAutoCaliBtnMouseOver = false;
            _caliImportBtnMouseOver = false;
            _checkCaliBtnMouseOver = false;
            _startWhiteLinBtnMouseOver = false;
            
            LastRegions lr = this.DataGridView.Tag as LastRegions;
            // A Rectangle.Empty region means nothing is highlighted, so there is nothing to
            // repaint.
            if (lr != null && lr.LastRegionOfMouseLocation != Rectangle.Empty)
            {
                this.DataGridView.Invalidate(lr.LastRegionOfMouseLocation);
            }

            _toolTipText = string.Empty;
            // The tooltip is shown and hidden on DataGridView.Parent, not the grid, so the
            // position passed to Show is in grid coordinates applied to the parent control.
            _toolTipBtns.Hide(DataGridView.Parent);
        }

        /// <summary>
        /// Handles the mouse enter.
        /// </summary>
        /// <param name="rowIndex">Index of the row.</param>
        protected override void OnMouseEnter(int rowIndex)
        {
            // Entering a cell repaints any highlight left by another cell that shares the grid's
            // LastRegions, because that cell's leave may not have cleared it.
            LastRegions lr = this.DataGridView.Tag as LastRegions;
            if (lr != null && lr.LastRegionOfMouseLocation != Rectangle.Empty)
            {
                this.DataGridView.Invalidate(lr.LastRegionOfMouseLocation);
            }
            _toolTipText = string.Empty;
            
        }

        /// <summary>
        /// Handles the mouse move.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            // The last hovered rectangle and its refreshed flag are read from the grid-wide
            // LastRegions and written back at the end. Every path must leave the local copies
            // correct.
            _mouseLocation = new Point(_cellBoundsLocation.X + e.Location.X, _cellBoundsLocation.Y + e.Location.Y);
            Rectangle lastRegionOfMouseLocation = Rectangle.Empty;
            bool lastRegionOfMouseLocationRefreshed = false;
            
            LastRegions lr = this.DataGridView.Tag as LastRegions;
            if (lr != null)
            {
                lastRegionOfMouseLocationRefreshed = lr.LastRegionOfMouseLocationRefreshed;
                lastRegionOfMouseLocation = lr.LastRegionOfMouseLocation;
            }

            // Exactly one hover flag is set per hit branch. The work below runs only when the
            // pointer moves into a different rectangle, so moving within one button does not
            // repaint it again or reopen the tooltip.
            if (_startCaliBtnRect.Contains(_mouseLocation))
            {
                _startCaliBtnMouseOver = true;
                _startAutoCaliBtnMouseOver = false;
                _caliImportBtnMouseOver = false;
                _checkCaliBtnMouseOver = false;
                _startWhiteLinBtnMouseOver = false;
   
                if (lastRegionOfMouseLocation != _startCaliBtnRect)
                {
                    if (lastRegionOfMouseLocation != Rectangle.Empty)
                    {
                        // This repaints the previous button to remove its highlight before the new
                        // one is highlighted.
                        this.DataGridView.Invalidate(lastRegionOfMouseLocation);  
                    }
                        lastRegionOfMouseLocation = _startCaliBtnRect;
                        // Marking the region as not refreshed lets the no-hit branch repaint it
                        // once when the pointer leaves all buttons.
                        lastRegionOfMouseLocationRefreshed = false;
                        this.DataGridView.Invalidate(_startCaliBtnRect);

                    _toolTipText = Localized.Resources.Properties.Resources.Calibrate;

                    if (this._isEnabledStartCaliBtn)
                    {
                        // The tooltip appears 30 pixels to the right of the pointer for 3000 ms,
                        // only for enabled buttons. Disabled buttons hide any tooltip still
                        // showing.
                        this._toolTipBtns.Show(this._toolTipText, DataGridView.Parent,
                        new Point(_mouseLocation.X + 30, _mouseLocation.Y), 3000);
                    }
                    else
                    {
                        _toolTipBtns.Hide(DataGridView.Parent);
                    }
                }
            }
            else if (_startAutoCaliWizardBtnRect.Contains(_mouseLocation))
            {
                _startCaliBtnMouseOver = false;
                _startAutoCaliBtnMouseOver = true;
                _caliImportBtnMouseOver = false;
                _checkCaliBtnMouseOver = false;
                _startWhiteLinBtnMouseOver = false;

                if (lastRegionOfMouseLocation != _startAutoCaliWizardBtnRect)
                {
                    if (lastRegionOfMouseLocation != Rectangle.Empty)
                        this.DataGridView.Invalidate(lastRegionOfMouseLocation);
                    lastRegionOfMouseLocation = _startAutoCaliWizardBtnRect;
                    lastRegionOfMouseLocationRefreshed = false;
                    this.DataGridView.Invalidate(_startAutoCaliWizardBtnRect);

                    _toolTipText = Localized.Resources.Properties.Resources.AutoCalibrationWizard1;
                    if (this._isEnabledStartAutoCaliWizardBtn)
                    {
                        this._toolTipBtns.Show(this._toolTipText, DataGridView.Parent,
                            new Point(_mouseLocation.X + 30, _mouseLocation.Y), 3000);
                    }
                    else
                    {
                        _toolTipBtns.Hide(DataGridView.Parent);
                    }
                }
            }
            else if (_checkCaliBtnRect.Contains(_mouseLocation))
            {
                _startCaliBtnMouseOver = false;
                _startAutoCaliBtnMouseOver = false;
                _caliImportBtnMouseOver = false;
                _checkCaliBtnMouseOver = true;
                _startWhiteLinBtnMouseOver = false;

                if (lastRegionOfMouseLocation != _checkCaliBtnRect)
                {
                    if (lastRegionOfMouseLocation != Rectangle.Empty)
                        this.DataGridView.Invalidate(lastRegionOfMouseLocation);
                    lastRegionOfMouseLocation = _checkCaliBtnRect;
                    lastRegionOfMouseLocationRefreshed = false;
                    this.DataGridView.Invalidate(_checkCaliBtnRect);

                    _toolTipText = Localized.Resources.Properties.Resources.CheckCalibration;
                    if (this._isEnabledCheckCaliBtn)
                    {
                        this._toolTipBtns.Show(this._toolTipText, DataGridView.Parent,
                            new Point(_mouseLocation.X + 30, _mouseLocation.Y), 3000);
                    }
                    else
                    {
                        _toolTipBtns.Hide(DataGridView.Parent);
                    }
                }
            }
            else if (_startWhiteLinBtnRect.Contains(_mouseLocation))
            {
                _startCaliBtnMouseOver = false;
                _startAutoCaliBtnMouseOver = false;
                _caliImportBtnMouseOver = false;
                _checkCaliBtnMouseOver = false;
                _startWhiteLinBtnMouseOver = true;

                if (lastRegionOfMouseLocation != _startWhiteLinBtnRect)
                {
                    if (lastRegionOfMouseLocation != Rectangle.Empty)
                        this.DataGridView.Invalidate(lastRegionOfMouseLocation);
                    lastRegionOfMouseLocation = _startWhiteLinBtnRect;
                    lastRegionOfMouseLocationRefreshed = false;
                    this.DataGridView.Invalidate(_startWhiteLinBtnRect);

                    _toolTipText = Localized.Resources.Properties.Resources.OutputPage_WhiteLinWizard_Tooltip;
                   
                    // Unlike the first three buttons, a disabled white linearization or import
                    // button leaves an earlier tooltip showing instead of hiding it.
                    if (this._isEnabledStartWhiteLinBtn)
                    {
                        this._toolTipBtns.Show(this._toolTipText, DataGridView.Parent,
                        new Point(_mouseLocation.X + 30, _mouseLocation.Y), 3000);
                    }
                }
            }
            else if (_caliImportBtnRect.Contains(_mouseLocation))
            {
                _startCaliBtnMouseOver = false;
                _startAutoCaliBtnMouseOver = false;
                _caliImportBtnMouseOver = true;
                _checkCaliBtnMouseOver = false;
                _startWhiteLinBtnMouseOver = false;

                if (lastRegionOfMouseLocation != _caliImportBtnRect)
                {
                    if (lastRegionOfMouseLocation != Rectangle.Empty)
                        this.DataGridView.Invalidate(lastRegionOfMouseLocation);
                    lastRegionOfMouseLocation = _caliImportBtnRect;
                    lastRegionOfMouseLocationRefreshed = false;
                    this.DataGridView.Invalidate(_caliImportBtnRect);

                    _toolTipText = Localized.Resources.Properties.Resources.ImportCaliFromFileUIText;
                    
                    if (this._isEnabledCaliImportBtn)
                    {
                        this._toolTipBtns.Show(this._toolTipText, DataGridView.Parent,
                            new Point(_mouseLocation.X + 30, _mouseLocation.Y), 3000);
                    }
                }
            }
            else
            {
                _startCaliBtnMouseOver = false;
                _startAutoCaliBtnMouseOver = false;
                _caliImportBtnMouseOver = false;
                _checkCaliBtnMouseOver = false;
                _startWhiteLinBtnMouseOver = false;

                // Leaving all buttons repaints the last highlight once. After that the region is
                // cleared, so later moves over empty cell space do no work.
                if (!lastRegionOfMouseLocationRefreshed && lastRegionOfMouseLocation != Rectangle.Empty)
                {
                    this.DataGridView.Invalidate(lastRegionOfMouseLocation);
                    lastRegionOfMouseLocationRefreshed = true;
                    lastRegionOfMouseLocation = Rectangle.Empty;
                }
                _toolTipText = string.Empty;
            }

            // The grid may not have a LastRegions yet when the first move happens over empty
            // space. One is created here so the state persists.
            if (lr == null)
            {
                lr = new LastRegions();
            }
            lr.LastRegionOfMouseLocation = lastRegionOfMouseLocation;
            lr.LastRegionOfMouseLocationRefreshed = lastRegionOfMouseLocationRefreshed;
            this.DataGridView.Tag = lr;
        }

        
       #endregion
       
        /// <summary>
        /// Disposes of the resources (other than memory) used by the <see cref="T:System.Windows.Forms.DataGridViewCell"/>.
        /// </summary>
        /// <param name="disposing">If true, releases the managed and unmanaged resources; otherwise, releases only the unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The tooltip component belongs to this cell and is released only on a disposing call.
            if (disposing)
            {
                _toolTipBtns.RemoveAll();
                _toolTipBtns.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the calibration buttons properties
        /// </summary>
        /// <param name="cellValue"></param>
        private void SetProperties(CaliButtonCellValueType cellValue)
        {
            // This copies all show and enabled flags from the value and overwrites anything set
            // through the public properties.
            _showCaliImportBtn = cellValue.ShowCaliImportBtn;
            _showCheckCaliBtn = cellValue.ShowCheckCaliBtn;
            _showStartAutoCaliWizardBtn = cellValue.ShowStartAutoCaliWizardBtn;
            _showStartCaliBtn = cellValue.ShowStartCaliBtn;
            _showStartWhiteLinBtn = cellValue.ShowStartWhiteLinBtn;

            _isEnabledCaliImportBtn = cellValue.IsEnabledCaliImportBtn;
            _isEnabledCheckCaliBtn = cellValue.IsEnabledCheckCaliBtn;
            _isEnabledStartAutoCaliWizardBtn = cellValue.IsEnabledStartAutoCaliWizardBtn;
            _isEnabledStartCaliBtn = cellValue.IsEnabledStartCaliBtn;
            _isEnabledStartWhiteLinBtn = cellValue.IsEnabledStartWhiteLinBtn;
        }

        /// <summary>
        /// This draws one button: the background for its state, the centred icon, then the frame.
        /// startPoint is the left edge of the 23-pixel slot. The fill starts 2 pixels in and is
        /// 21x23, while the frame is 24x22 from startPoint. The parts are not the same size.
        /// </summary>
        public void DrawCellContent(Graphics g, Point startPoint, Image image, bool isButtonEnabled, bool mouseOver, bool btnPressed)
        {
            int leftOffsett = 2;
            Rectangle btnRect = new Rectangle(startPoint.X + leftOffsett, startPoint.Y + 1, 21, 23);

            if (ProductPalette.Current.UseFlatButtons)
            {
                // With flat buttons, hover and pressed share one colour, and a disabled button
                // never shows hover. The state is picked in the order active, disabled, normal.
                if (isButtonEnabled && (mouseOver || btnPressed))
                {
                    using (var mouseOverColorBrush = new SolidBrush(
                        ProductPalette.Current.GetColor(ProductColors.ButtonMouseOver)))
                    {
                        g.FillRectangle(mouseOverColorBrush, btnRect);
                    }
                }
                else if (!isButtonEnabled)
                {
                    using (var disabledColorBrush = new SolidBrush(
                        ProductPalette.Current.GetColor(ProductColors.ButtonDisabled)))
                    {
                        g.FillRectangle(disabledColorBrush, btnRect);
                    }
                }
                else
                {
                    using (var enabledColorBrush = new SolidBrush(
                        ProductPalette.Current.GetColor(ProductColors.ButtonEnabled)))
                    {
                        g.FillRectangle(enabledColorBrush, btnRect);
                    }
                }
            }
            else
            {
                // Gradient buttons use a vertical blend. The factors go angle, 0, 0, angle at
                // positions 0, 0.18, 0.82, 1, so the top and bottom edges lean toward the bottom
                // colour and the middle 64% stays the top colour. Hover raises angle from 0.5 to
                // 0.75.
                Color upColor = ProductPalette.Current.GetColor(ProductColors.GradientBlue), downColor = Color.White;
                float angle =  0.5f;
                if (isButtonEnabled && (mouseOver || btnPressed))
                {

                    upColor = Color.FromArgb(255, 236, 242, 247);
                    downColor = Color.FromArgb(255, 192, 192, 192);
                    angle = 0.75f; 
                }

                // A solid fill first, so the whole rectangle is covered even where the gradient
                // brush's edges would leave gaps.
                using (var mouseOverColorBrush = new SolidBrush(
                        upColor))
                {
                    g.FillRectangle(mouseOverColorBrush, btnRect);
                }
                
                float[] relativeIntensities = { angle, 0.0f, 0.0f, angle };
                float[] relativePositions = { 0.0f, 0.18f, 0.82f, 1.0f };

                Blend blend = new Blend(4); // blending with 4 points
                blend.Factors = relativeIntensities;
                blend.Positions = relativePositions;

                using (var lgb = new System.Drawing.Drawing2D.LinearGradientBrush(
                        btnRect,
                        upColor, // color on top
                        downColor, // color on bottom
                        System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    lgb.Blend = blend;
                    g.FillRectangle(lgb, btnRect);
                }

                if (!isButtonEnabled)
                {
                    // A semi-transparent grey wash over the gradient greys out a disabled button
                    // while the icon stays visible. The icon is drawn after this, so it is not
                    // washed.
                    SolidBrush disabledColorBrush = new SolidBrush(Color.FromArgb(150, Color.LightGray));

                    g.FillRectangle(disabledColorBrush, btnRect);
                    disabledColorBrush.Dispose();
                }
            }

            // The icon is centred on the fill rectangle at its natural size. Icons larger than
            // 21x23 spill past the fill.
            int textboxMiddlePointX = btnRect.Left + btnRect.Width / 2;
            int textboxMiddlePointY = btnRect.Top + btnRect.Height / 2;

            Rectangle imageRect = new Rectangle(0, 0, image.Width, image.Height);

            imageRect.Y = textboxMiddlePointY - image.Height / 2;
            imageRect.X = textboxMiddlePointX - image.Width / 2;
            g.DrawImage(image, imageRect);

            if (ProductPalette.Current.UseFlatButtons)
            {
                using (var borderPen = new 
                    Pen(ProductPalette.Current.GetColor(ProductColors.ButtonFrameBorder)))
                {
                    g.DrawRectangle(borderPen, 
                        new Rectangle(startPoint, new Size(24, 22)));
                }
            }
            else
            {
                //outer frame
                using (var borderPen = new Pen(Color.FromArgb(136, 155, 172)))
                {
                    g.DrawRectangle(borderPen, 
                        new Rectangle(startPoint, new Size(24, 22)));
                }
                //shadow
                using (var shadowPen = new Pen(Color.FromArgb(224, 233, 242)))
                {
                    // The raised look comes from a light inner left edge and dark bottom and right
                    // lines, with a light shadow one pixel further out. The shadow reaches
                    // startPoint.Y+24 and X+26, so it overlaps into the next slot's first pixels.
                    g.DrawLine(shadowPen,
                             new Point(startPoint.X + 1, startPoint.Y + 1),
                             new Point(startPoint.X + 1, startPoint.Y + 21));
                }

                using (var borderPen = new Pen(Color.FromArgb(124, 140, 156)))
                {
                    g.DrawLine(borderPen,
                           new Point(startPoint.X + 1, startPoint.Y + 23),
                           new Point(startPoint.X + 25, startPoint.Y + 23));

                    g.DrawLine(borderPen,
                             new Point(startPoint.X + 25, startPoint.Y + 23),
                             new Point(startPoint.X + 25, startPoint.Y + 1));

                    g.DrawLine(borderPen,
                             new Point(startPoint.X + 23, startPoint.Y + 1),
                             new Point(startPoint.X + 23, startPoint.Y + 21));
                }

                using (var shadowPen = new Pen(Color.FromArgb(224, 233, 242)))
                {
                    g.DrawLine(shadowPen,
                             new Point(startPoint.X + 1, startPoint.Y + 24),
                             new Point(startPoint.X + 26, startPoint.Y + 24));

                    g.DrawLine(shadowPen,
                             new Point(startPoint.X + 26, startPoint.Y + 24),
                             new Point(startPoint.X + 26, startPoint.Y + 1));
                }
            }
        }
    }


    /// <summary>
    /// A text cell with the same row striping and selection borders as the button cell. It also
    /// shows its value as a tooltip.
    /// </summary>
    public class DateTimeCell : DataGridViewTextBoxCell
    {

        /// <summary>
        /// set the color on the calibvation overview calibration grid
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="clipBounds"></param>
        /// <param name="bounds"></param>
        /// <param name="cellStyle"></param>
        /// <param name="advancedBorderStyle"></param>
        protected override void PaintBorder(Graphics graphics, Rectangle clipBounds, Rectangle bounds,
                            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle)
        {
            //colorize the even rows
            if (this.RowIndex % 2 == 0)
            {
                cellStyle.BackColor = ProductPalette.Current.GetColor(ProductColors.BlueLight);

            }

            if (DataGridView.SelectedRows.Count > 0 && RowIndex == DataGridView.SelectedRows[0].Index)
            {
                DataGridView.GridColor = ProductPalette.Current.GetColor(ProductColors.ColumnHeader);
                // Selected rows draw this cell's text in a fixed blue instead of the style's usual
                // selection colour.
                cellStyle.SelectionForeColor = Color.FromArgb(0, 70, 185);

                // Only top and bottom borders are drawn here. Side borders are left to the button
                // cell, so the selected row reads as one outlined band.
                advancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.Single;
                advancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.Single;
            }
            else
            {
                advancedBorderStyle.Right = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Left = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Top = DataGridViewAdvancedCellBorderStyle.None;
                advancedBorderStyle.Bottom = DataGridViewAdvancedCellBorderStyle.None;
            }

            base.PaintBorder(graphics, clipBounds, bounds, cellStyle, advancedBorderStyle);
        }

        protected override object GetValue(int rowIndex)
        {
            // Every value read also sets the tooltip to the value's ToString. A null value keeps
            // the previous tooltip text.
            object dateTime = base.GetValue(rowIndex);
            if (dateTime != null)
            {
                this.ToolTipText = dateTime.ToString();
            }
            return dateTime;
        }
    }

    /// <summary>
    /// This is the per-grid state stored in DataGridView.Tag, shared by all button cells in that
    /// grid: the last highlighted button rectangle in grid coordinates, whether it has been
    /// repainted, and the last cell that got a mouse down.
    /// </summary>
    public class LastRegions
    {
        /// <summary>
        /// the last mouse region
        /// </summary>
        public Rectangle LastRegionOfMouseLocation;
        /// <summary>
        /// true if refreshed
        /// </summary>
        public bool LastRegionOfMouseLocationRefreshed;
        /// <summary>
        /// last cell with pressed buttons
        /// </summary>
        public CaliButtonsCell CellPressed;
    }
 }
