/*
 * Runs ripping and reports the outcome as an IQuarorioResult.
 */
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Rip
{
	public interface IRipExecutor
	{
		IQuarorioResult ExecuteRipping();
	}
}
