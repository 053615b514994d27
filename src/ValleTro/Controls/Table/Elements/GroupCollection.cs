using System;
using System.Collections.ObjectModel;

namespace ValleTro.Controls.Table.Elements
{
	/// <summary>
	/// The column groups of a table, in display order.
	/// </summary>
	[Serializable]
	public class GroupCollection : Collection<Group>
	{
	}
}
