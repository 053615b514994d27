/*
 * Settings of the single-line strategy. It declares the same members as INestingStrategyAuto, one
 * for one, plus RelativePaperWidthUsageThreshold, without inheriting from that interface, so a
 * change made to one interface is not carried over to the other.
 */
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Nesting
{
  public interface INestingStrategySingleLine : INestingStrategy
  {
    /// <summary>
    /// Max-age settings: an enable flag, a value and a TimeUnit.
    /// </summary>
    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    bool MaxImageAgeEnabled { get; set; }

    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    int MaxImageAgeValue { get; set; }

    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    TimeUnit MaxImageAgeUnit { get; set; }

    /// <summary>
    /// The roll group is enabled by its own flag, while the sheet group below uses
    /// SheetSettingsEnable.
    /// </summary>
    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    bool RollSettingsEnabled { get; set; }

    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    int RollMinPaperUsage { get; set; }

    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    double RollMaxLength { get; set; }

    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    LengthUnit Unit { get; set; }

    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    bool SheetSettingsEnable { get; set; }

    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    int SheetMinPaperUsage { get; set; }

    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    ImageOrientation ImageOrientation { get; set; }

    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    double FrameDistance { get; set; }

    /// <summary>
    /// This int threshold is the one member that INestingStrategyAuto does not have.
    /// </summary>
    [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
    int RelativePaperWidthUsageThreshold { get; set; }
  }
}
