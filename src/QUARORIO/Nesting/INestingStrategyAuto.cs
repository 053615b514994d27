/*
 * Settings of an automatic nesting strategy, each tagged with the Layout validation use case.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Nesting
{
	public interface INestingStrategyAuto : INestingStrategy
	{
		/// <summary>
		/// The maximum image age is split into three properties: an enable flag, an int value and a
		/// TimeUnit.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		bool MaxImageAgeEnabled { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		int MaxImageAgeValue { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		TimeUnit MaxImageAgeUnit { get; set; }

		/// <summary>
		/// The roll settings group has an enable flag, an int minimum paper usage and a double
		/// maximum length.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		bool RollSettingsEnabled { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		int RollMinPaperUsage { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		double RollMaxLength { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		LengthUnit Unit { get; set; }

		/// <summary>
		/// The sheet group has its own enable flag and minimum paper usage, but no length limit.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		bool SheetSettingsEnable { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		int SheetMinPaperUsage { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		ImageOrientation ImageOrientation { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.Layout)]
		double FrameDistance { get; set; }

	}
}
