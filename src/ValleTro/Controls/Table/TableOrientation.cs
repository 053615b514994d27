namespace ValleTro.Controls.Table
{
	/// <summary>
	/// How a <see cref="Table"/> lays out its groups: as columns, the rows of the data source going
	/// down.
	/// </summary>
	public enum TableOrientation
	{
		Columns
	}
}
