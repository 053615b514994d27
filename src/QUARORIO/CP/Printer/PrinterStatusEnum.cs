/*
 * Lists the states a printer can report as an int-backed enum, numbered from zero in declaration
 * order. Members from Ready through Calibrating each carry a QUARORIOLabel with display text, the
 * CPTypes Resources type and a search value string. Every member after Calibrating carries no such
 * attribute. Most search values repeat the member name, but some differ, such as BiDiReady for
 * Ready. Because the values are positional, inserting or removing a member shifts the number of
 * every member after it.
 */
using System.Drawing;
using System.Drawing.Design;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.Printer
{
    /// ------------------------------------------------------------------------
    /// <summary>
    /// This enumeration is used to determine the current status of the printer.
    /// </summary>
    /// ------------------------------------------------------------------------
    public enum PrinterStatusEnum
    {
        /// <summary>
        /// printer is ready to accept print jobs
        /// </summary>
        [QUARORIOLabel("Ready", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "BiDiReady")]
        Ready,
        /// <summary>
        /// unknown error
        /// </summary>
        [QUARORIOLabel("Unknown", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Unknown")]
        Unknown,
        /// <summary>
        /// Parsing is 2, since Ready is 0 and Unknown is 1, and each following member adds one.
        /// </summary>
        [QUARORIOLabel("Parsing", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Parsing")]
        Parsing,
        [QUARORIOLabel("Drying", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Drying")]
        Drying,
        [QUARORIOLabel("Printing", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Printing")]
        Printing,
        [QUARORIOLabel("Checking Pens", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "CheckingPens")]
        CheckingPens,
        [QUARORIOLabel("Aligning Pens", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "AligningPens")]
        AligningPens,
        [QUARORIOLabel("Accessing Pens", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "AccessingPens")]
        AccessingPens,
        [QUARORIOLabel("Loading Media", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "LoadingMedia")]
        LoadingMedia,
        [QUARORIOLabel("Unloading Media", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "UnloadingMedia")]
        UnloadingMedia,
        [QUARORIOLabel("Nesting Plots", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "NestingPlots")]
        NestingPlots,
        [QUARORIOLabel("Canceling Print", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "CancelingPrint")]
        CancelingPrint,
        [QUARORIOLabel("Replacing Print Kit", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "ReplacingPrintKit")]
        ReplacingPrintKit,
        [QUARORIOLabel("Offline", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Offline")]
        Offline,
        [QUARORIOLabel("Sleeping", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Sleeping")]
        Sleeping,
        [QUARORIOLabel("Initializing", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Initializing")]
        Initializing,
        /// <summary>
        /// Here the label text and the search value differ: the text is Shutting Down and the
        /// search value is Shutdown.
        /// </summary>
        [QUARORIOLabel("Shutting Down", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Shutdown")]
        Shutdown,
        [QUARORIOLabel("Interacting", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Interacting")]
        Interacting,
        [QUARORIOLabel("Maintenance", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Maintenance")]
        Maintenance,
        [QUARORIOLabel("Service Call", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "ServiceCall")]
        ServiceCall,
        [QUARORIOLabel("Cleaning", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Cleaning")]
        Cleaning,
        [QUARORIOLabel("Not ready", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "NotReady")]
        NotReady,
        /// <summary>
        /// Error is 22, while InternalError (66) and ErrorSoftwareHardware (70) further down are
        /// separate values.
        /// </summary>
        [QUARORIOLabel("Error", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Error")]
        Error,
        [QUARORIOLabel("Cutting", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Cutting")]
        Cutting,
        [QUARORIOLabel("Heating", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Heating")]
        Heating,
        [QUARORIOLabel("InkCirculationProcessing", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "InkCirculationProcessing")]
        InkCirculationProcessing,
        [QUARORIOLabel("Busy", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Busy")]
        Busy,
        [QUARORIOLabel("Waiting", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Waiting")]
        Waiting,
        [QUARORIOLabel("Idle", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Idle")]
        Idle,
        /// <summary>
        /// From PrintDisabled (29) through PrinterInit (34), each label text starts with the prefix
        /// Busy; followed by the detail.
        /// </summary>
        [QUARORIOLabel("Busy; Print disabled", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PrintDisabled")]
        PrintDisabled,
        /// <summary>
        /// InkDrying reuses the search value Drying, which is already given to Drying (3), so a
        /// lookup by search value alone finds two members with that string.
        /// </summary>
        [QUARORIOLabel("Busy; Ink drying", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "Drying")]
        InkDrying,
        /// <summary>
        /// The search value InitStartTriggerWaiting is longer than the member name
        /// InitStartTriggerWait.
        /// </summary>
        [QUARORIOLabel("Busy; Waiting for initialization start trigger", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "InitStartTriggerWaiting")]
        InitStartTriggerWait,
        [QUARORIOLabel("Busy; Paper initializing", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "InitPaper")]
        InitPaper,
        [QUARORIOLabel("Busy; Changing black ink", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "BlackInkChange")]
        BlackInkChange,
        /// <summary>
        /// PrinterInit is 34, and Calibrating follows as 35, the last labelled member.
        /// </summary>
        [QUARORIOLabel("Busy; Printer initializing", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PrinterInit")]
        PrinterInit, 
        /// <summary>
        /// New states go at the end so earlier numbers stay the same. Calibrating's key
        /// is PrinterCalibrating, not Calibrating.
        /// </summary>
        [QUARORIOLabel("Calibrating", ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), SearchValue = "PrinterCalibrating")]
        Calibrating,
        /// <summary>
        /// InputRequired is 36 and opens the run of members without a QUARORIOLabel; each member
        /// from here on is 36 plus its position counted from InputRequired.
        /// </summary>
        InputRequired,
        Inactive,
        Active,
        Warning,
        Restoring,
        Processing,
        Paused,
        InkLoad,
        BuffersBeingCleaned,
        BuffersBeingReplaced,
        Stopping,
        NoInfo,
        /// <summary>
        /// Unlike most members, starting and idle2 are lower-case, and idle2 (49) is a separate
        /// value from Idle (28).
        /// </summary>
        starting,
        idle2,
        cover_open,
        paper_jam,
        PrintActive,
        Aborting,
        InkAdjusting,
        LoadActive,
        FeedActive,
        JobReceiving,
        IdJobReceiving,
        PlateHeating,
        Dryt,
        PrintingStop,
        UnDefinedState,
        AuthorizationRequired,
        DisconnectedState,
        WrongWorkflow,
        InternalError,
        /// <summary>
        /// WarmingUp is 67, distinct from PS_WARMING_UP at 78.
        /// </summary>
        WarmingUp,
        AdjustDrying,
        GoingOffline,
        ErrorSoftwareHardware,
        PrinterInUse,
        ProcessingJob,
        BusyPrinting,
        ProcessingPrintingJob,
        /// <summary>
        /// Online is 75, a different member from Offline (13) and NotConnectedOffline (77).
        /// </summary>
        Online,
        Message,
        NotConnectedOffline,
        /// <summary>
        /// The upper-case underscore members from PS_WARMING_UP (78) to READY_FOR_PROOF (84) are
        /// separate values from similarly named members such as WarmingUp (67) or Paused (42).
        /// </summary>
        PS_WARMING_UP,
        IODATA_PAUSED,
        MANUALFEED,
        WAIT_FOR_SHEET,
        SUPPLIES,
        IODATA_FINISHING,
        READY_FOR_PROOF,
        NotPresent,
        Standby,
        Ripped,
        Span,
        OpenMedia,
        Ground,
        Ripping,
        PrintLoading,
        JobPaused,
        /// <summary>
        /// PrinterOff is the final member at 94, giving 95 values in all, so a state added after it
        /// would take 95.
        /// </summary>
        PrinterOff
    }
}
