namespace ValleTro.Controls.Table.Events
{
	/// <summary>
	/// What the table itself reordered for a sort. The table reorders nothing itself: the handler of
	/// Table.OnSorted reorders the data.
	/// </summary>
	public enum SortingType
	{
		None
	}
}
