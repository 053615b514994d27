using System;

namespace ValleTro.Controls.Table.Elements
{
	/// <summary>
	/// Header of one table row: the ID that goes into the position asked of the data source, and the
	/// text shown in the row header.
	/// </summary>
	[Serializable]
	public class Row
	{
		private object _id;
		private string _displayName;

		public Row(object id, string displayName)
		{
			_id = id;
			_displayName = displayName;
		}

		public object ID
		{
			get { return _id; }
		}

		public string DisplayName
		{
			get { return _displayName; }
		}
	}
}
