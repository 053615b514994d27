using System;
using System.Drawing;

namespace ValleTro.Controls.Table.Elements
{
	/// <summary>
	/// One column of a <see cref="Group"/>. The ID is passed to the data source to get the column's
	/// cells. HeaderColor colours the column header; BackColor and ForeColor colour the cells of the
	/// column wherever a cell has no colour of its own.
	/// </summary>
	[Serializable]
	public class Column
	{
		private object _id;
		private string _displayName;
		private Color _headerColor = Color.Empty;
		private Color _backColor = Color.Empty;
		private Color _foreColor = Color.Empty;

		public Column(object id, string displayName)
		{
			_id = id;
			_displayName = displayName;
		}

		public Column(object id, string displayName, Color headerColor)
			: this(id, displayName)
		{
			_headerColor = headerColor;
		}

		public object ID
		{
			get { return _id; }
		}

		public string DisplayName
		{
			get { return _displayName; }
		}

		public Color HeaderColor
		{
			get { return _headerColor; }
		}

		public Color BackColor
		{
			get { return _backColor; }
			set { _backColor = value; }
		}

		public Color ForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; }
		}
	}
}
