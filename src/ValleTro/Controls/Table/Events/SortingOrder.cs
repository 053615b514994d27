namespace ValleTro.Controls.Table.Events
{
	/// <summary>
	/// Order a column is sorted in.
	/// </summary>
	public enum SortingOrder
	{
		Ascending,
		Descending
	}
}
