using System;

namespace ValleTro.Controls.Table.Elements
{
	/// <summary>
	/// A group of columns, shown under one common header above the column headers.
	/// </summary>
	[Serializable]
	public class Group
	{
		private object _id;
		private string _displayName;
		private ColumnCollection _columns = new ColumnCollection();

		public object ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public string DisplayName
		{
			get { return _displayName; }
			set { _displayName = value; }
		}

		public ColumnCollection Columns
		{
			get { return _columns; }
		}
	}
}
