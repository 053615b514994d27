using System;

namespace ValleTro.Controls.Table.Elements
{
	/// <summary>
	/// Data behind a table. A row is addressed by a position (an array of objects whose
	/// meaning is up to the source), a column by the ID of its <see cref="Column"/>.
	/// </summary>
	public interface ITableSource
	{
		/// <summary>Gets the cell at the given position and column, or null when there is none.</summary>
		Cell GetTableData(object[] position, object columnID);

		/// <summary>Sets the value of one cell.</summary>
		void SetTableData(object[] position, object columnID, object newValue);

		/// <summary>Sets all values of the row at the given position; null removes the row.</summary>
		void SetTableData(object[] position, object[] newRow);

		/// <summary>Gets the row headers of the data.</summary>
		RowCollection GetRowHeaders();
	}
}
