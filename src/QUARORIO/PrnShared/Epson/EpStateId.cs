/*
 * Printer state codes in three bands: general states below 100, one measure-job band from 100 to
 * 108 and another from 150 to 164, so each band keeps its own numeric range.
 */
namespace QUARORIO.PrnShared.Epson
{
    public enum EpStateId
    {
        /// <summary>
        /// Unknown is -1, below every other state, so 0 stays with Error.
        /// </summary>
        Unknown = -1,
        Error = 0,
        Busy = 2,
        Wait = 3,
        Idle = 4,
        PrintDisabled = 5,
        InkDrying = 6,
        Cleaning = 7,
        ShutDown = 10,
        Waiting4Paper = 11,
        PaperInitializing = 12,
        Waiting4Heater = 14,
        PrinterInitializing = 15,
        /// <summary>
        /// The general band skips numbers such as 1, 8 and 9, and casting those gives values with
        /// no name.
        /// </summary>
        InkCirculation = 18,
        // States read by the SC-P x300 measure job.
        DEF_MEASURE_END = 100,
        DEF_MEDIA_END = 101,
        DEF_CARRIAGE_UNDELINGAGED = 102,
        DEF_WAITING_FOR_RESET = 103,
        DEF_PRINTER_OVERHEAT = 104,
        DEF_PRINTER_OVERCOOL = 105,
        DEF_PREPARING_FOR_PRINT = 106,
        DEF_PRINTING = 107,
        DEF_NO_DEF = 108,
        // States read by the SC-P x500 measure job.
        ReadyAct = 150,
        PromptWait = 151,
        HeaterCoolingWait = 152,
        WaitingForPrinting = 153,
        HeadLock = 154,
        DryTimeFunctionPrintingUSA = 155,
        Maintenance = 156,
        SCTMode = 157,
        CleaningRequested = 158,
        Parking = 159,
        FeedingRequested = 160,
        MediaJamRequested = 161,
        Filling = 162,
        DryingTimeSet = 163,
        WaitPrinting = 164
    }
}
