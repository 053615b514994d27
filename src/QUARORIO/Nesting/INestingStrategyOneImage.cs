/*
 * Settings of the single-image strategy: centering, and an orientation of type OneImageOrientation
 * rather than ImageOrientation.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Nesting
{
	public interface INestingStrategyOneImage : INestingStrategy
	{
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		bool CenterImage { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		OneImageOrientation ImageOrientation { get; set; }
	}
}
