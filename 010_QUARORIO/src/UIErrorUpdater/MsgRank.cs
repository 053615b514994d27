namespace QUARORIO.UIErrorUpdater
{
	/// <summary>
	/// Info is 0, Warning is 1 and Error is 2. The values are implicit, so declaration order sets
	/// them.
	/// </summary>
	public enum MsgRank
	{
		Info,
		Warning,
		Error
	}
}
