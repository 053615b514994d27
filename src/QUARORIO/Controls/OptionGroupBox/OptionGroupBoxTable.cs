/*
 * Paints a list of option entries over grid cells, each entry pinned to a row and column number,
 * and fully replaces the grid's default cell painting. Mouse-down toggles an entry's check state
 * and selects it, and the Tab key walks the selection through the list in order. Both paths share
 * _checkBoxList and _selectedCheckBoxListIndex, where -1 means nothing is selected. A new
 * selection raises OnCellSelection with the entry's Tag. List edits, toggles and selection changes
 * raise CheckBoxChanged. The layout sizes start at zero, so callers must set them before the boxes
 * line up.
 */
namespace QUARORIO.Controls.OptionGroupBox
{
    using System;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;

    public class OptionGroupBoxTable : DataGridView
    {
        private bool _showBoxes;
        private Color _selectedBackColor;
        private Color _alternatingBackcolor;
        private Color _regularBackcolor;
        private Color _textColorCell;
        private Font _textFontCell;
        private Collection<OptionCheckBox> _checkBoxList;
        private int _sizeOfCheckBox;
        private int _locationOfCheckBox;
        private int _locationOfTextCell;
        /// <summary>
        /// Position in _checkBoxList, not a grid row; the paint, mouse and Tab code all index the
        /// list with it.
        /// </summary>
        private int _selectedCheckBoxListIndex;

        /// <summary>
        /// Switches both painting and mouse handling between drawn check boxes, which keep their
        /// own selection index, and plain text that relies on the grid's cell selection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowBoxes
        {
            get { return _showBoxes; }
            set { _showBoxes = value; }
        }

        /// <summary>
        /// Used to centre the box vertically in the row and to size the mouse-down toggle zone.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

