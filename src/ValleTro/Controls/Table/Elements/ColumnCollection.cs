using System;
using System.Collections.ObjectModel;

namespace ValleTro.Controls.Table.Elements
{
	/// <summary>
	/// The columns of a <see cref="Group"/>, in display order.
	/// </summary>
	[Serializable]
	public class ColumnCollection : Collection<Column>
	{
	}
}
