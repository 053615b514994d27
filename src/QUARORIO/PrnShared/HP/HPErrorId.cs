/*
 * Enumerates HP printer error and alert codes with explicit, sparse values. The lower block, from
 * -1 to 108, has gaps between codes, and a second block runs without gaps from 200 to 216.
 */
namespace QUARORIO.PrnShared.HP
{
    /// <summary>
    /// Same names and codes as EpErrorId; code that maps between the two expects the values to
    /// match.
    /// </summary>
    public enum HPErrorId
    {
        /// <summary>
        /// Setting this to -1 keeps the no-error case below Fatal at 0, which is the lowest real
        /// code.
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
        RollPaperCoverOpen = 108,
        // Alert groups of the HP status server (HpStatusServer.GetAlert); no Epson code.
        Error = 200,
        ServicePrinter = 201,
        ReplaceInkCartridge = 202,
        ReplaceInk = 203,
        ReplaceCleaningContainer = 204,
        RollPaperMissing = 205,
        PrinterCoverOpen = 206,
        AddmorePrintMedias = 207,
        MediaCutterOpen = 208,
        NoMediaLoaded = 209,
        OutputCoverOpen = 210,
        PrinterInitializing = 211,
        SwitchPrinterOff = 212,
        Optimizing = 213,
        BinCoverOpen = 214,
        FirmwarUpatde = 215,
        Undef = 216
    }
}
