/*
 * Defines the status codes a printer can report as one numbered list, from NoError at 0 up to
 * UnsupportedInkSet at 227 with no gaps. Codes 1 to 49 each carry a QUARORIOLabel with an English
 * text, the resource class QUARORIO.CPTypes.Properties.Resources and a key into it given as
 * SearchValue; codes 50 and up are bare numbers. Several conditions, such as paper out, jams, open
 * covers or low ink, appear under more than one code. Each of those codes is a separate value and
 * must be matched on its own.
 */
using System;
using System.Drawing.Design;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// specifies the current status of the printer.
    /// </summary>
    [Flags]
    public enum PrinterExtendedErrorStatus
    {
        /// <summary>
        /// NoError is 0, so a default or unset value reads as no error; its label is empty, so
        /// nothing is shown for it.
        /// </summary>
        [QUARORIOLabel("")]
        NoError				        =   0,

        /// <summary>
        /// Every code has an explicit number, so reordering members leaves values unchanged, but
        /// changing a number changes what any stored or compared value means.
        /// </summary>
        [QUARORIOLabel("Fatal Error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Fatal_Error")]
        FatalError			        =   1,

        /// <summary>
        /// The label text holds two phrases in one string, joined by a semicolon; CartridgeError
        /// uses the same form.
        /// </summary>
        [QUARORIOLabel("Port is not selected;Printing other I/F data", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Port_Error")]
        PortError			        =   2,

        /// <summary>
        /// CoverOpen is only the front cover; InkCover_Open (18),
        /// MaintenanceBox_CompartmentCover_Open (39), MaintenanceCover_Open (42) and BoxOpened (82)
        /// are distinct codes, so a check for any open cover has to test each of them.
        /// </summary>
        [QUARORIOLabel("Front cover open", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Cover_Open")]
        CoverOpen			        =   3,

        /// <summary>
        /// PaperJam (4) does not include ImageDataJamming (94), MechanicalJam (145),
        /// PaperLoadJamError (159) or PAPERJAM_FINISHER (164); each jam is its own value.
        /// </summary>
        [QUARORIOLabel("Paper jam", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Paper_Jam")]
        PaperJam			        =   4,

        /// <summary>
        /// The label lists several cartridge conditions, all reported under this one code;
        /// Ink_Cartridge_Error (33) is a separate code with its own resource key.
        /// </summary>
        [QUARORIOLabel("Replace ink cartridge;Ink extremely low, Replace Cartridge, No ink cartridge, Disabled Ink cartridge, Wrong dye/pigment/destination/ color, Wrong Logo, Replacing ink cartridge", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Cartridge_Error")]
        CartridgeError		        =   5,

        /// <summary>
        /// PaperOut (6) is separate from NoPaperLoaded (109), PaperNotSet (140),
        /// PaperOutDetectionScan (156), PaperOutDetection (157) and PaperEmptyFinisher (163).
        /// </summary>
        [QUARORIOLabel("Paper out", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Paper_Out")]
        PaperOut			        =   6,

        /// <summary>
        /// PanelWait's key is Panel_Setting. Keys do not follow member names, so look a code's text
        /// up by its SearchValue.
        /// </summary>
        [QUARORIOLabel("Wait for Panel setting", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Panel_Setting")]
        PanelWait			        =   7,

        /// <summary>
        /// As in most codes from 1 to 12, the key inserts an underscore the member name lacks:
        /// PaperPathError becomes PaperPath_Error and SheetSizeError becomes SheetSize_Error.
        /// </summary>
        [QUARORIOLabel("Wrong paper path", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PaperPath_Error")]
        PaperPathError		        =   8,

        /// <summary>
        /// SheetSizeError (9) is distinct from PaperSizeDifference (110), IncorrectPapersize (115)
        /// and PAPER_SIZE_UNSUPPORTED (212).
        /// </summary>
        [QUARORIOLabel("Sheet size error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "SheetSize_Error")]
        SheetSizeError		        =   9,

        [QUARORIOLabel("Sheet eject error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "SheetEject_Error")]
        SheetEjectError		        =   10,

        /// <summary>
        /// Full-box codes are split by unit: MaintenanceBoxFull (11), BorderlessMaintenanceBoxFull
        /// (12), MiddleMaintenanceBox_Full (38) and MbxFullAmbiguity (171) are four separate
        /// values.
        /// </summary>
        [QUARORIOLabel("Maintenance Box full", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MaintenanceBox_Full")]
        MaintenanceBoxFull	        =   11,

        /// <summary>
        /// From PaperCut_Error (13) on, members use underscores. The SearchValue keys are separate
        /// strings, so renaming a member leaves its resource lookup unchanged.
        /// </summary>
        [QUARORIOLabel("Borderless Maintenance Box full", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "BorderlessMaintenanceBox_Full")]
        BorderlessMaintenanceBoxFull =  12,

        /// <summary>
        /// PaperCut_Error (13), CUTTER_ERROR (165) and PAPER_CUT_PROBLEM (209) are three distinct
        /// cut-related values.
        /// </summary>
        [QUARORIOLabel("Paper cut error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PaperCut_Error")]
        PaperCut_Error              =  13,

        [QUARORIOLabel("Paper set lever released", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "LeverFree_Error")]
        LeverFree_Error             =  14,

        /// <summary>
        /// Member name and key are identical here, as they are for most codes from 13 on.
        /// </summary>
        [QUARORIOLabel("Could not detect printer nozzles", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Nozzles_Detect_Error")]
        Nozzles_Detect_Error        =  15,

        [QUARORIOLabel("Paper check error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PaperCheck_Error")]
        PaperCheck_Error            =  16,

        [QUARORIOLabel("Paper skew error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PaperSkew_Error")]
        PaperSkew_Error             =  17,

        [QUARORIOLabel("Ink cover open", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "InkCover_Open")]
        InkCover_Open               =  18,

        /// <summary>
        /// BlackInk_Mismatch (19), VioletLLK_Mismatch (47), InkSet_Mismatch (48) and
        /// UnsupportedInkSet (227) are separate ink-type codes.
        /// </summary>
        [QUARORIOLabel("Black ink type mismatch", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "BlackInk_Mismatch")]
        BlackInk_Mismatch            = 19,

        [QUARORIOLabel("Manual feed sheet is not loaded", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Manual_Sheet_Not_Loaded")]
        Manual_Sheet_Not_Loaded     =  20,

        /// <summary>
        /// MaintenanceTank_Missing (21), BorderlessMaintenanceTank_Missing (22),
        /// MiddleMaintenanceTank_Missing (41) and Maintenance_Kit_Missing (45) each mark a
        /// different unit as not detected.
        /// </summary>
        [QUARORIOLabel("Maintenance tank missing", ResourceType = 
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MaintenanceTank_Missing")]
        MaintenanceTank_Missing =  21,
        [QUARORIOLabel("Borderless maintenance tank missing", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "BorderlessMaintenanceTank_Missing")]
        BorderlessMaintenanceTank_Missing = 22,

        [QUARORIOLabel("Command error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Command_Error")]
        Command_Error = 23,

        /// <summary>
        /// The label names the ink mark sensor, while the member and key say only Gain_Error; the
        /// key alone links the code to its text.
        /// </summary>
        [QUARORIOLabel("Ink mark sensor gain error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Gain_Error")]
        Gain_Error = 24,

        [QUARORIOLabel("Auto adjustment disabled error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "AutoAdjust_Error")]
        AutoAdjust_Error = 25,

        [QUARORIOLabel("Cleaning failed", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Clean_Failed")]
        Clean_Failed = 26,

        [QUARORIOLabel("Cannot open ink cover", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "InkOpen_Failed")]
        InkOpen_Failed = 27,

        /// <summary>
        /// The key "MaintenancTank_Capacity" is spelled differently from the member name; lookup
        /// uses the key exactly as written, so it must match the resource entry, not the member.
        /// </summary>
        [QUARORIOLabel("Not enough maintenance tank capacity", ResourceType = 
            typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MaintenancTank_Capacity")]
        MainenanceTank_Cap_Too_Low = 28,

        /// <summary>
        /// Ink_Too_Low (29), InkNotEnoughGoToPrpConf (134), NoInk (152), LowInk (153), INK_OUT
        /// (204), INK_EMPTY (205) and INK_OUT_COMBINATION (219) are distinct ink-level values. A
        /// test for low or missing ink has to list every one it is meant to catch.
        /// </summary>
        [QUARORIOLabel("Not enough ink", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Ink_Too_Low")]
        Ink_Too_Low = 29,

        /// <summary>
        /// TakeUp_Error (30) and TakeUpReelDevice_Error (32) are separate codes, and Accel_Error
        /// (31) sits between them.
        /// </summary>
        [QUARORIOLabel("Take up error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "TakeUp_Error")]
        TakeUp_Error = 30,

        /// <summary>
        /// Key and label use ACCEL in capitals while the member is Accel_Error; the key must match
        /// the resource entry as spelled.
        /// </summary>
        [QUARORIOLabel("ACCEL error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "ACCEL_Error")]
        Accel_Error = 31,

        [QUARORIOLabel("Take up reel device error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "TakeUpReelDevice_Error")]
        TakeUpReelDevice_Error = 32,

        [QUARORIOLabel("Ink cartridge error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Ink_Cartridge_Error")]
        Ink_Cartridge_Error = 33,

        /// <summary>
        /// Insufficient_Memory (34) and PS_ERROR_LACK_OF_MEMORY (178) are different values.
        /// </summary>
        [QUARORIOLabel("Insufficient memory", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Insufficient_Memory")]
        Insufficient_Memory = 34,

        /// <summary>
        /// Paper_Unloading_Error (35) and SheetEjectError (10) are separate codes with separate
        /// keys.
        /// </summary>
        [QUARORIOLabel("Paper unloading error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Paper_Unloading_Error")]
        Paper_Unloading_Error = 35,

        [QUARORIOLabel("Storage device error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Storage_Device_Error")]
        Storage_Device_Error = 36,

        /// <summary>
        /// Maintenance_Error (37) is distinct from MaintencanceNotExecuted (126),
        /// MAINTENANCE_REQUIRED (207) and MAINTENANCE_URGENT (208).
        /// </summary>
        [QUARORIOLabel("Maintenance error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Maintenance_Error")]
        Maintenance_Error = 37,

        /// <summary>
        /// MiddleMaintenanceBox_Full (38) and MiddleMaintenanceTank_Missing (41) both concern the
        /// middle unit but are separate codes; only the resource key links each to its text.
        /// </summary>
        [QUARORIOLabel("Middle maintenance box is full", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MiddleMaintenanceBox_Full")]
        MiddleMaintenanceBox_Full = 38,

        [QUARORIOLabel("Maintenance box compartment cover is open", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MaintenanceBox_CompartmentCover_Open")]
        MaintenanceBox_CompartmentCover_Open = 39,

        [QUARORIOLabel("Guide error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Guide_Error")]
        Guide_Error = 40,

        /// <summary>
        /// The label says box while the member and key say tank; only the key ties this code to its
        /// resource text.
        /// </summary>
        [QUARORIOLabel("Middle maintenance box not detected", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MiddleMaintenanceTank_Missing")]
        MiddleMaintenanceTank_Missing = 41,

        [QUARORIOLabel("Maintenance cover open", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "MaintenanceCover_Open")]
        MaintenanceCover_Open = 42,

        [QUARORIOLabel("Roll paper folder lock", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Roll_Paper_Folder_Lock")]
        Roll_Paper_Folder_Lock = 43,

        /// <summary>
        /// Maintenance_Kit_Expired (44) and RollExpired (99) are separate expiry codes; only the
        /// first has a label.
        /// </summary>
        [QUARORIOLabel("Maintenance kit expired", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Maintenance_Kit_Expired")]
        Maintenance_Kit_Expired = 44,

        [QUARORIOLabel("Maintenance kit not detected", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Maintenance_Kit_Missing")]
        Maintenance_Kit_Missing = 45,

        [QUARORIOLabel("Ink sedimentation error", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Ink_Sedimentation_Error")]
        Ink_Sedimentation_Error = 46,

        /// <summary>
        /// The label writes Violet/LLK with a slash, while the key VioletLLK_Mismatch has none; no
        /// key in this list contains a slash.
        /// </summary>
        [QUARORIOLabel("Violet/LLK ink type mismatch", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "VioletLLK_Mismatch")]
        VioletLLK_Mismatch = 47,

        [QUARORIOLabel("Ink set mismatch", ResourceType =
        typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "InkSet_Mismatch")]
        InkSet_Mismatch = 48,

        /// <summary>
        /// Append new codes at the end with the next number so existing values keep their
        /// meaning. The device codes from 50 on carry no label.
        /// </summary>
        [QUARORIOLabel("SNMP Authentication Failed", ResourceType =
            typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Snmp_Authentication_Failed")]
        Snmp_Authentication_Failed = 49,
        /// <summary>
        /// Error_00 is 50, so the digits in these names are not their values. The names also skip
        /// some numbers, such as 03 and 08.
        /// </summary>
        Error_00 = 50,
        Error_01 = 51,
        Error_02 = 52,
        Error_04 = 53,
        Error_05 = 54,
        Error_06 = 55,
        Error_07 = 56,
        Error_09 = 57,
        Error_10 = 58,
        Error_14 = 59,
        Error_16 = 60,
        /// <summary>
        /// Error_46 (61) sits between Error_16 and Error_20, so the names are not in numeric order;
        /// find a code by its value, not by where its name would sort.
        /// </summary>
        Error_46 = 61,
        Error_20 = 62,
        Error_21 = 63,
        Error_23 = 64,
        Error_24 = 65,
        Error_26 = 66,
        Error_30 = 67,
        Error_34 = 68,
        /// <summary>
        /// Error_45 (69) likewise breaks the name order, sitting between Error_34 and Error_36.
        /// </summary>
        Error_45 = 69,
        Error_36 = 70,
        Error_38 = 71,
        Error_39 = 72,
        Error_40 = 73,
        Error_59 = 74,
        Error_60 = 75,
        Error_61 = 76,
        Error_62 = 77,
        Error_66 = 78,
        Error_67 = 79,
        /// <summary>
        /// Unknown (80) is not the default, because a zero or unset value is NoError.
        /// UnspecifiedError (108) and OtherError (136) are further general codes with their own
        /// values.
        /// </summary>
        Unknown = 80,
        WateTankFull = 81,
        BoxOpened = 82,
        Scrape = 83,
        DustBoxFull = 84,
        DevelEmptyZero = 85,
        FixerEmptyZero = 86,
        FixerReplacement = 87,
        DevelReplacement = 88,
        DevelAlarm = 89,
        DevelExchange = 90,
        ConfirmPlateNumber = 91,
        ConfirmPlateSize = 92,
        ConfirmRecycleTank = 93,
        ImageDataJamming = 94,
        PrinterTemperatureError = 95,
        ImageDataErrorJobCanceled = 96,
        UsedDevelTankHolderPairingError = 97,
        UsedFixerTankHolderPairingError = 98,
        RollExpired = 99,
        /// <summary>
        /// PrinterError (100) and PrinterError2 (101) are separate values.
        /// </summary>
        PrinterError = 100,
        PrinterError2 = 101,
        /// <summary>
        /// The ServiceCallError suffixes do not follow the values: ServiceCallError4 is 103,
        /// ServiceCallError5 is 104, ServiceCallError2 is 105 and ServiceCallError3 is 106.
        /// </summary>
        ServiceCallError = 102,
        ServiceCallError4 = 103,
        ServiceCallError5 = 104,
        ServiceCallError2 = 105,
        ServiceCallError3 = 106,
        /// <summary>
        /// Names from here on mix casing styles, such as nfpEp..., wasteInkEndSoon, FINISHER_ERROR
        /// and PS_ERROR_.... Enum.Parse and Enum.TryParse match case-sensitively unless told to
        /// ignore case, so text must match these spellings exactly.
        /// </summary>
        nfpEpError_printertype_config_does_not_match_server_config = 107,
        UnspecifiedError = 108,
        NoPaperLoaded = 109,
        PaperSizeDifference = 110,
        SpoolFull = 111,
        OriginalPaperedge = 112,
        NoTaskData = 113,
        IncorrectPaperType = 114,
        IncorrectPapersize = 115,
        NoPrintCommandPulled = 116,
        NotMatchCarriageTypeBetweenDriverAndPrinter = 117,
        MatteBoardLevelerHigh = 118,
        RemainingInkAmountIsReset = 119,
        WasteInkIFullFailure = 120,
        UsbConnectionCheckError = 121,
        PringingTimeoutError = 122,
        MoreSheetsInFeeder = 123,
        /// <summary>
        /// wasteInkEndSoon (124) and wasteInkFull (125) begin in lower case. WasteInkIFullFailure
        /// (120) and WasteFullAmbiguity (161) are further waste codes with their own values.
        /// </summary>
        wasteInkEndSoon = 124,
        wasteInkFull = 125,
        MaintencanceNotExecuted = 126,
        printerNeedsToBeStopped = 127,
        inputChannelError = 128,
        prepAndLoadTemp = 129,
        ClnDryFailure = 130,
        PrintDurationTooLong = 131,
        HdrMaintTimeOut = 132,
        SpotColorRestriction = 133,
        InkNotEnoughGoToPrpConf = 134,
        ReplaceCartNotCompleted = 135,
        OtherError = 136,
        CuttingProgreess = 137,
        ReplaceCartStartSoon = 138,
        RemoveSheetFromPaperGuide = 139,
        PaperNotSet = 140,
        CustomMedia = 141,
        MainMotorError = 142,
        ScanMototError = 143,
        IdlingMotorError = 144,
        MechanicalJam = 145,
        RoundingError = 146,
        RibbonError = 147,
        MediaNotDetected = 148,
        NoPrintHead = 149,
        No2ndPrintHead = 150,
        BadHead = 151,
        NoInk = 152,
        LowInk = 153,
        RibbonSetError = 154,
        ArtechScannerFoundError = 155,
        PaperOutDetectionScan = 156,
        PaperOutDetection = 157,
        WrongMedia = 158,
        PaperLoadJamError = 159,
        BadGaugePosition = 160,
        WasteFullAmbiguity = 161,
        FINISHER_ERROR = 162,
        PaperEmptyFinisher = 163,
        PAPERJAM_FINISHER = 164,
        CUTTER_ERROR = 165,
        BadXMotor = 166,
        BadYMotor = 167,
        IncompMedia = 168,
        No4thPrintHead = 169,
        CleaningUnit = 170,
        MbxFullAmbiguity = 171,
        FANSTOP = 172,
        PAUSEDCALIBRATION = 173,
        WrongSettingsError = 174,
        /// <summary>
        /// The PS_ERROR_ codes run without gaps from 176 to 199.
        /// </summary>
        NoLoaderCalibration = 175,
        PS_ERROR_CUTTER_ABSENCE = 176,
        PS_ERROR_MECHANICAL_FAILURE = 177,
        PS_ERROR_LACK_OF_MEMORY = 178,
        PS_ERROR_PROJECTED_WILD = 179,
        PS_ERROR_NEED_REFIL = 180,
        PS_ERROR_OVER_HEAT = 181,
        PS_ERROR_HARDWARE_FAILURE = 182,
        PS_ERROR_CUT_MISFIRE = 183,
        PS_ERROR_MEDIA_POSITION = 184,
        PS_ERROR_PAPER_LOADING = 185,
        PS_ERROR_PH_NOT_AT_HOME = 186,
        PS_ERROR_WHITE_GLUBE = 187,
        PS_ERROR_CART_ORDER = 188,
        PS_ERROR_MEDIA_PRESENCE = 189,
        PS_ERROR_SERVER_ERROR = 190,
        PS_ERROR_BORDER_SETTINGS_ERROR = 191,
        PS_ERROR_NO_PROFILE = 192,
        PS_ERROR_DUPLEX_ERROR = 193,
        PS_ERROR_SUPPLY_END_COUNT = 194,
        PS_ERROR_SUPPLY_NEAR_END = 195,
        PS_ERROR_NEAR_END_INK_BK = 196,
        PS_ERROR_NEAR_END_INK_C = 197,
        PS_ERROR_WRONG_INK_TYPE_C = 198,
        PS_ERROR_WRONG_INK_TYPE_M = 199,
        FILE_JOB_REMOVED_PAPERMODE_UNEXPECTED = 200,
        COMMUNICATION = 201,
        TEST = 202,
        FAN_PROBLEM = 203,
        INK_OUT = 204,
        INK_EMPTY = 205,
        INK_PROBLEM = 206,
        MAINTENANCE_REQUIRED = 207,
        MAINTENANCE_URGENT = 208,
        PAPER_CUT_PROBLEM = 209,
        PLATEN_PROBLEM = 210,
        PAPER_TYPE_UNSUPPORTED = 211,
        PAPER_SIZE_UNSUPPORTED = 212,
        STATION_FAILURE = 213,
        PAPER_NO_LOAD_TRAY = 214,
        PAPER_NO_REMOVE_TRAY = 215,
        PAPER_NO_SET_TRAY = 216,
        PAPER_NO_LIST_TRAY = 217,
        PAPER_NO_TRAY_SELECT = 218,
        INK_OUT_COMBINATION = 219,
        /// <summary>
        /// The SCAN_ codes form a block from 220 to 226.
        /// </summary>
        SCAN_MAIN = 220,
        SCAN_MOTOR = 221,
        SCAN_SENSOR = 222,
        SCAN_SOURCE = 223,
        SCAN_CALI = 224,
        SCAN_FILM = 225,
        SCAN_SET = 226,
        /// <summary>
        /// UnsupportedInkSet (227) is the highest value and has no trailing comma, so a new member
        /// needs one added here.
        /// </summary>
        UnsupportedInkSet = 227
    }
}
