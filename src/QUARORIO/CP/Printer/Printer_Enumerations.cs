/*
 * Shared printer enumerations: calibration types, color modes, connection types, message types,
 * ink colors, loaded media status and type, paper mismatch handling, paper orientation and paper
 * paths. Eight of the ten enums give each member an explicit number, so reordering them keeps
 * their values. CaliType and ConnectionType number implicitly from 0 in declaration order, so
 * inserting or moving a member shifts every later value. ColorModes, ErrorType and PaperPath carry
 * a GuidAttribute, which fixes the GUID that Type.GUID reports for them.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Calibration type
    /// </summary>
    public enum CaliType
    {
        /// <summary>Amatix MX3.</summary>
        [QUARORIOLabelAttribute("MX3", ResourceType = typeof(Resources), SearchValue = "CaliType_MX3")]
        ctMX3,
        /// <summary>Amatix MX4.</summary>
        [QUARORIOLabelAttribute("MX4", ResourceType = typeof(Resources), SearchValue = "CaliType_MX4")]
        ctMX4,
        /// <summary>Amatix MX-C.</summary>
        [QUARORIOLabelAttribute("MXC", ResourceType = typeof(Resources), SearchValue = "CaliType_MXC")]
        ctMXC,
        /// <summary>
        /// From here on no member has a label attribute, and values continue implicitly from ctMXC
        /// = 2: Mx3ProCali is 3, Cali0_9 is 5 and LinearizationOnly is 37.
        /// </summary>
        Mx3ProCali,
        MxM4,
        Cali0_9,
        Cali1_10,
        Measured,
        BasicCali,
        CaliAndLin,
        CaliChek,
        CaliTypeCMM,
        CaliTypePlatform,
        CaliTypeInLine,
        Process,
        Xyz,
        Combi,
        Color,
        Mono,
        Densitometer,
        DeviceICC,
        AppleWideGamutDevice,
        OnTheFly,
        UVMania,
        ClassicColor,
        ICM,
        Dot,
        Form,
        HighQuality,
        ColorMatch,
        /// <summary>
        /// None is 30, not 0, so default(CaliType) and an unset field read as ctMX3 rather than
        /// None.
        /// </summary>
        None,
        GamutCali,
        CaliPrelin,
        SpectroProofCali,
        SpectroDotGainCali,
        DummyCali,
        DotGainStep,
        LinearizationOnly
    };

    /// <summary>
    /// ColorModes
    /// </summary>
    [GuidAttribute("9ABBB818-7942-413e-BFC1-FB7458416363")]
    public enum ColorModes
    {
        /// <summary>none enum.</summary>
        none = 0,
        /// <summary>The mode4Colors enum.</summary>
        mode4Colors = 1,
        /// <summary>The mode6Colors enum.</summary>
        mode6Colors = 2,
        /// <summary>The mode8Colors enum.</summary>
        mode8Colors = 3,
        /// <summary>The modeCMYKOG enum.</summary>
        modeCMYKOG = 4,
        /// <summary>The mode6ColorsD enum.</summary>
        mode6ColorsD = 5,
        /// <summary>
        /// Values continue explicitly from mode6ColorsD = 5 without gaps up to _6C_IPC = 12; a new
        /// mode must take a number not yet used.
        /// </summary>
        ColMode_10c = 6,
        Inks10 = 7,
        ColMode_7c = 8,
        Colors40 = 9,
        KLcLmCyMy = 10,
        KLcLmCyMyX = 11,
        _6C_IPC = 12
    }

    /// <summary>
    /// Enumerates all possible connection types between QUARORIO server and the printer.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>Proofer - connection via the QUARORIO Printsrv (e.g. ColorProof Protocol).</summary>
        Proofer,
        /// <summary>SCSI - connection via SCSI device (e.g. Olivetti PG-240ex).</summary>
        SCSI,
        /// <summary>Spooler - connection via a print spooler (e.g. Canon s4000 PS's).</summary>
        Spooler,
        /// <summary>TCP/IP - connection via ethernet (e.g. Epson Pro 7450).</summary>
        TcpIp,
        /// <summary>USB connection</summary>
        USB,
        /// <summary>
        /// Members from here on lack summaries and take implicit values after USB = 4, so ETHERNET
        /// is 5, LPR is 8 and BraraNexRIP is 13; the trailing comma after the last member is legal
        /// C#.
        /// </summary>
        ETHERNET,
        NetworkPrinterWithIp,
        TCPIPNamedPrinter,
        LPR,
        Server,
        IPPR,
        SpoolerOnly,
        NetworkOrUsb,
        BraraNexRIP,
    };

    /// <summary>
    /// An error message type.
    /// </summary>
    [GuidAttribute("B93970D4-5DB2-4570-95A4-F4FF8FCE796D")]
    public enum ErrorType
    {
        /// <summary>
        /// Error is 0 and NoError is 2, so default(ErrorType) reads as Error; a no-error state has
        /// to be assigned explicitly.
        /// </summary>
        Error = 0,
        Info = 1,
        NoError = 2,
        Warning = 3,
        MaintenanceInformation = 4,
        PrinterState = 5,
        PrinterError = 6
    }

    /// <summary>
    /// Ink colors.
    /// </summary>
    public enum InkColorEnum
    {
        /// <summary>
        /// Gloss is 0 and so the default value; Unknown (28), NotAvailable (32), None (39), Invalid
        /// (55) and NotSpecified (61) are separate non-zero members.
        /// </summary>
        Gloss = 0,
        Cyan = 1,
        LightCyan = 2,
        Magenta = 3,
        LightMagenta = 4,
        Yellow = 5,
        Gray = 6,
        LightGray = 7,
        DarkGray = 8,
        Black = 9,
        PhotoBlack = 10,
        MatteBlack = 11,
        Red = 12,
        Green = 13,
        Blue = 14,
        Orange = 15,
        Violet = 16,
        LightBlack = 17,
        LightLightBlack = 18,
        White = 19,
        White1 = 20,
        MetallicSilver = 21,
        Cleaning = 22,
        Cleaning1 = 23,
        Cleaning2 = 24,
        Maintenance = 25,
        Wiper = 26,
        Primer = 27,
        Unknown = 28,
        Chromaticred = 29,
        Chromaticblue = 30,
        Chromaticgreen = 31,
        NotAvailable = 32,
        EXTRA_DARK_PHOTO_CYAN = 33,
        EXTRA_DARK_PHOTO_MAGENTA = 34,
        VIVID_YELLOW = 35,
        VIVID_MAGENTA = 36,
        WASTE_INK = 37,
        DUMMY_QUARORIO_0X21 = 38,
        None = 39,
        LightBlue = 40,
        LightYellow = 41,
        LightLightCyan = 42,
        LightLightMagenta = 43,
        Lighter = 44,
        Chrome = 45,
        LargeDropMagenta = 46,
        GLOSS_LEVELER = 47,
        PL_RED = 48,
        MIST = 49,
        CLEARCOAT_MATTE = 50,
        Varnish = 51,
        Premetallic = 52,
        Light_ApplicationType1 = 53,
        Stretcing = 54,
        Invalid = 55,
        PhotoMagenta = 56,
        PhotoCyan = 57,
        PhotoGray = 58,
        MaintenanceTank = 59,
        InfoNotAvail = 60,
        NotSpecified = 61,
        HH = 62,
        NotUsed = 63,
        icLtLtGray = 64,
        Optimizer = 65,
        Transparent = 66,
        lk_lc_lm_l_lk_o_g_v = 67,
        /// <summary>
        /// Values run from 0 to 68 without gaps; each is explicit, so a new ink must take an unused
        /// number.
        /// </summary>
        lk_lc_lm_lk_o_v_g_m_y_c = 68
    }

    /// <summary>
    /// Status of the loaded media.
    /// </summary>
    public enum LoadedMediaStatus
    {
        /// <summary>
        /// OK is 0, making it the default, while Unknown is 7 and INFOS_NONE is 12.
        /// </summary>
        OK = 0,
        UpdateOK = 1,
        LibraryMissing = 2,
        UpdateFailure = 3,
        Error = 4,
        Mit_Ok = 5,
        SoftwareUnAvailable = 6,
        Unknown = 7,
        Mit_Synchronized = 8,
        INFOS_SUCCESS = 9,
        INFOS_UNLOADED_MCT_UNKNOWN = 10,
        INFOS_UNLOADED_MEDIACONFIGRATIONTOOL_NOTINSTALL = 11,
        INFOS_NONE = 12
    }

    /// <summary>
    /// Type of the loaded media.
    /// </summary>
    public enum LoadedMediaType
    {
        /// <summary>
        /// Empty is 0, so an unset LoadedMediaType reads as Empty.
        /// </summary>
        Empty = 0,
        Sheet = 1,
        Roll = 2,
        Medium = 3,
        OtherSizes = 4
    }

    /// <summary>
    /// Handling of a paper mismatch.
    /// </summary>
    public enum PaperMismatchEnum
    {
        /// <summary>
        /// DontCheck is 0 and therefore the default; HoldJob (4) and Hold (7) are distinct members
        /// with distinct values.
        /// </summary>
        DontCheck = 0,
        Log = 1,
        StopPrinting = 2,
        ChangeCP = 3,
        HoldJob = 4,
        Lock = 5,
        HandleAutomatically = 6,
        Hold = 7
    }

    /// <summary>
    /// Paper orientation.
    /// </summary>
    public enum PaperOrientation
    {
        /// <summary>
        /// Only none, Portrait and Landscape carry label attributes; Rollpaper (3) and Sheet (4)
        /// have none, and none = 0 is the default.
        /// </summary>
        [QUARORIOLabelAttribute("No Orientation", ResourceType = typeof(Resources), SearchValue = "NoOrientation")]
        none = 0,
        [QUARORIOLabelAttribute("Portrait", ResourceType = typeof(Resources), SearchValue = "Portrait")]
        Portrait = 1,
        [QUARORIOLabelAttribute("Landscape", ResourceType = typeof(Resources), SearchValue = "Landscape")]
        Landscape = 2,
        Rollpaper = 3,
        Sheet = 4,
    }

    /// <summary>
    /// Paper path.
    /// </summary>
    [GuidAttribute("2D56C57A-A770-41a4-BE3F-2E99B980E3EC")]
    public enum PaperPath
    {
        /// <summary>
        /// none = 0 is the default path; all values are explicit and run without gaps up to
        /// ManualRear = 39.
        /// </summary>
        none = 0,
        Roll = 1,
        ManualFeed = 2,
        PaperTray1 = 3,
        PaperTray2 = 4,
        PaperTray3 = 5,
        PaperTray4 = 6,
        PaperTray5 = 7,
        RearFeed = 8,
        ThickPaperFeed = 9,
        FrontManual = 10,
        PrinterDefault = 11,
        BackRoll = 12,
        Reel = 13,
        SingleSheet = 14,
        ThickManual = 15,
        Top = 16,
        Cassette1 = 17,
        /// <summary>
        /// Roll (1) and Roll2 (18), like Cassette1 (17), Cassette (20) and DoubleCassette (38), are
        /// separate members whose values bear no numeric relation to each other.
        /// </summary>
        Roll2 = 18,
        /// <summary>
        /// This Sheet (19) is a PaperPath member, distinct from PaperOrientation.Sheet (4) and
        /// LoadedMediaType.Sheet (1).
        /// </summary>
        Sheet = 19,
        Cassette = 20,
        SheetCutterFactory = 21,
        RL = 22,
        MT = 23,
        CS = 24,
        IM = 25,
        ManualTop = 26,
        RollWithPeelofferr = 27,
        Stiff = 28,
        ForceRoll = 29,
        ForceSheetCassette = 30,
        ForceSheetManual = 31,
        ForceSheetRear = 32,
        InDeviceRoll = 33,
        RollMediaHandling = 34,
        ManualMediaHandling = 35,
        COUPLING = 36,
        MANUALSIZE = 37,
        DoubleCassette = 38,
        ManualRear = 39
    }
}
