/*
 * Runs nesting and returns its result, with an out flag telling whether any frames are left for
 * processing.
 */
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Nesting
{
	public interface INestingExecutor
	{
		IQuarorioResult ExecuteNesting(out bool someFramesForProcess);
	}
}
