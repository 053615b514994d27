using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls.OptionGroupBox
{
    /// <summary>
    /// Check box option drawn in the cell of the owning OptionGroupBoxTable that its row and column
    /// number address. It keeps its checked state itself: a resize rebuilds the grid's cells.
    /// </summary>
    internal class OptionCheckBox : IOptionCheckBox
    {
        #region Members

        private object _tag;

        private string _textCheckBox;
        private int _columnNumber;
        private int _rowNumber;
        private Color _backgroundColor;
        private bool _isChecked;
        private readonly OptionGroupBoxTable _grid;
        #endregion

        #region Properties
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; }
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
        /// The option starts with the given checked state.
        /// </summary>
        public OptionCheckBox(OptionGroupBoxTable grid, int columnNumber, int rowNumber, string text, bool isChecked)
        {
            _grid = grid;

            _columnNumber = columnNumber;
            _rowNumber = rowNumber;
            _textCheckBox = text;
            _isChecked = isChecked;
        }
    }
}
