/*
 * Gives workflow elements a Common-tagged Name and an untagged Message.
 */
using QUARORIO.CP.Proxy;

namespace QUARORIO.Types
{
	public interface IWorkflowElement
		: QUARORIO.Caching.Interfaces.IElement
	{
		[ValidationUseCase(UseCase = UpdateUseCase.Common)]
		string Name { get; set; }

		string Message { get; set; }
	}
}
