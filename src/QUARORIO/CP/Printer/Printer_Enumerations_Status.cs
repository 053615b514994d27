/*
 * Status enumerations for printers: bidirectional online state, bidirectional communication
 * status, ink and print head status, maintenance availability, network quality and printer errors.
 * The first six enums number their members implicitly from 0 in declaration order, so a member's
 * value depends on its position, and inserting one shifts all later values. PrinterErrorStatus
 * instead gives explicit values from 0 to 71 and is marked [Flags]; most of its labelled members
 * point at a Resources entry through SearchValue.
 */
using System;
using QUARORIO.BasicTypes.States;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// BiDirInfoOnlineStatus
    /// </summary>
    public enum BiDirInfoOnlineStatus
    {
        /// <summary>OnLine enumeration</summary>
        OnLine,
        /// <summary>OffLine enumeration</summary>
        OffLine,
        /// <summary>NoConnection enumeration</summary>
        NoConnection,
        /// <summary>Unknown enumeration</summary>
        Unknown,
        /// <summary>
        /// From here values are implicit after Unknown = 3, so PrnInfoStatusError is 4, Ok is 7 and
        /// NoAdress is 9; moving a member above shifts them.
        /// </summary>
        PrnInfoStatusError,
        PrnInfoStatusWarning,
        Not_Ready,
        Ok,
        OfflineByError,
        /// <summary>
        /// NoAdress is 9 here but 26 in BiDirInfoStatus, so an integer cast between the two enums
        /// does not keep it, although NoConnection (2), Unknown (3) and PrnInfoStatusWarning (5)
        /// match.
        /// </summary>
        NoAdress
    }

    /// <summary>
    /// BiDirInfoStatus
    /// </summary>
    public enum BiDirInfoStatus
    {
        /// <summary>Available enumeration</summary>
        Available,
        /// <summary>UnsupportedComms enumeration</summary>
        UnsupportedComms,
        /// <summary>NoConnection enumeration</summary>
        NoConnection,
        /// <summary>Unknown enumeration</summary>
        Unknown,
        /// <summary>ConnectionDataInvalid enumeration</summary>
        ConnectionDataInvalid,
        /// <summary>
        /// Values are implicit throughout, starting from Available = 0, the default;
        /// PrnInfoStatusWarning is 5 and UsbConnectionUsed, the last, is 45.
        /// </summary>
        PrnInfoStatusWarning,
        TcpIpBiDir,
        USBBiDir,
        SpoolerBiDir,
        ReadAll,
        NoBiDir,
        ReadMedium,
        NotAvailable,
        StateDeviceSelectedButPrnPortNotInitialized,
        PortNameInPrnSettingsConflict,
        OpenPrinterFailed,
        SPLIOPathMissing,
        BiDi_Not_Enabled,
        Open_Query_Failed,
        Spooler_Not_Ready,
        BiDirMode,
        RemoteAccessMode,
        ErrorState,
        NoStatusInfoAvailable,
        SpoolerPluginMissing,
        FirmwareTooOld,
        NoAdress,
        NOT_BIDIRECTIONAL,
        /// <summary>
        /// NOT_BIDIRECTIONAL (27), FULL_BIDIRECTINONAL (28) and PARTIAL_BIDIRECTIONAL (29) are
        /// distinct from NoBiDir (10), BiDirMode (20) and BidirectionalMode (38), so a comparison
        /// against one does not match the others.
        /// </summary>
        FULL_BIDIRECTINONAL,
        PARTIAL_BIDIRECTIONAL,
        ePRINTSRV_OK,
        eTCPIP_OK,
        eBIDIRINFO_IDLE,
        NotApplicableForConnectionType,
        NotBidiCapable,
        ConnectionTypeNotSupported,
        ConnectionFail,
        ResultsReadback,
        BidirectionalMode,
        OfflineMode,
        SUPPORTED,
        FromCache,
        FromPrinter,
        BiDirIntfDisabled,
        BiDirIntfEnabled,
        UsbConnectionUsed
    }

    /// <summary>
    /// InkStatus
    /// </summary>
    public enum InkStatus
    {
        /// <summary>
        /// OK is 0 and the default; the rest follow in declaration order up to InstallationError =
        /// 8.
        /// </summary>
        OK,
        InkLow,
        InkNearlyOut,
        InkOut,
        Missing,
        Incorrect,
        Failure,
        Stable,
        InstallationError
    }

    /// <summary>
    /// PrintHeadStatus
    /// </summary>
    public enum PrintHeadStatus
    {
        /// <summary>
        /// Shares names with InkStatus but not numbers: Failure is 1 here and 6 there, Incorrect 2
        /// against 5, Missing 3 against 4, and InstallationError 4 against 8. Convert between them
        /// by name, not by cast.
        /// </summary>
        OK,
        Failure,
        Incorrect,
        Missing,
        InstallationError
    }

    /// <summary>
    /// MaintenanceStatus
    /// </summary>
    public enum MaintenanceStatus
    {
        /// <summary>
        /// Available is 0 and so the default; Unknown, the last member, is 3.
        /// </summary>
        Available,
        Unavailable,
        NoBiDirectional,
        Unknown
    }

    /// <summary>
    /// NetworkQuality
    /// </summary>
    public enum NetworkQuality
    {
        /// <summary>
        /// NoError is 0, the default, followed by PingTimeout 1, PingDelay 2, Good 3 and Optimal 4;
        /// the trailing comma is legal.
        /// </summary>
        NoError,
        PingTimeout,
        PingDelay,
        Good,
        Optimal,
    }

    /// <summary>
    /// PrinterError
    /// </summary>
    [Flags]
    public enum PrinterErrorStatus
    {
        /// <summary>
        /// NoError = 0 is the default; every member from here to SetupIncomplete carries a label
        /// attribute, and values are explicit from 0 to 71.
        /// </summary>
        [QUARORIOLabelAttribute("")]
        NoError = 0,
        [QUARORIOLabelAttribute("Unknown Error", ResourceType = typeof(Resources), SearchValue = "Unknown_Error")]
        Unknown = 1,
        [QUARORIOLabelAttribute("Parsing Error", ResourceType = typeof(Resources), SearchValue = "Parsing_Error")]
        ParsingError = 2,
        [QUARORIOLabelAttribute("Blocking Error", ResourceType = typeof(Resources), SearchValue = "PrinterError_Blocking")]
        BlockingError = 3,
        [QUARORIOLabelAttribute("Door Open", ResourceType = typeof(Resources), SearchValue = "PrinterError_DoorOpen")]
        DoorOpen = 4,
        [QUARORIOLabelAttribute("Media Jam", ResourceType = typeof(Resources), SearchValue = "Media_Jam")]
        InternalMediaJam = 5,
        [QUARORIOLabelAttribute("Pen Missing", ResourceType = typeof(Resources), SearchValue = "PrinterError_PenMissing")]
        MissingPen = 6,
        [QUARORIOLabelAttribute("Pen Incorrect", ResourceType = typeof(Resources), SearchValue = "Pen_Incorrect")]
        IncorrectPen = 7,
        [QUARORIOLabelAttribute("Media Out", ResourceType = typeof(Resources), SearchValue = "PrinterError_MediaOut")]
        MediaOut = 8,
        [QUARORIOLabelAttribute("Media Nearly Out", ResourceType = typeof(Resources), SearchValue = "Media_Nearly_Out")]
        MediaNearlyOut = 9,
        [QUARORIOLabelAttribute("Replace Pen", ResourceType = typeof(Resources), SearchValue = "Replace_Pen")]
        ReplacePen = 10,
        [QUARORIOLabelAttribute("Wrong Media Lever Position", ResourceType = typeof(Resources), SearchValue = "Wrong_Lever_Position")]
        WrongMediaLeverPosition = 11,
        [QUARORIOLabelAttribute("Media Alignment Required", ResourceType = typeof(Resources), SearchValue = "Media_Alignment_Required")]
        MediaAlignmentRequired = 12,
        [QUARORIOLabelAttribute("Wrong Media Format", ResourceType = typeof(Resources), SearchValue = "Wrong_Media_Format")]
        WrongMediaFormat = 13,
        [QUARORIOLabelAttribute("Media Mispositioned", ResourceType = typeof(Resources), SearchValue = "Media_Mispositioned")]
        MediaMispositioned = 14,
        [QUARORIOLabelAttribute("Media Edge Not Detected", ResourceType = typeof(Resources), SearchValue = "Media_Edge_Not_Detected")]
        MediaEdgeNotDetected = 15,
        [QUARORIOLabelAttribute("Ink Empty", ResourceType = typeof(Resources), SearchValue = "PrinterError_InkEmpty")]
        InkEmpty = 16,
        [QUARORIOLabelAttribute("Ink Missing", ResourceType = typeof(Resources), SearchValue = "PrinterError_InkMissing")]
        InkMissing = 17,
        [QUARORIOLabelAttribute("Ink Incorrect", ResourceType = typeof(Resources), SearchValue = "Ink_Incorrect")]
        InkIncorrect = 18,
        [QUARORIOLabelAttribute("Ink Failure", ResourceType = typeof(Resources), SearchValue = "Ink_Failure")]
        InkFailure = 19,
        [QUARORIOLabelAttribute("Ink Low", ResourceType = typeof(Resources), SearchValue = "Ink_Low")]
        InkLow = 20,
        [QUARORIOLabelAttribute("Ink Nearly Out", ResourceType = typeof(Resources), SearchValue = "Ink_Nearly_Out")]
        InkNearlyOut = 21,
        [QUARORIOLabelAttribute("Pen Cleaner Missing", ResourceType = typeof(Resources), SearchValue = "Pen_Cleaner_Missing")]
        PenCleanerMissing = 22,
        [QUARORIOLabelAttribute("Pen Cleaner Incorrect", ResourceType = typeof(Resources), SearchValue = "Pen_Cleaner_Incorrect")]
        PenCleanerIncorrect = 23,
        [QUARORIOLabelAttribute("End of Pen Life Reached", ResourceType = typeof(Resources), SearchValue = "End_Pen_Life")]
        PenLifeEndReached = 24,
        [QUARORIOLabelAttribute("Service Needed", ResourceType = typeof(Resources), SearchValue = "Service_Needed")]
        NeedsService = 25,
        [QUARORIOLabelAttribute("Printer is offline", ResourceType = typeof(Resources), SearchValue = "Printer_Offline")]
        Offline = 26,
        [QUARORIOLabelAttribute("Printer is paused", ResourceType = typeof(Resources), SearchValue = "Printer_Paused")]
        Paused = 27,
        /// <summary>
        /// The label text here is "Printer not ready"; as with MissingPen, IncorrectPen and
        /// InternalMediaJam, the label differs from the member name.
        /// </summary>
        [QUARORIOLabelAttribute("Printer not ready", ResourceType = typeof(Resources), SearchValue = "NotReady")]
        SetupIncomplete = 28,
        /// <summary>
        /// From PressOrCoverOpenInk (29) on, no member carries a label attribute.
        /// </summary>
        PressOrCoverOpenInk = 29,
        InkLowerLimit = 30,
        InkCartridge = 31,
        InkWaste = 32,
        Info = 33,
        Hardware = 34,
        Mechanical = 35,
        Consumables = 36,
        Electrical = 37,
        LimitsExceeded = 38,
        /// <summary>
        /// PrinterError here is 39, unrelated to ErrorType.PrinterError, which is 6.
        /// </summary>
        PrinterError = 39,
        HardwareError = 40,
        PaperError = 41,
        /// <summary>
        /// InkError (42) and INK_ERROR (71) differ only in case; C# identifiers are case-sensitive,
        /// so they are separate members with separate values.
        /// </summary>
        InkError = 42,
        MaintenanceFull = 43,
        ClientError = 44,
        Error = 45,
        OutOfAdjustments = 46,
        Cancel = 47,
        OutOfToner = 48,
        GeneralIOError = 49,
        Deactivated = 50,
        /// <summary>
        /// Communication_Error (51) and COMMUNICATION_ERROR (53) are likewise separate members, on
        /// either side of NoCommunicationToPrinter (52).
        /// </summary>
        Communication_Error = 51,
        NoCommunicationToPrinter = 52,
        COMMUNICATION_ERROR = 53,
        NotPresent = 54,
        PrintCanceled = 55,
        PowerDown = 56,
        InkFault = 57,
        CutError = 58,
        CuttingMechanismError = 59,
        PrintHeadError = 60,
        PlarenError = 61,
        StackerError = 62,
        InlineSensorError = 63,
        SpindleError = 64,
        InkSystemError = 65,
        InitializationRequired = 66,
        CarriageError = 67,
        FanError = 68,
        InkDoorOpen = 69,
        MediaTypeMismatch = 70,
        /// <summary>
        /// 71 is the highest value; each member is explicit, so a new one needs an unused number.
        /// </summary>
        INK_ERROR = 71
    }
}