        public int SizeOfCheckBox
        {
            get { return _sizeOfCheckBox; }
            set { _sizeOfCheckBox = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LocationOfCheckBox
        {
            get { return _locationOfCheckBox; }
            set { _locationOfCheckBox = value; }
        }

        /// <summary>
        /// Horizontal gap from the box to its text; it is added to LocationOfCheckBox for the
        /// text's left edge and also widens the text rectangle.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LocationOfTextCell
        {
            get { return _locationOfTextCell; }
            set { _locationOfTextCell = value; }
        }
        
        internal Collection<OptionCheckBox> CheckBoxList
        {
            get { return _checkBoxList; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color TextColorCell
        {
            get { return _textColorCell; }
            set { _textColorCell = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color SelectedBackColor
        {
            get { return _selectedBackColor; }
            set { _selectedBackColor = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color AlternatingBackcolor
        {
            get { return _alternatingBackcolor; }
            set { _alternatingBackcolor = value; }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color RegularBackcolor
        {
            get { return _regularBackcolor; }
            set { _regularBackcolor = value; }
        }
        
        /// <summary>
        /// Changes only through mouse-down, Tab or SelectItem; -1 until something is selected.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedCheckBoxIndex
        {
            get
            {
                return _selectedCheckBoxListIndex;
            }
        }

        public OptionGroupBoxTable()
        {
            _showBoxes = true;
            _textFontCell = QuarorioControlConstants.OptionGroupBoxCheckBoxTextFont;
            _checkBoxList = new Collection<OptionCheckBox>();
            _alternatingBackcolor = QuarorioControlConstants.OptionGroupBoxRowAlternateColor;
            _selectedBackColor = QuarorioControlConstants.SelectedCellBackgroundColor;
            _regularBackcolor = QuarorioControlConstants.OptionGroupBoxRegularRowColor;
            _selectedCheckBoxListIndex = -1;
        }

        /// <summary>
        /// A duplicate entry returns false with no repaint or event. The index must lie between 0
        /// and Count, or Insert throws.
        /// </summary>
        internal bool AddCheckBox(int index, OptionCheckBox checkBox)
        {
            bool returnValue = !_checkBoxList.Contains(checkBox);

            if (returnValue)
            {
                _checkBoxList.Insert(index, checkBox);
                Invalidate();
                OnCheckBoxChanged(EventArgs.Empty);
            }
            return returnValue;
        }

        /// <summary>
        /// Only OptionCheckBox instances can be in the list, so any other IOptionCheckBox returns
        /// false and raises nothing.
        /// </summary>
        public bool RemoveCheckBox(IOptionCheckBox checkBox)
        {
            bool returnValue = false;

            OptionCheckBox actualCheckBox = checkBox as OptionCheckBox;
            if (actualCheckBox != null)
            {
                returnValue = _checkBoxList.Remove(actualCheckBox);
                if (returnValue)
                {
                    Invalidate();
                    OnCheckBoxChanged(EventArgs.Empty);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// A non-negative index must be below Count, because it is used to read the entry's Tag for
        /// OnCellSelection. A negative index clears the selection with no selection event. Both
        /// paths repaint the whole control and raise CheckBoxChanged.
        /// </summary>
        private void SelectItem(int index)
        {
            if (index > -1)
            {
                int prevSelectedIndex = _selectedCheckBoxListIndex;
                _selectedCheckBoxListIndex = index;
                if (OnCellSelection != null)
                {
                    OnCellSelection(this, new CellSelectionEventArgs(_checkBoxList[index].Tag));
                }
                RefreshSelection(prevSelectedIndex);
            }
            else
                
            {
                _selectedCheckBoxListIndex = index;
            }

            Invalidate();
            OnCheckBoxChanged(EventArgs.Empty);
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            // Every cell gets a row colour first: rows 0, 2, 4 use the alternating colour and odd
            // rows the regular one. Handled is then set, so the grid never draws cell values or
            // borders itself.
            Color cellbackColor = e.RowIndex % 2 == 0 ? _alternatingBackcolor : _regularBackcolor;
            
            using (Brush mybrush = new SolidBrush(cellbackColor))
            {
                e.Graphics.FillRectangle(mybrush, e.CellBounds);
            }

            e.Handled = true;
            OptionCheckBox cb = null;
            bool isCbSelected = false;
          
            if (_checkBoxList != null)
            {
                // No break: if two entries share one cell, the later one in the list is drawn.
                for (int i=0; i < _checkBoxList.Count ; i++)
                {
                    if (e.RowIndex == _checkBoxList[i].RowNumber && e.ColumnIndex == _checkBoxList[i].ColumnNumber)
                    {
                        cb = _checkBoxList[i];
                        isCbSelected = _selectedCheckBoxListIndex == i ;
                    }
                }
            }
            
            if (cb != null)
            {
                // Centres the box against RowTemplate.Height rather than the row's own height. For
                // example, height 22 and box size 13 give an offset of (22 - 13) / 2 = 4 under
                // integer division.
                var y = e.CellBounds.Y + (RowTemplate.Height - _sizeOfCheckBox)/2;
                Size textSize = Size.Round(e.Graphics.MeasureString(cb.TextCheckBox, _textFontCell));
                Point localPoint = new Point(e.CellBounds.X + _locationOfCheckBox, y);
                Rectangle localRec = new Rectangle(
                    e.CellBounds.X + _locationOfCheckBox + _locationOfTextCell, y,
                    textSize.Width + _locationOfTextCell, textSize.Height);
                if (_showBoxes == true)
                {
                    System.Windows.Forms.VisualStyles.CheckBoxState state;
                    Rectangle cbr = GetCellDisplayRectangle(cb.ColumnNumber, cb.RowNumber, false);
                    Color cbackColor = cellbackColor;
                    
                    // Fill priority is the selection colour, then the entry's own non-empty
                    // BackgroundColor, then the row colour.
                    if (isCbSelected == true)
                    {
                        cbackColor = _selectedBackColor;
                    }
                    else if (!cb.BackgroundColor.IsEmpty)
                    {
                        cbackColor = cb.BackgroundColor;
                    }
                    using (Brush mybrush = new SolidBrush(cbackColor))
                    {                                                
                         e.Graphics.FillRectangle(mybrush, cbr);                    
                    }
                    state = cb.IsChecked == true ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;

                    CheckBoxRenderer.DrawCheckBox(e.Graphics, localPoint, localRec, cb.TextCheckBox, _textFontCell, TextFormatFlags.Default, false, state);  
                }
                else
                {
                    // Without boxes, the highlight comes from the grid's Selected state, which
                    // ClearSelection in OnCellMouseDown sets. An entry's own BackgroundColor is
                    // filled afterwards, so it covers that highlight.
                    DataGridViewElementStates state = DataGridViewElementStates.Selected;
                    if ((e.State & state) > 0)
                    {
                        using (Brush mybrush = new SolidBrush(_selectedBackColor))
                        {
                            e.Graphics.FillRectangle(mybrush, e.CellBounds);
                        }
                    }
                    
                    if (!cb.BackgroundColor.IsEmpty)
                    {
                        using (Brush mybrush = new SolidBrush(cb.BackgroundColor))
                        {
                            Rectangle cbr = GetCellDisplayRectangle(cb.ColumnNumber, cb.RowNumber, false);
                            e.Graphics.FillRectangle(mybrush, cbr);
                        }
                    }
                    using (Brush textmybrush = new SolidBrush(ForeColor))
                    {
                         // The text starts at the box position, since no box is drawn, and uses
                         // the control's ForeColor.
                         e.Graphics.DrawString(cb.TextCheckBox, _textFontCell, textmybrush, new Rectangle(localPoint.X, localPoint.Y, localRec.Width, localRec.Height));
                    }
                }
            }
            
        }
        /// <summary>
        /// Overriding without calling the base method stops the control's MouseClick event from
        /// being raised.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e) 
        {
            
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            if (_showBoxes == true)
            {
                // e.X is relative to the cell, so with box size 13 and offset 4 a press at X 0 to
                // 29 toggles the entry. Every matching entry toggles, and each toggle raises
                // CheckBoxChanged.
                if (e.X >= 0 && e.X < 2 * _sizeOfCheckBox + _locationOfCheckBox)
                {
                    foreach (var cb in _checkBoxList)
                    {
                        if (e.ColumnIndex == cb.ColumnNumber && e.RowIndex == cb.RowNumber)
                        {
                            cb.IsChecked = !cb.IsChecked;
                            OnCheckBoxChanged(EventArgs.Empty);
                        }
                    }
                }
                
                // Selection runs for a press anywhere in the cell, even outside the toggle zone.
                // Each matching entry raises OnCellSelection.
                for (int i = 0 ; i < _checkBoxList.Count ; i++)
                {
                    if (e.ColumnIndex == _checkBoxList[i].ColumnNumber && e.RowIndex == _checkBoxList[i].RowNumber)
                    {
                        int prevSelectedIndex = _selectedCheckBoxListIndex;
                        _selectedCheckBoxListIndex = i;
                        if (OnCellSelection != null)
                        {
                            OnCellSelection(this, new CellSelectionEventArgs(_checkBoxList[i].Tag));
                        }
                        RefreshSelection(prevSelectedIndex);
                    }
                
                }
            }
            else
            {
                // ClearSelection with true deselects every other cell and selects this one, which
                // the text-mode painting then shows as highlighted.
                ClearSelection(e.ColumnIndex, e.RowIndex, true);
                _selectedCheckBoxListIndex = -1;
            }

            

        }

        /// <summary>
        /// Repaints only the old and new selected cells. Only the previous index is range-checked,
        /// so the current index must already be valid. With boxes hidden nothing is repainted here.
        /// </summary>
        private void RefreshSelection(int prevSelectedIndex)
        {
            if (_showBoxes == true)
            {
                if (prevSelectedIndex > -1 && prevSelectedIndex < _checkBoxList.Count)
                {
                    InvalidateCell(_checkBoxList[prevSelectedIndex].ColumnNumber, _checkBoxList[prevSelectedIndex].RowNumber);
                }
                InvalidateCell(_checkBoxList[_selectedCheckBoxListIndex].ColumnNumber, _checkBoxList[_selectedCheckBoxListIndex].RowNumber);
            }
        }

        /// <summary>
        /// Raises CheckBoxChanged with the cell arguments instead of calling the base method, so
        /// CellClick is not raised. A click that toggles a box therefore raises CheckBoxChanged
        /// both on mouse-down and here.
        /// </summary>
        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            if (CheckBoxChanged != null)
            {
                CheckBoxChanged(this, e);
            }
        }

        public event EventHandler<EventArgs> CheckBoxChanged;

        /// <summary>
        /// An event despite its name; its arguments carry the selected entry's Tag.
        /// </summary>
        public event EventHandler<CellSelectionEventArgs> OnCellSelection;

        private void OnCheckBoxChanged(EventArgs e)
        {
            if (CheckBoxChanged != null)
            {
                CheckBoxChanged(this, e);
            }
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Tab moves the selection to the next entry. For example, with 3 entries and index 2, the
        /// next index 3 is past the end, so it wraps to -1. It then returns false so normal Tab
        /// handling goes on. An empty list goes straight to -1. CheckBoxChanged fires twice, in
        /// SelectItem and below. Other keys go to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey (ref Message msg, Keys keyData)
        {
            bool returnValue = true;
            if (keyData == Keys.Tab)
            {
                int prevSelectedIndex = _selectedCheckBoxListIndex + 1;
                if (prevSelectedIndex >= _checkBoxList.Count )
                {
                    prevSelectedIndex = -1;
                    returnValue = false;
                }

                SelectItem(prevSelectedIndex);
                OnCheckBoxChanged(EventArgs.Empty);
                
            }
            else
            {
                returnValue = base.ProcessCmdKey(ref msg, keyData);
            }

            return returnValue;
        }

        

    }
  
} 
