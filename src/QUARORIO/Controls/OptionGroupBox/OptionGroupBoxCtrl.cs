/*
 * Renders a collapsible group box with a painted header band and an embedded grid of option check
 * boxes. Items are laid out row-major, so a list index maps to a column and row through the column
 * count. The property setters store a value, push it to the grid where the grid needs it, and then
 * rebuild through ResetDataGrid or ResetControl. ResetControl runs ResetRows, ResetColumns and
 * ResetColapseExpand in that order, and the last of these sets the control's height for the
 * expanded or collapsed state. The header is drawn by OnPaintBackground and the Paint handler, and
 * header clicks toggle the expanded state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace QUARORIO.Controls.OptionGroupBox
{
    public class OptionGroupBoxCtrl : UserControl
    {
        #region Public events
        /// <summary>
        /// Raised when a header click toggles the collapse/expand image, and again when the grid's
        /// selection changes, where the grid's own event args are passed on.
        /// </summary>
        public event EventHandler<EventArgs> OnSelectionChanged;
        /// <summary>
        /// Raised after the grid reports a check box change, once the header has been invalidated
        /// so the selected count can be redrawn.
        /// </summary>
        public event EventHandler<EventArgs> OnCheckStateChanged;

        #endregion

        #region Private Attributes 
        //attributes of the data grid
        private int _numberOfRows;
        /// <summary>
        /// Every index-to-position conversion divides by this value, so it has to be at least 1
        /// whenever any of those conversions run.
        /// </summary>
        private int _numberOfColumns;
        private int _rowHeight;
        private Color _rowRegularColor;
        private Color _rowAlternateColor;
        /// <summary>
        /// Pushed to the grid by SetDataGridView only when boxes are hidden, that is, when the grid
        /// is in cell-select mode.
        /// </summary>
        Color mSelectedCellColor;
        /// <summary>
        /// When true the grid uses row-header selection, and the header count reports checked
        /// items. When false the grid uses cell selection, the selected-cell getters become active,
        /// and the header reports the number of items instead.
        /// </summary>
        private bool mShowBoxes;

        //attributes of the header
        private Image _headerImage;
        private Image _expandImage;
        private Image _collapseImage;
        private String _headerText;
        private Color _headerBackgroundColor;
        private Font _headerTextFont;
        private Color _headerTextColor;
        /// <summary>
        /// Recomputed on every paint by DrawHeaderTextForNumberOfSelected, so any value assigned
        /// here is only a starting value.
        /// </summary>
        private String _headerTextOfNumberSelected;
        private Font _headerTextFontOfNumberSelected;
        private Color _headerTextColorOfNumberSelected;
        private int _headerHeight;
        private Point _headerImageLocation;
        private Point _headerTextLocation;
        /// <summary>
        /// Horizontal gap in pixels between the header text and the count text. HeaderHeight resets
        /// it to a third of the header height.
        /// </summary>
        private int _headerTextOfNumberSelectedDistance;
        private bool _headerShowNumberSelected;
        /// <summary>
        /// Top-left corner of the collapse/expand image. It is also the origin of the click
        /// hit-test in OptionGroupBoxCtrl_MouseDown.
        /// </summary>
        private Point _headerCollapseExpandImageLocation;
        /// <summary>
        /// True means expanded with the grid visible. False means collapsed to the header height
        /// only. Expanded exposes this field.
        /// </summary>
        private bool _isChecked;

        //attributes of the check box
        private int _sizeOfCheckBoxInCell;
        private int _locationOfCheckBoxInCell;
        private int _locationOfTextCell;

        //attributes of the border
        private int _borderWidth;
        private Color _borderColor;

        //attributes of the control
        private Color _backColor;

        /// <summary>
        /// Dispose checks this container for null before it disposes the two header fonts.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The grid holds the check box list and the rows and columns. This control keeps the
        /// counts and the geometry around it.
        /// </summary>
        private OptionGroupBoxTable dgvCheckBoxes;
        #endregion

        #region Public Attributes

        #region Rows And Columns
        [System.ComponentModel.Category("Rows And columns")]
        public bool ShowBoxes
        {
            get { return mShowBoxes; }
            // Switching the mode rebuilds the whole grid, because SetDataGridView picks the
            // selection mode and pushes ShowBoxes to the grid from this flag.
            set 
            {
                mShowBoxes = value;
                ResetDataGrid();
            }
        }

        #endregion

        #region Border
        [System.ComponentModel.Category("Border")]
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                // The border color is read only in OnPaintBackground, so ResetControl ends with
                // Invalidate to repaint the border.
                ResetControl();
            }
        }
        #endregion

        #region Rows And Columns

        [System.ComponentModel.Category("Rows And columns")]
        public int RowHeight
        {
            get { return _rowHeight; }
            set
            {
                // The row template only shapes rows added after this change. ResetDataGrid then
                // adds rows through MakeRowAndColumn.
                _rowHeight = value;
                dgvCheckBoxes.RowTemplate.Height = value;
                // With a 21 header, a border of 2 and 3 rows of 21, the height is 21 + 2 + 63 =
                // 86. Only the bottom border width is counted, because the grid sits directly
                // under the header.
                Height = _headerHeight + _borderWidth + _numberOfRows * _rowHeight;
                ResetDataGrid();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public ICollection<IOptionCheckBox> CheckBoxList
        {
            get 
            {
                // A new list is built from the grid's list, so adding to or removing from the
                // result does not change the control. The elements themselves are the same objects
                // the grid holds.
                return new List<IOptionCheckBox>(dgvCheckBoxes.CheckBoxList);
            }
        }

        #endregion

        #region Control

        [System.ComponentModel.Browsable(false)]
        public override Color BackColor
        {
            // The value is kept only in this field and never passed to the base control. Painting
            // uses the header and border colors instead.
            get { return _backColor; }
            set { _backColor = value; }
        }
        
        [System.ComponentModel.Browsable(false)]
        public override Font Font
        {
            get
            {
                return base.Font;;
            }
            set
            {
                base.Font = value;
            }
        }

        #endregion

        #region Cells

        [System.ComponentModel.Category("Cells")]
        public int LocationOfCheckBoxInCell
        {
            get { return _locationOfCheckBoxInCell; }
            set 
            {
                _locationOfCheckBoxInCell = value;
                // The offset is handed to the grid, which draws the boxes. ResetControl then
                // repaints with the new offset.
                dgvCheckBoxes.LocationOfCheckBox = value;
                ResetControl();
            }
        }
        
        [System.ComponentModel.Category("Cells")]
        public int LocationOfTextCell
        {
            get { return _locationOfTextCell; }
            set 
            {
                _locationOfTextCell = value;
                dgvCheckBoxes.LocationOfTextCell = value;
                ResetControl();
            }
        }

        #endregion

        #region Border

        [System.ComponentModel.Category("Border")]
        public int BorderWidth
        {
            get { return _borderWidth; }
            set 
            {
                _borderWidth = value;
                // Changing the border moves and resizes the grid, which SetDataGridView places
                // inside the border. It also changes the total height, which is why Height is
                // recomputed first.
                Height = _headerHeight + _borderWidth + _numberOfRows * _rowHeight;
                SetDataGridView();
                ResetControl();
            }
        }

        #endregion

        #region Rows and Columns

        [System.ComponentModel.Category("Rows And columns")]
        public int NumberOfRows
        {
            get { return _numberOfRows; }
            set 
            {
                _numberOfRows = value;
                // Height is set before SetDataGridView because the grid's height is derived from
                // the control's height. ResetRows then adds or trims grid rows to match.
                Height = _headerHeight + _borderWidth + _numberOfRows * _rowHeight;
                SetDataGridView();
                ResetRows();
            }
        }
        
        [System.ComponentModel.Category("Rows And columns")]
        public int NumberOfColumns
        {
            get { return _numberOfColumns; }
            set 
            {
                _numberOfColumns = value;
                // ResetDataGrid rebuilds the columns and re-lays out the rows. The invalidations
                // on both sides force the grid to repaint before and after the column count
                // changes.
                dgvCheckBoxes.Invalidate();
                ResetDataGrid();
                dgvCheckBoxes.Invalidate();
            }
        }

        [System.ComponentModel.Category("Rows And columns")]
        public Color RowRegularColor
        {
            get { return _rowRegularColor; }
            set 
            {
                dgvCheckBoxes.RegularBackcolor = value;
                _rowRegularColor = value;
                ResetDataGrid();
            }
        }

        [System.ComponentModel.Category("Rows And columns")]
        public Color SelectedBackColor
        {
            get { return mSelectedCellColor; }
            set 
            {
                mSelectedCellColor = value;
                dgvCheckBoxes.SelectedBackColor = value;
                ResetDataGrid();
            }
        }

        [System.ComponentModel.Category("Rows And columns")]
        public Color RowAlternateColor
        {
            get { return _rowAlternateColor; }
            set 
            {
                dgvCheckBoxes.AlternatingBackcolor = value;
                // The grid background is also set to the alternate color, so any area below the
                // last row matches the alternate row color.
                dgvCheckBoxes.BackgroundColor = value;
                _rowAlternateColor = value;
                ResetDataGrid();
            }
        }

        #endregion

        #region Header

        [System.ComponentModel.Category("Header")]
        public Image HeaderImage
        {
            get { return _headerImage; }
            set 
            {
                _headerImage = value;
                // An image taller than the header is drawn scaled to a header-height square, so
                // the text starts one header height after the image's X. Otherwise the text starts
                // after the image's own width.
                if (value != null)
                {
                    if (_headerImage.Height > _headerHeight)
                    {
                        _headerTextLocation.X = _headerImageLocation.X + _headerHeight;
                    }
                    else
                    {
                        _headerTextLocation.X = _headerImageLocation.X + _headerImage.Width;
                    }
                }
                else
                {
                    // With no image, the text returns to its default location.
                    _headerTextLocation = QuarorioControlConstants.OptionGroupBoxLocationHeaderText;
                }
                Invalidate();
                ResetControl();
            }
        }

        [System.ComponentModel.Category("Header")]
        public String HeaderText
        {
            get { return _headerText; }
            set 
            {
                _headerText = value;
                ResetControl();
            }
        }

        [System.ComponentModel.Category("Header")]
        public Color HeaderBackgroundColor
        {
            get { return _headerBackgroundColor; }
            set 
            {
                _headerBackgroundColor = value;
                ResetControl();
            }
        }

        [System.ComponentModel.Category("Header")]
        public Font HeaderTextFont
        {
            get { return _headerTextFont; }
            set 
            {
                _headerTextFont = value;
                ResetControl();
            }
        }

        [System.ComponentModel.Category("Header")]
        public Color HeaderTextColor
        {
            get { return _headerTextColor; }
            set 
            {
                _headerTextColor = value;
                ResetControl();
            }
        }

        [System.ComponentModel.Category("Header")]
        public Font HeaderTextFontOfNemberSelected
        {
            get { return _headerTextFontOfNumberSelected; }
            set
            {
                _headerTextFontOfNumberSelected = value;
                ResetControl();
            }
        }

        [System.ComponentModel.Category("Header")]
        public Color HeaderTextColorOfNumberSelected
        {
            get { return _headerTextColorOfNumberSelected; }
            set 
            {
                _headerTextColorOfNumberSelected = value;
                ResetControl();
            }
        }

        [System.ComponentModel.Category("Header")]
        public bool HeaderShowNumberSelected
        {
            get { return _headerShowNumberSelected; }
            set 
            {
                _headerShowNumberSelected = value;
                ResetControl();
            }
        }

        [System.ComponentModel.Category("Header")]
        public int HeaderHeight
        {
            get { return _headerHeight; }
            set 
            {
                _headerHeight = value;

                // This branch centres the collapse/expand image in the header. For a header of 21
                // and an image 9 pixels high, X = Y = (21 - 9) / 2 = 6. An image at least as tall
                // as the header is pinned at (1, 1) and is later drawn scaled to the header size
                // minus 2.
                if (_expandImage.Height < _headerHeight)
                {
                    _headerCollapseExpandImageLocation.X = (_headerHeight - _collapseImage.Height) / 2;
                    _headerCollapseExpandImageLocation.Y = _headerCollapseExpandImageLocation.X;
                }
                else
                {
                    _headerCollapseExpandImageLocation.X = 1;
                    _headerCollapseExpandImageLocation.Y = 1;
                }

                if (_headerImage != null)
                {
                    // The header image starts half a header height to the right of the collapse
                    // image. With the image at X 6, 9 pixels wide and a header of 21, that is 6 +
                    // 9 + 10 = 25.
                    _headerImageLocation.X = _headerCollapseExpandImageLocation.X + _collapseImage.Width + (_headerHeight / 2);
                    _headerImageLocation.Y = (_headerHeight - _headerImage.Height) / 2;

                    if (_headerImage.Height > _headerHeight)
                    {
                        // The text follows the image with a 3-pixel gap. The image width counts as
                        // the header height when the image is drawn scaled down.
                        _headerTextLocation.X = _headerImageLocation.X + _headerHeight + 3;
                    }
                    else
                    {
                        _headerTextLocation.X = _headerImageLocation.X + _headerImage.Width + 3;
                    }
                    // This centres the text vertically by font height. A font 15 pixels high in a
                    // header of 21 gives Y = (21 - 15) / 2 = 3.
                    _headerTextLocation.Y = (_headerHeight - Convert.ToInt32(_headerTextFont.GetHeight()))/2;
                }
                else
                {
                    // Without a header image, the text takes the place the image would have used.
                    _headerTextLocation.X = _headerCollapseExpandImageLocation.X + _collapseImage.Width + (_headerHeight / 2);
                    _headerTextLocation.Y = (_headerHeight - Convert.ToInt32(_headerTextFont.GetHeight()))/2;
                }
                
                // For a header of 21, this gives a 7-pixel gap before the count text.
                _headerTextOfNumberSelectedDistance = _headerHeight / 3;
                Height = _headerHeight + _borderWidth + _numberOfRows * _rowHeight;
                SetDataGridView();
                ResetControl();
            }
        }

        /// <summary>
        /// Setting this property only resizes the control and shows or hides the grid. Unlike a
        /// header click, it raises no event.
        /// </summary>
        public bool Expanded
        {
            get { return _isChecked; }
            set 
            {
                _isChecked = value;
                ResetColapseExpand();
            }
        }

        #endregion

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor of OptionGroupBox
        /// </summary>
        public OptionGroupBoxCtrl()
        {
            // InitializeComponent must run first because it creates the grid that InitData
            // configures. MakeRowAndColumn then needs the counts that InitData sets.
            InitializeComponent();
            InitData();
            MakeRowAndColumn();
        }
        #endregion

        #region Initilizations

        /// <summary>
        /// Initilization of all parameter for OptionGroupBox
        /// </summary>

        private void InitData()
        {
            // The fields are assigned directly rather than through the property setters, so none
            // of the reset methods run during construction.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            
            //attributes of the data grid
            mShowBoxes = true;
            _numberOfRows = 1;
            _numberOfColumns = 1;
            _rowRegularColor = QuarorioControlConstants.OptionGroupBoxRegularRowColor;
            _rowAlternateColor = QuarorioControlConstants.OptionGroupBoxRowAlternateColor;
            mSelectedCellColor = QuarorioControlConstants.SelectedCellBackgroundColor;

            //attributes of the check box
            _sizeOfCheckBoxInCell = 14;
            // The grid keeps its own copies of the check box size and offsets. Each one is pushed
            // to the grid as soon as the matching field is set.
            dgvCheckBoxes.SizeOfCheckBox = _sizeOfCheckBoxInCell;
            _locationOfCheckBoxInCell = 5;
            dgvCheckBoxes.LocationOfCheckBox = _locationOfCheckBoxInCell;
            _locationOfTextCell = 20;
            dgvCheckBoxes.LocationOfTextCell = _locationOfTextCell;

            //attributes of the header
            _headerText = "Header Text";
            _headerBackgroundColor = QuarorioControlConstants.OptionGroupBoxHeaderBackGroundColor;
            _borderColor = QuarorioControlConstants.OptionGroupBoxHeaderBackGroundColor;
            _headerTextFont = QuarorioControlConstants.OptionGroupBoxHeaderTextFont;
            _headerTextColor = QuarorioControlConstants.OptionGroupBoxHeaderTextColor;
            _headerTextOfNumberSelected = QuarorioControlResources.OptionGroupBoxCtrl_NoneSelected;
            _headerTextFontOfNumberSelected = QuarorioControlConstants.OptionGroupBoxHeaderTextFontOfNumberSelected;
            _headerTextColorOfNumberSelected = QuarorioControlConstants.OptionGroupBoxHeaderTextColorOfNumberSelected;
            _headerHeight = 21;
            _rowHeight = 21;
            _headerCollapseExpandImageLocation = QuarorioControlConstants.OptionGroupBoxHeaderCollapseExpandImageLocation;
            _headerImageLocation = QuarorioControlConstants.OptionGroupBoxLocationHeaderImage;
            _headerTextLocation = QuarorioControlConstants.OptionGroupBoxLocationHeaderText;
            _headerTextOfNumberSelectedDistance = 2;
            _headerShowNumberSelected = false;

            //attributes of the border
            _borderWidth = 2;

            //images
            _collapseImage = QuarorioControlResources.colapse;
            _expandImage = QuarorioControlResources.expand;
            _headerImage = null;

            // The control starts expanded.
            _isChecked = true;

            // Forwarding the grid's check box change is what lets this control repaint the header
            // count and raise OnCheckStateChanged.
            dgvCheckBoxes.CheckBoxChanged += new EventHandler<EventArgs>(dgvCheckBoxes_CheckBoxChanged);
        }

        /// <summary>
        /// Make all necessary Rows and Columns
        /// </summary>
        private void MakeRowAndColumn()
        {
            // Columns are named and titled by their zero-based index. Rows are appended to any
            // rows already in the grid.
            for (int j = 0; j < _numberOfColumns; j++)
            {
                // A NumberFormatInfo built with new carries no culture-specific settings, so the
                // index text does not depend on the current culture.
                System.Globalization.NumberFormatInfo inf = new System.Globalization.NumberFormatInfo();
                String headerText = Convert.ToString(j, inf);
                dgvCheckBoxes.Columns.Add(headerText, headerText);
            }
            for (int i = 0; i < _numberOfRows; i++)
            {
                dgvCheckBoxes.Rows.Add();
            }
        }
        #endregion

        #region Methods

        #region Public methods

        /// <summary>
        /// Add new CheckBox into the control
        /// </summary>
        /// <param name="text"></param>
        /// <param name="isChecked"></param>
        /// <returns></returns>
        public bool AddCheckBox(String text, bool isChecked, Object iTag)
        {
            // The grid holds columns times rows cells. When the list has already filled them, for
            // example 6 items in 2 columns by 3 rows, one row is added before the new item is
            // placed.
            int c = _numberOfColumns * dgvCheckBoxes.Rows.Count;
            if (dgvCheckBoxes.CheckBoxList.Count == c)
            {
                dgvCheckBoxes.Rows.Add();
            }
            // The new item goes at the next free list index. Index 6 in 2 columns maps to column
            // 0, row 3.
            Point position = GetPositionOfOptionCheckBox(dgvCheckBoxes.CheckBoxList.Count);
            OptionCheckBox checkBox = new OptionCheckBox(dgvCheckBoxes, position.X, position.Y, text, isChecked);
            checkBox.Tag = iTag;
            int indexOfCheckBox = dgvCheckBoxes.CheckBoxList.Count;
            // The list count is read again after the OptionCheckBox is constructed. The result is
            // whatever the grid's AddCheckBox returns.
            return dgvCheckBoxes.AddCheckBox(indexOfCheckBox, checkBox);
        }

        /// <summary>
        /// Remove Checkbox from the control
        /// </summary>
        /// <param name="iCheckBox"></param>
        /// <returns>true if successedName</returns>
        public bool RemoveCheckBox(IOptionCheckBox iCheckBox)
        {
            // Removal is left entirely to the grid. No rows are trimmed and no header repaint is
            // requested here.
            return dgvCheckBoxes.RemoveCheckBox(iCheckBox);
        }

        /// <summary>
        /// Clear all Checkbox from the control
        /// </summary>
        public void ClearAllCheckBoxes()
        {
            // Only the grid's list is emptied here. No rows are removed and no repaint is
            // requested.
            dgvCheckBoxes.CheckBoxList.Clear();
        }

        /// <summary>
        /// Gets the selected cell's text.
        /// </summary>
        /// <returns>Text for the current selected cell on the 
        /// <see cref="OptionGroupBoxCtrl"/> if show box is false.  If
        /// there is no cells selected this method returns null.</returns>
        public String GetSelectedCellText()
        {
            String returnText = null;
            // Returns text only in cell-select mode (boxes hidden). In box mode the result is
            // always null.
            if (!mShowBoxes)
            {
                DataGridViewSelectedCellCollection cells = dgvCheckBoxes.SelectedCells;
                if ((cells != null) && (cells.Count > 0))
                {
                    // Only the first selected cell is used. Its column and row are turned into a
                    // list index, so with 3 columns a cell at row 2, column 1 maps to item 7.
                    int indexOfSelectedCell = GetIndexOfOptionCheckBox(cells[0].OwningColumn.Index, cells[0].OwningRow.Index);
                    // A selected cell past the end of the list is an empty slot, so the result
                    // stays null.
                    if (dgvCheckBoxes.CheckBoxList.Count > indexOfSelectedCell)
                    {
                        returnText = dgvCheckBoxes.CheckBoxList[indexOfSelectedCell].TextCheckBox;
                    }
                }
            }
            return returnText;
        }

        /// <summary>
        /// Will change the selected text to whatever the user passes into the newText paramater.
        /// </summary>
        /// <param name="newText"></param>
        public void ChangeSelectedText(String newText)
        {
            if (!mShowBoxes)
            {
                DataGridViewSelectedCellCollection cells = this.dgvCheckBoxes.SelectedCells;
                if ((cells != null) && (cells.Count > 0))
                {
                    int indexOfSelectedCell = GetIndexOfOptionCheckBox(cells[0].OwningColumn.Index, cells[0].OwningRow.Index);
                    if (dgvCheckBoxes.CheckBoxList.Count > indexOfSelectedCell)
                    {
                        // The text is changed on the existing item, and Refresh repaints the grid
                        // so the new text shows.
                        dgvCheckBoxes.CheckBoxList[indexOfSelectedCell].TextCheckBox = newText;
                        dgvCheckBoxes.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Get tag of selected cell
        /// </summary>
        /// <returns></returns>
        public Object GetSelectedCellTag()
        {
            Object returnObject = null;
            if (!mShowBoxes)
            {
                DataGridViewSelectedCellCollection cells = dgvCheckBoxes.SelectedCells;
                if ((cells != null) && (cells.Count > 0))
                {
                    int indexOfSelectedCell = GetIndexOfOptionCheckBox(cells[0].OwningColumn.Index, cells[0].OwningRow.Index);
                    if (dgvCheckBoxes.CheckBoxList.Count > indexOfSelectedCell)
                    {
                        returnObject = dgvCheckBoxes.CheckBoxList[indexOfSelectedCell].Tag;
                    }
                }
            }
            return returnObject;
        }

        /// <summary>
        /// Get tag of selected cell
        /// </summary>
        /// <returns></returns>
        public Object GetSelectedCellTagV2()
        {
            // Same lookup as GetSelectedCellTag, but without the ShowBoxes check, so it also
            // answers in box mode.
            Object returnObject = null;
           
                DataGridViewSelectedCellCollection cells = dgvCheckBoxes.SelectedCells;
                if ((cells != null) && (cells.Count > 0))
                {
                    int indexOfSelectedCell = GetIndexOfOptionCheckBox(cells[0].OwningColumn.Index, cells[0].OwningRow.Index);
                    if (dgvCheckBoxes.CheckBoxList.Count > indexOfSelectedCell)
                    {
                        returnObject = dgvCheckBoxes.CheckBoxList[indexOfSelectedCell].Tag;
                    }
                }
            
            return returnObject;
        }

        /// <summary>
        /// Get Index selected checkbox
        /// </summary>
        /// <returns></returns>
        public IOptionCheckBox GetSelectedCheckBox()
        {
            OptionCheckBox optionBox = null;

            // The grid's SelectedCheckBoxIndex is -1 when nothing is selected. An index past the
            // list end also returns null.
            if (dgvCheckBoxes.SelectedCheckBoxIndex > -1 && dgvCheckBoxes.CheckBoxList.Count > dgvCheckBoxes.SelectedCheckBoxIndex)
            {
                optionBox = dgvCheckBoxes.CheckBoxList[dgvCheckBoxes.SelectedCheckBoxIndex];
            }

            return optionBox;
        }

        /// <summary>
        /// Refresh the edited cell
        /// </summary>
        public void RefreshEditedCell()
        {
            OptionCheckBox optionBox = null;

            if (dgvCheckBoxes.SelectedCheckBoxIndex > -1 && dgvCheckBoxes.CheckBoxList.Count > dgvCheckBoxes.SelectedCheckBoxIndex)
            {
                optionBox = dgvCheckBoxes.CheckBoxList[dgvCheckBoxes.SelectedCheckBoxIndex];
                // Only the cell holding the selected item is invalidated, not the whole grid.
                dgvCheckBoxes.InvalidateCell(optionBox.ColumnNumber ,optionBox.RowNumber);
            }
        }

        /// <summary>
        /// Will return the current Option Box for a currently selected cell.  If not current cells are selected this
        /// method will return null.
        /// </summary>.
        /// <returns>The <see cref="IOptionCheckBox"/> of the curren selected cell.</returns>
        public IOptionCheckBox GetSelectedOptionBox()
        {
            IOptionCheckBox returnOption = null;
            // Like GetSelectedCellText, this returns the whole item, and only when boxes are
            // hidden.
            if (!mShowBoxes)
            {
                DataGridViewSelectedCellCollection cells = dgvCheckBoxes.SelectedCells;
                if ((cells != null) && (cells.Count > 0))
                {
                    int indexOfSelectedCell = GetIndexOfOptionCheckBox(cells[0].OwningColumn.Index, cells[0].OwningRow.Index);
                    if (dgvCheckBoxes.CheckBoxList.Count > indexOfSelectedCell)
                    {
                        returnOption = dgvCheckBoxes.CheckBoxList[indexOfSelectedCell];
                    }
                }
            }
            return returnOption;
        }

        /// <summary>
        /// Capture of Row and Column of OptionGroupBox
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public int GetIndexOfOptionCheckBox(int column, int row)
        {
            // Row-major index: with 3 columns, column 1 of row 2 gives 2 * 3 + 1 = 7. The column
            // count has to match the one used to lay out the items.
            return row * _numberOfColumns + column;
        }

        /// <summary>
        /// Capture of new position of row and column
        /// </summary>
        /// <param name="indexOfOptionCheckBox"></param>
        /// <returns></returns>
        public Point GetPositionOfOptionCheckBox(int indexOfOptionCheckBox)
        {
            Point returnPosition = new Point();
            int x = 0;
            // The loop ends on the column equal to the index modulo the column count, so X is
            // simply index % columns. For index 7 with 3 columns, X = 1.
            for (x = 0; x < _numberOfColumns; x++)
            {
                if (indexOfOptionCheckBox % _numberOfColumns == x)
                {
                    returnPosition.X = x;
                    break;
                }
            }
            // Integer division gives the row, so index 7 with 3 columns lands on row 2. A column
            // count of zero would divide by zero here.
            returnPosition.Y = indexOfOptionCheckBox / _numberOfColumns;
            return returnPosition;
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Set all to Optionbox
        /// </summary>
        private void SetDataGridView()
        {
            // Skipped while the control has no size, which leaves the grid's placement as it was.
            if (Width > 0 && Height > 0)
            {
                Point location = new Point(_borderWidth, _headerHeight);
                dgvCheckBoxes.ShowBoxes = mShowBoxes;
                if (mShowBoxes)
                {
                    // In box mode whole-row selection is used. Otherwise single cells are selected
                    // and painted with the selected-cell color.
                    dgvCheckBoxes.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                }
                else
                {
                    dgvCheckBoxes.SelectionMode = DataGridViewSelectionMode.CellSelect;
                    dgvCheckBoxes.SelectedBackColor = mSelectedCellColor;
                }
                dgvCheckBoxes.Location = location;
                // The grid fills the area under the header and inside the side and bottom borders.
                // For a control 200 by 44 with a border of 2 and a header of 21, the grid is 196
                // by 21.
                dgvCheckBoxes.Width = Width - 2 * _borderWidth;
                dgvCheckBoxes.Height = Height - _borderWidth - _headerHeight;
                dgvCheckBoxes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                dgvCheckBoxes.AlternatingBackcolor = _rowAlternateColor;
                dgvCheckBoxes.RegularBackcolor = _rowRegularColor;
                dgvCheckBoxes.Refresh();
            }
        }

        /// <summary>
        /// When you Edit  the OptionGroupBox
        /// </summary>
        private void NeedRow()
        {
            // This works out how many rows the items need by rounding up. For example, 5 items in
            // 2 columns give 5 % 2 = 1, so 5 / 2 + 1 = 3 rows.
            int x = dgvCheckBoxes.CheckBoxList.Count % _numberOfColumns;
            if (x == 0)
            {
                x = dgvCheckBoxes.CheckBoxList.Count / _numberOfColumns;
            }
            else
            {
                x = (dgvCheckBoxes.CheckBoxList.Count / _numberOfColumns) + 1;
            }
            if (dgvCheckBoxes.CheckBoxList.Count == 0)
            {
                x = 0;
            }
            // Missing rows are appended one at a time until the grid has exactly the rows the
            // items need.
            if (x > dgvCheckBoxes.Rows.Count) // add more rows
            {
                int count = x - dgvCheckBoxes.Rows.Count;
                for (int i = 0; i < count; i++)
                {
                    dgvCheckBoxes.Rows.Add();
                }
            }
            else
            {
                if (x <= dgvCheckBoxes.Rows.Count)
                {
                    // Only the surplus rows above both the rows the items need and NumberOfRows
                    // are removed from the end, never going below NumberOfRows. An empty list
                    // needs no rows (x is 0), so it trims back to NumberOfRows.
                    int i = dgvCheckBoxes.Rows.Count - Math.Max(x, _numberOfRows);
                    for (int j = 0; j < i; j++)
                    {
                        int Index = dgvCheckBoxes.Rows.Count - 1;
                        dgvCheckBoxes.Rows.RemoveAt(Index);
                    }
                }
            }
        }

        /// <summary>
        /// Set row with new parameter
        /// </summary>
        private void ResetRows()
        {
            // When there are fewer rows than NumberOfRows and more than one row is wanted, rows
            // are only added, and the items are not renumbered.
            if (dgvCheckBoxes.Rows.Count < _numberOfRows && _numberOfRows > 1)
            {
                int count = NumberOfRows - dgvCheckBoxes.Rows.Count;
                for (int i = 0; i < count; i++)
                {
                    dgvCheckBoxes.Rows.Add();
                }
            }
           else if (dgvCheckBoxes.Rows.Count >= _numberOfRows && _numberOfRows > 0)
            {
                NeedRow();
                // After NeedRow, each item's stored column and row is recomputed from its list
                // index. This keeps the items in step with the current column count.
                for (int i = 0; i < dgvCheckBoxes.CheckBoxList.Count; i++)
                {
                    Point position = GetPositionOfOptionCheckBox(i);
                    dgvCheckBoxes.CheckBoxList[i].ColumnNumber = position.X;
                    dgvCheckBoxes.CheckBoxList[i].RowNumber = position.Y;
                }
            }
            // The final height always comes from here, so a collapsed control stays at header
            // height whatever the row count.
            ResetColapseExpand();
        }

        /// <summary>
        /// Set column with new parameter
        /// </summary>
        private void ResetColumns()
        {
            // Missing columns are appended with index names, continuing from the current count.
            if (dgvCheckBoxes.Columns.Count < _numberOfColumns)
            {
                for (int i = dgvCheckBoxes.Columns.Count; i < _numberOfColumns; i++)
                {
                    System.Globalization.NumberFormatInfo inff = new System.Globalization.NumberFormatInfo();
                    string headerText = Convert.ToString(i, inff);
                    dgvCheckBoxes.Columns.Add(headerText, headerText);
                }
            }
            else if (dgvCheckBoxes.Columns.Count > _numberOfColumns & _numberOfColumns >= 1)
            {
                // Surplus columns are removed from the end. This branch needs at least one column
                // to remain, so a column count of 0 leaves the existing columns in place.
                int count = dgvCheckBoxes.Columns.Count - _numberOfColumns;

                for (int i = 1; i <= count; i++)
                {
                    int Index = dgvCheckBoxes.Columns.Count - 1;
                    dgvCheckBoxes.Columns.RemoveAt(Index);
                }
            }
        }

        /// <summary>
        /// Reset Expand and Colapse possibilitie
        /// </summary>
        private void ResetColapseExpand()
        {
            // Collapsed means the control is exactly the header height and the grid is hidden.
            // Expanded uses the same height formula as the property setters.
            if (!_isChecked)
            {
                Height = _headerHeight;
                dgvCheckBoxes.Visible = false;
            }
            else
            {
                Height = _headerHeight +  _borderWidth + _numberOfRows * _rowHeight;
                dgvCheckBoxes.Visible = true;
            }
        }

        /// <summary>
        /// Reset new parameter of control
        /// </summary>
        private void ResetControl()
        {
            // The order matters: rows are fixed before columns, and ResetColapseExpand then sets
            // the final height. The grid is refreshed, and Invalidate repaints the header.
            ResetRows();
            ResetColumns();
            ResetColapseExpand();
            dgvCheckBoxes.Refresh();
            Invalidate();
        }

        /// <summary>
        /// Reset new parameter of DataGridView
        /// </summary>
        private void ResetDataGrid()
        {
            // The columns are dropped and re-added from the counts, after SetDataGridView has
            // re-placed the grid. MakeRowAndColumn adds NumberOfRows rows, and ResetControl then
            // trims or adds rows to fit the items.
            dgvCheckBoxes.Columns.Clear();
            SetDataGridView();
            MakeRowAndColumn();
            // The renumbering here runs only when fewer columns exist than the column count.
            // ResetControl's ResetRows also renumbers the items when there are at least
            // NumberOfRows rows and NumberOfRows is above zero.
            if (dgvCheckBoxes.Columns.Count < _numberOfColumns)
            {
                for (int i = 0; i < dgvCheckBoxes.CheckBoxList.Count; i++)
                {
                    Point position = GetPositionOfOptionCheckBox(i);
                    dgvCheckBoxes.CheckBoxList[i].ColumnNumber = position.X;
                    dgvCheckBoxes.CheckBoxList[i].RowNumber = position.Y;
                }
            }
            ResetControl();
        }
        #endregion

        #region Draws
        /// <summary>
        /// Background of control
        /// </summary>
        /// <param name="arg"></param>
        protected override void OnPaintBackground(PaintEventArgs arg)
        {
            // The header band is filled first across the full width.
            using (SolidBrush brush = new SolidBrush(_headerBackgroundColor))
            {
                arg.Graphics.FillRectangle(brush, 0, 0, Width, _headerHeight);
            }
            using (SolidBrush brush = new SolidBrush(_borderColor))
            {
                // The border color fills everything below the header. The grid covers the middle,
                // so only the side and bottom strips of the border width stay visible.
                arg.Graphics.FillRectangle(brush, 0, _headerHeight, Width, Height - _headerHeight);
            }
        }

        /// <summary>
        /// Draw Image for Colapsa or expand image
        /// </summary>
        /// <param name="g"></param>
        private void DrawColapseExpandPicture(Graphics g)
        {
            // The collapse image is shown while expanded and the expand image while collapsed. An
            // image taller than the header is drawn as a square two pixels smaller than the header
            // height.
            if (_isChecked)
            {
                if (_collapseImage != null)
                {
                    if (_collapseImage.Height > _headerHeight)
                    {
                        g.DrawImage(_collapseImage, _headerCollapseExpandImageLocation.X, _headerCollapseExpandImageLocation.Y, _headerHeight - 2, _headerHeight - 2);
                    }
                    else
                    {
                        g.DrawImage(_collapseImage, _headerCollapseExpandImageLocation.X, _headerCollapseExpandImageLocation.Y,
                                    _collapseImage.Width, _collapseImage.Height);
                    }
                }
            }
            else
            {
                if (_expandImage != null)
                {
                    if (_expandImage.Height > _headerHeight)
                    {
                        g.DrawImage(_expandImage, _headerCollapseExpandImageLocation.X, _headerCollapseExpandImageLocation.Y, _headerHeight - 2, _headerHeight - 2);
                    }
                    else
                    {
                        g.DrawImage(_expandImage, _headerCollapseExpandImageLocation.X, _headerCollapseExpandImageLocation.Y,
                                    _expandImage.Width, _expandImage.Height);
                    }
                }
            }
        }

        /// <summary>
        /// Draw user Image for header of control
        /// </summary>
        /// <param name="g"></param>
        private void DrawPictureInHeader(Graphics g)
        {
            // An oversized header image is squeezed into a header-height square at the top. A
            // smaller one is drawn at its computed location at its own size.
            if (_headerImage != null)
            {
                if (_headerImage.Height > _headerHeight)
                {
                    g.DrawImage(_headerImage, _headerImageLocation.X, 0, _headerHeight, _headerHeight);
                }
                else
                {
                    g.DrawImage(_headerImage, _headerImageLocation);
                }
            }
        }

        /// <summary>
        /// Draw HeaderText in control
        /// </summary>
        /// <param name="g"></param>
        private void DrawHeaderText(Graphics g)
        {
            if (_headerText != null)
            {
                SizeF sizeHeaderText = SizeF.Empty;
                // Nothing is measured when the text is empty, the font is null or the color is
                // empty. The size then stays empty, so no text is drawn and the count text starts
                // right at the text location plus the gap.
                if (!String.IsNullOrEmpty(_headerText) && _headerTextFont != null && !_headerTextColor.IsEmpty)
                {
                    sizeHeaderText = g.MeasureString(_headerText, _headerTextFont);
                }
                if (!sizeHeaderText.IsEmpty)
                {
                    using (SolidBrush brush = new SolidBrush(_headerTextColor))
                    {
                        g.DrawString(_headerText, _headerTextFont, brush, _headerTextLocation.X, _headerTextLocation.Y);
                    }
                }
                // The count text is drawn even when the header text is not, as long as the header
                // text is not null.
                DrawHeaderTextForNumberOfSelected(g, sizeHeaderText);
            }
        }

        /// <summary>
        /// Draw HeaderText with selected HeaderText in control 
        /// </summary>
        /// <param name="g"></param>
        /// <param name="sizeHeaderText"></param>
        private void DrawHeaderTextForNumberOfSelected(Graphics g, SizeF sizeHeaderText)
        {
            if (_headerShowNumberSelected)
            {
                if (mShowBoxes)
                {
                    // In box mode the count is the number of checked items. In cell mode it is the
                    // total number of items, further down.
                    int checkedOptionsCount = 0;
                    
                    for (int i = 0; i < dgvCheckBoxes.CheckBoxList.Count; i++)
                    {
                        if (dgvCheckBoxes.CheckBoxList[i].IsChecked)
                        {
                            checkedOptionsCount++;
                        }
                    }

                    if (checkedOptionsCount != 0)
                    {
                        // The count is inserted into a format string from the resources. When
                        // nothing is checked, a separate "none selected" resource is used.
                        _headerTextOfNumberSelected = String.Format(QuarorioControlResources.OptionGroupBoxCtrl_NumberSelected, Convert.ToString(checkedOptionsCount));
                    }
                    else
                    {
                        _headerTextOfNumberSelected = QuarorioControlResources.OptionGroupBoxCtrl_NoneSelected;
                    }
                }
                else
                {
                    if (dgvCheckBoxes.CheckBoxList.Count > 0)
                    {

                        // In cell mode the item total is shown, or a "no items" resource when the
                        // list is empty.
                        _headerTextOfNumberSelected = String.Format(QuarorioControlResources.OptionGroupBoxCtrl_NumberItems, dgvCheckBoxes.CheckBoxList.Count.ToString());

                    }
                    else
                    {
                        _headerTextOfNumberSelected = QuarorioControlResources.OptionGroupBoxCtrl_NoItems;
                    }
                }
                SizeF sizeHeaderTextOfNumberSelected = SizeF.Empty;
                if (!String.IsNullOrEmpty(_headerTextOfNumberSelected) && _headerTextFontOfNumberSelected != null && !_headerTextColorOfNumberSelected.IsEmpty)
                {
                    sizeHeaderTextOfNumberSelected = g.MeasureString(_headerTextOfNumberSelected, _headerTextFontOfNumberSelected);
                }
                Point locationHeaderTextOfNumberSelected = new Point();
                // The count text starts after the measured header text plus the gap. With the text
                // at 25, 60 pixels of text and a gap of 7, it starts at 92.
                locationHeaderTextOfNumberSelected.X = _headerTextLocation.X + Convert.ToInt32(sizeHeaderText.Width) + _headerTextOfNumberSelectedDistance;
                // The count text is centred vertically by its own font height, separately from the
                // header text.
                locationHeaderTextOfNumberSelected.Y = (_headerHeight - Convert.ToInt32(_headerTextFontOfNumberSelected.GetHeight()))/2;
                if (!sizeHeaderTextOfNumberSelected.IsEmpty)
                {
                    using (SolidBrush brush = new SolidBrush(_headerTextColorOfNumberSelected))
                    {
                        g.DrawString(_headerTextOfNumberSelected, _headerTextFontOfNumberSelected, brush,
                                     locationHeaderTextOfNumberSelected.X, locationHeaderTextOfNumberSelected.Y);
                    }
                }
            }
        }
        #endregion

        #region ControlEvent

        /// <summary>
        /// Any resize rebuilds the grid so that the grid's size and rows follow the control's new
        /// size.
        /// </summary>
        private void OptionGroupBoxCtrl_Resize(Object sender, EventArgs e)
        {
            ResetDataGrid();
            ResetControl();
            dgvCheckBoxes.Refresh();
        }

        private void OptionGroupBoxCtrl_MouseDown(Object sender, MouseEventArgs e)
        {
            // When the image is smaller than the header, the clickable area is the image's own
            // rectangle. Otherwise it is a header-sized square at the image location, matching how
            // the image is drawn.
            if (_expandImage.Height < _headerHeight)
            {
                if ((e.Location.X >= _headerCollapseExpandImageLocation.X & e.X <= _headerCollapseExpandImageLocation.X + _collapseImage.Size.Width) &
                    (e.Location.Y >= _headerCollapseExpandImageLocation.Y & e.Y <= _headerCollapseExpandImageLocation.Y + _collapseImage.Size.Height))
                {
                    // The expanded flag is flipped, OnSelectionChanged is raised, and then
                    // ResetControl applies the new height and grid visibility.
                    _isChecked = !_isChecked;
                    if (OnSelectionChanged != null) OnSelectionChanged(this, new EventArgs());
                    ResetControl();
                }
            }
            else
            {
                if ((e.Location.X >= _headerCollapseExpandImageLocation.X & e.X <= _headerCollapseExpandImageLocation.X + _headerHeight - 1) &
                    (e.Location.Y >= _headerCollapseExpandImageLocation.Y & e.Y <= _headerCollapseExpandImageLocation.Y + _headerHeight - 1))
                {
                    _isChecked = !_isChecked;
                    if (OnSelectionChanged != null) OnSelectionChanged(this, new EventArgs());
                    ResetControl();
                }
            }
        }

        private void OptionGroupBoxCtrl_Paint(Object sender, PaintEventArgs e)
        {
            // The collapse/expand image, the header image and the text are drawn in that order
            // over the background that OnPaintBackground has already filled.
            DrawColapseExpandPicture(e.Graphics);
            DrawPictureInHeader(e.Graphics);
            DrawHeaderText(e.Graphics);
        }

        void dgvCheckBoxes_CheckBoxChanged(object sender, EventArgs e)
        {
            // The header is invalidated before the event is raised, so the checked-count text is
            // redrawn with the new state.
            Invalidate();
            if (OnCheckStateChanged != null) OnCheckStateChanged(this, new EventArgs());
        }

        private void CheckBoxesDataViewTableSelectionChanged(object sender, EventArgs e)
        {
            // Any change in the grid's selection resets the control before the event is passed on
            // with the grid's arguments.
            ResetControl();
            if (OnSelectionChanged != null)
                OnSelectionChanged(this, e);
        }

        #endregion

        #endregion

        #region Other methods
        /// <summary>
        /// The two header fonts are disposed along with the container, but only on the disposing
        /// path when the container exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                _headerTextFont.Dispose();
                _headerTextFontOfNumberSelected.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionGroupBoxCtrl));
            this.dgvCheckBoxes = new QUARORIO.Controls.OptionGroupBox.OptionGroupBoxTable();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCheckBoxes)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvCheckBoxes
            // 
            this.dgvCheckBoxes.AllowUserToAddRows = false;
            this.dgvCheckBoxes.AllowUserToDeleteRows = false;
            this.dgvCheckBoxes.AllowUserToOrderColumns = true;
            this.dgvCheckBoxes.AllowUserToResizeColumns = false;
            this.dgvCheckBoxes.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgvCheckBoxes, "dgvCheckBoxes");
            this.dgvCheckBoxes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCheckBoxes.BackgroundColor = System.Drawing.Color.White;
            this.dgvCheckBoxes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvCheckBoxes.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgvCheckBoxes.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvCheckBoxes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCheckBoxes.ColumnHeadersVisible = false;
            this.dgvCheckBoxes.Name = "dgvCheckBoxes";
            this.dgvCheckBoxes.ReadOnly = true;
            this.dgvCheckBoxes.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvCheckBoxes.RowHeadersVisible = false;
            this.dgvCheckBoxes.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.White;
            this.dgvCheckBoxes.RowTemplate.Height = 21;
            this.dgvCheckBoxes.RowTemplate.ReadOnly = true;
            this.dgvCheckBoxes.SelectionChanged += new System.EventHandler(this.CheckBoxesDataViewTableSelectionChanged);
            // 
            // OptionGroupBoxCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Cyan;
            this.Controls.Add(this.dgvCheckBoxes);
            this.DoubleBuffered = true;
            this.Name = "OptionGroupBoxCtrl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OptionGroupBoxCtrl_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OptionGroupBoxCtrl_MouseDown);
            this.Resize += new System.EventHandler(this.OptionGroupBoxCtrl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCheckBoxes)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        public void SetGroupBoxTableCellSelectionHandler(EventHandler<CellSelectionEventArgs> handler)
        {
            // The handler is attached directly to the grid's cell selection event. This method
            // never detaches it, so each call adds another subscription.
            dgvCheckBoxes.OnCellSelection += handler;
        }

        public void DoubleClickHandler(EventHandler handler)
        {
            // The handler is attached to the grid's DoubleClick, not to this control's, so only
            // double-clicks inside the grid reach it.
            dgvCheckBoxes.DoubleClick += handler;
        }
    }
}
