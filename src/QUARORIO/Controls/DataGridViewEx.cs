using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Data grid with a coloured edge, an optional common cell back colour, a last column that can
    /// be stretched to the right edge, and optional trimming of text cell values.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        private Color _edgeColor = Color.Empty;
        private Color _cellBackgroundColor = Color.Empty;
        private bool _resizeLastColumnBeyondRightEdge;
        private bool _trimTextBoxCellText;

        /// <summary>
        /// Gets or sets the colour of the one pixel frame around the grid; Color.Empty draws none.
        /// </summary>
        public Color EdgeColor
        {
            get { return _edgeColor; }
            set
            {
                _edgeColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the back colour of all cells that are not selected; Color.Empty keeps the
        /// colours of the cell styles.
        /// </summary>
        public Color CellBackgroundColor
        {
            get { return _cellBackgroundColor; }
            set
            {
                _cellBackgroundColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the last visible column is widened to reach the right edge of the
        /// grid.
        /// </summary>
        [DefaultValue(false)]
        public bool ResizeLastColumnBeyondRightEdge
        {
            get { return _resizeLastColumnBeyondRightEdge; }
            set
            {
                _resizeLastColumnBeyondRightEdge = value;
                StretchLastColumn();
            }
        }

        /// <summary>
        /// Gets or sets whether the text of text box cells is trimmed when it is shown and when an
        /// edited text is taken over.
        /// </summary>
        [DefaultValue(false)]
        public bool TrimTextBoxCellText
        {
            get { return _trimTextBoxCellText; }
            set
            {
                _trimTextBoxCellText = value;
                Invalidate();
            }
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (!_cellBackgroundColor.IsEmpty)
                e.CellStyle.BackColor = _cellBackgroundColor;
            if (_trimTextBoxCellText && e.Value is string && IsTextBoxCell(e.ColumnIndex, e.RowIndex))
                e.Value = ((string)e.Value).Trim();
            base.OnCellFormatting(e);
        }

        protected override void OnCellParsing(DataGridViewCellParsingEventArgs e)
        {
            if (_trimTextBoxCellText && e.Value is string && e.DesiredType == typeof(string)
                && IsTextBoxCell(e.ColumnIndex, e.RowIndex))
            {
                e.Value = ((string)e.Value).Trim();
                e.ParsingApplied = true;
            }
            base.OnCellParsing(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_edgeColor.IsEmpty)
            {
                using (Pen pen = new Pen(_edgeColor))
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            StretchLastColumn();
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            StretchLastColumn();
        }

        protected override void OnColumnRemoved(DataGridViewColumnEventArgs e)
        {
            base.OnColumnRemoved(e);
            StretchLastColumn();
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            StretchLastColumn();
        }

        private bool IsTextBoxCell(int columnIndex, int rowIndex)
        {
            return columnIndex >= 0 && rowIndex >= 0 && columnIndex < ColumnCount && rowIndex < RowCount
                && Rows[rowIndex].Cells[columnIndex] is DataGridViewTextBoxCell;
        }

        /// <summary>
        /// Widens the last visible column by the free space right of it (never narrows it).
        /// </summary>
        private void StretchLastColumn()
        {
            if (!_resizeLastColumnBeyondRightEdge)
                return;
            DataGridViewColumn last = Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None);
            if (last == null || last.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
                return;

            int used = RowHeadersVisible ? RowHeadersWidth : 0;
            foreach (DataGridViewColumn column in Columns)
            {
                if (column.Visible)
                    used += column.Width;
            }
            int free = DisplayRectangle.Width - used;
            if (free > 0)
                last.Width += free;
        }
    }
}
