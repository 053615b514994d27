/*
 * Starts and commits named transactions, either through a disposable handle or through calls that
 * return results, with matching delegate shapes.
 */
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.Transactions
{
	public delegate IQuarorioResult TranscationCommitted(string name);

	public delegate IQuarorioResult TranscationStarted(string name);

	public interface ITransactionManager
	{
		ITransaction CreateAndStart(string name);

		IQuarorioResult StartTransaction(string name);

		IQuarorioResult CommitTransaction(string name);
	}
}
