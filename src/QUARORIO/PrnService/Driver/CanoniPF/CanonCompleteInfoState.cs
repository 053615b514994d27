/*
 * Completion results a job can end with, held as a signed byte. The codes are sparse, so a raw
 * code that is not listed here still casts without error but matches no name.
 */
namespace QUARORIO.PrnService.Driver.CanoniPF
{
    public enum CanonCompleteInfoState : sbyte
    {
        Unknown = 0,
        Success = 1,
        Error = 3,
        Cancelled = 6,
        ErrorTimeout = 13,
        ErrorPowerOff = 16,
        ErrorAccountLimit = 17,
        SuccessAccountLimit = 18,
        ErrorBoxStore = 19,
        ErrorScript = 20,
        ErrorMemoryFull = 21,
        ErrorCancelFP = 22,
        ErrorAuthentification = 23,
        CancelledManagement = 24,
        ErrorTiff = 25,
        ErrorImageDecode = 26,
        ErrorArchive = 27,
        WarningHpgl = 28,
        WarningGaroImage = 29,
        WarningGaroSettings = 30
    }
}
