namespace QUARORIO.Db
{
	/// <summary>
	/// Marks an exception after which the failed database work may be tried again
	/// (TransactionRepeater retries it, the callers' catch filters let it through).
	/// </summary>
	public interface IRetryableException
	{
	}
}
