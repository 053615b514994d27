using System;
using System.Drawing;

namespace QUARORIO.CPTypes.Types
{
	/// <summary>
	/// Passed to a FormatCellEventHandler before a data grid cell is painted. The handler may set
	/// the brushes (and whether the column must dispose of them), grey the cell out, or take over
	/// the drawing.
	/// </summary>
	public class DataGridFormatCellEventArgs : EventArgs
	{
		private readonly int _row;
		private readonly int _column;
		private readonly object _currentCellValue;

		public DataGridFormatCellEventArgs(int row, int column, object currentCellValue)
		{
			_row = row;
			_column = column;
			_currentCellValue = currentCellValue;
			UseBaseClassDrawing = true;
			Permission = true;
		}

		public int Row
		{
			get { return _row; }
		}

		public int Column
		{
			get { return _column; }
		}

		public object CurrentCellValue
		{
			get { return _currentCellValue; }
		}

		public Brush BackBrush { get; set; }

		public Brush ForeBrush { get; set; }

		/// <summary>
		/// True when the column must dispose of BackBrush after painting.
		/// </summary>
		public bool BackBrushDispose { get; set; }

		/// <summary>
		/// True when the column must dispose of ForeBrush after painting.
		/// </summary>
		public bool ForeBrushDispose { get; set; }

		public Font TextFont { get; set; }

		/// <summary>
		/// True when the column must dispose of TextFont after painting.
		/// </summary>
		public bool TextFontDispose { get; set; }

		public bool DisableCell { get; set; }

		/// <summary>
		/// False when the user may not edit the cell; it then keeps the chosen background.
		/// </summary>
		public bool Permission { get; set; }

		/// <summary>
		/// True (the default) lets the column paint the cell itself.
		/// </summary>
		public bool UseBaseClassDrawing { get; set; }
	}
}
