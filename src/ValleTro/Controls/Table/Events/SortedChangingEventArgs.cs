using System;

namespace ValleTro.Controls.Table.Events
{
	/// <summary>
	/// Sent when the user asks to sort the table by a column.
	/// </summary>
	public class SortedChangingEventArgs : EventArgs
	{
		private object _id;
		private SortingOrder _order;
		private SortingType _type;

		public SortedChangingEventArgs(object id, SortingOrder order, SortingType type)
		{
			_id = id;
			_order = order;
			_type = type;
		}

		/// <summary>ID of the column to sort by.</summary>
		public object ID
		{
			get { return _id; }
		}

		public SortingOrder Order
		{
			get { return _order; }
		}

		public SortingType Type
		{
			get { return _type; }
		}
	}
}
