/*
 * Lists the reasons a job can stop and wait for user input. The members have no explicit values,
 * so each takes its position from zero: None is 0 and Unknown is 1.
 */
namespace QUARORIO.BasicTypes.States
{
    /// <summary>
    /// Why a job waits for the user to act.
    /// </summary>
    public enum WaitForUserActionUseCase
    {
        /// <summary>
        /// Inserting or reordering members shifts the number of every later member, which matters
        /// wherever these values are stored or passed as numbers.
        /// </summary>
        None,
        Unknown,
        MissingSpotColor,
        StripMissingScreeningVsAttribute,
        ProofProfilesMissingProofConditions,
        RipScreenNotAllowed,
        CalibratePrinter,
        ScreeningForDotproofControlStrips,
        UseCaseConfirmation,
        OpenColorProjectProofConditionChanged,
        OpenColorProjectConfirmChange,
        GradationFileInvalid,
        PaperSizeWarning,
        MediaMismatch,
        LargePaperChange,
        SmallPaperChange,
        PaperOrFileNotMatching,
        InconsistentProofProfiles,
        ScreenTypePlausibility,
        GradationFileExpired,
        DescreeningInvalidChannelName,
        RankError,
        MeasureProofStrip,
        UseCaseError,
        SYSTEM_IS_IDLE,
        PrinterNotCalibrated,
        MediaMismatchBetweenPrinterAndJob,
        /// <summary>
        /// C# names are case sensitive, so this is a separate member from None, with the last
        /// value, 27.
        /// </summary>
        none
    }
}
