/*
 * Two enumerations give names to numeric printer codes, one for the device state and one for error
 * conditions; each uses -1 for a value outside the device codes (Unknown for state, NoError for
 * errors).
 */
namespace QUARORIO.PrnShared.Epson.SCS
{
    /// <summary>
    /// The values are out of numeric order and have gaps. Idle is 0x4 while Error is 0x0, so a
    /// default-initialized value of this type reads as Error, not Idle.
    /// </summary>
    public enum EpScsStateId
    {
        Unknown = -1,
        Idle   = 0x4,     
        Error = 0x0,
        Busy = 0x2,     
        Wait = 0x3,          
        PrintDisabled = 0x5, 
        InkDrying = 0x6,
        Cleaning = 0x7,
        Waiting4Paper = 0xB,
        PaperInitializing = 0xC,
        Waiting4Heater = 0xE,
        PrinterInitializing = 0x0F,
        InkCirculation = 0x12, 
    }

    public enum EpScsErrorId
    {
        /// <summary>
        /// NoError is -1 because Fatal already holds 0x00, so a default-initialized value of this
        /// type reads as Fatal.
        /// </summary>
        NoError                 = -1,
        Fatal                   = 0x00,
        PrintingOtherIFData     = 0x01,
        FrontCoverOpen          = 0x02,
        PaperJam                = 0x04,
        InkError                = 0x05,
        OutOfPaper              = 0x06,
        Operating               = 0x07,
        PaperSizeError          = 0x0A,
        PaperEjectError         = 0x0E,
        WasteBottleFull         = 0x10,
        PaperSetError           = 0x17,
        PaperSkewError          = 0x18,
        InkCoverOpen            = 0x1A,
        NoWasteBottle           = 0x22,
        WrongCmd                = 0x24,
        SensorError1            = 0x26,
        SensorError2            = 0x27,
        CleaningFailed          = 0x28,
        MaintenanceCoverOpen    = 0x36,
        WasteNearlyFull         = 0x3C,
        InkNearlyEmpty          = 0x3D,
        TakeUpError             = 0x3E,
        MaintenanceError        = 0x41,
        TakeUpReel              = 0x43,
        MaintenanceKitExpired   = 0x51,
        NoMaintenanceKit        = 0x52,
        InkSedimentationError   = 0x63,
    }
}
