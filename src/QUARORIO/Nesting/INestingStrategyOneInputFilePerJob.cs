/*
 * Settings of a strategy that makes one job per input file: unit, orientation, frame distance and
 * a page limit, all Layout-validated.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Nesting
{
	public interface INestingStrategyOneInputFilePerJob : INestingStrategy
	{
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		LengthUnit Unit { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		ImageOrientation ImageOrientation { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		double FrameDistance { get; set; }

		/// <summary>
		/// An int cap on the number of pages a single job may hold.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		int MaximumPagesInJob { get; set; }
	}
}
