/*
 * Defines a named transaction handle that callers release through IDisposable.
 */
namespace QUARORIO.CPTypes.Transactions
{
	public interface ITransaction : global::System.IDisposable
	{
		string Name { get; }
	}
}
