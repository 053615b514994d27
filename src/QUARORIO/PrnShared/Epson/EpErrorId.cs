/*
 * Printer error codes with explicit values that have gaps, so casting a number that is not listed
 * gives a value with no member name.
 */
namespace QUARORIO.PrnShared.Epson
{
    public enum EpErrorId
    {
        /// <summary>
        /// NoError takes -1, which keeps 0 for Fatal.
        /// </summary>
        NoError = -1,
        Fatal = 0,
        PrintingOtherIFData = 1,
        FrontCoverOpen = 2,
        PaperJam = 4,
        InkError = 5,
        OutOfPaper = 6,
        Operating = 7,
        PaperPathError = 9,
        PaperSizeError = 10,
        MediaTypeError = 12,
        PaperEjectError = 14,
        WasteBottleFull = 16,
        PaperSetError = 23,
        PaperSkewError = 24,
        InkCoverOpen = 26,
        NoWasteBottle = 34,
        WrongCmd = 36,
        SensorError1 = 38,
        SensorError2 = 39,
        CleaningFailed = 40,
        /// <summary>
        /// The Right variants have their own codes, apart from NoWasteBottle and WasteBottleFull.
        /// </summary>
        NoWasteBottleRight = 45,
        WasteBottleFullRight = 46,
        MaintenanceCoverOpen = 54,
        WasteNearlyFull = 60,
        InkNearlyEmpty = 61,
        TakeUpError = 62,
        RemovePaper = 63,
        MaintenanceError = 65,
        SpectroprooferError = 66,
        TakeUpReel = 67,
        MaintenanceKitExpired = 81,
        NoMaintenanceKit = 82,
        InkSedimentationError = 99,
        RollPaperCoverOpen = 108
    }
}
