using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls.OptionGroupBox
{
    /// <summary>
    /// Check box option whose checked state is stored in a cell of the owning OptionGroupBoxTable,
    /// addressed by row and column number.
    /// </summary>
    internal class OptionCheckBox : IOptionCheckBox
    {
        #region Members

        private object _tag;

        private string _textCheckBox;
        private int _columnNumber;
        private int _rowNumber;
        private Color _backgroundColor;
        private readonly OptionGroupBoxTable _grid;
        #endregion

        #region Properties
        public bool IsChecked
        {
            get
            {
                var checkBoxValue = _grid.Rows[_rowNumber].Cells[_columnNumber].Value;
                // A null cell counts as unchecked. A non-bool value throws on the cast.
                return (checkBoxValue != null && (bool) checkBoxValue) ;
            }
            set
            {
                DataGridViewCell cell = _grid.Rows[_rowNumber].Cells[_columnNumber];

                // The cell is only written on a real change, to avoid needless value-changed
                // events.
                if (cell.Value == null || (bool) cell.Value != value)
                {
                    cell.Value = value;
                }
             }
        }

        public string TextCheckBox
        {
            get { return _textCheckBox; }
            set { _textCheckBox = value; }
        }

        public int RowNumber
        {
            get { return _rowNumber;}
            set {_rowNumber = value;}
        }

        public int ColumnNumber
        {
            get { return _columnNumber; }
            set { _columnNumber = value; }
        }

        public Color BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
        #endregion

        /// <summary>
        /// The isChecked argument is not stored here; the state comes from the grid cell.
        /// </summary>
        public OptionCheckBox(OptionGroupBoxTable grid, int columnNumber, int rowNumber, string text, bool isChecked)
        {
            _grid = grid;

            _columnNumber = columnNumber;
            _rowNumber = rowNumber;
            _textCheckBox = text;
            
        }
    }
}
