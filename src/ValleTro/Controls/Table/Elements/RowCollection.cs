using System;
using System.Collections.ObjectModel;

namespace ValleTro.Controls.Table.Elements
{
	/// <summary>
	/// The rows of a table, in display order.
	/// </summary>
	[Serializable]
	public class RowCollection : Collection<Row>
	{
	}
}
