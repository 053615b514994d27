/*
 * Lists every state a print job can report, as one COM-visible enum whose numbers come only from
 * member order. The first 22 members carry a QUARORIOLabel giving a display text, a SearchValue
 * key and the Resources class. The rest are bare names that add numbers and have no label. A
 * member's number is its zero-based position, so the worked values below are counted from the top.
 */
using System;
using System.Resources;
using System.Runtime.InteropServices;

using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes
{
  /// <summary>
  /// COM-visible with a fixed Guid and implicit values, Waiting=0 through HeldWaitngForConfig=21.
  /// Inserting or reordering shifts every later number, so add new members at the end.
  /// </summary>
  [Guid("BADFA6BF-FAED-4109-B5A8-F623493DB07B")]
  [ComVisible(true)]
  public enum PrintStatus
  {
    /// <summary>
    /// The first argument is the display text and SearchValue is a separate key.
    /// default(PrintStatus) is 0, so a status field that is never set reads as Waiting, not as None
    /// or Unknown.
    /// </summary>
    [QUARORIOLabel("Waiting", SearchValue = "Waiting", ResourceType = typeof(Resources))]
    Waiting,

    [QUARORIOLabel("Ready", SearchValue ="Ready", ResourceType = typeof(Resources))]
    Ready,

    [QUARORIOLabel("Held", SearchValue = "Held", ResourceType = typeof(Resources))]
    Held,

    [QUARORIOLabel("Processing", SearchValue = "Processing", ResourceType = typeof(Resources))]
    Processing,

    /// <summary>
    /// The SearchValue is Error2, not Error.
    /// </summary>
    [QUARORIOLabel("Error", SearchValue = "Error2", ResourceType = typeof(Resources))]
    Error,

    [QUARORIOLabel("Canceled", SearchValue = "Canceled", ResourceType = typeof(Resources))]
    Canceled,

    /// <summary>
    /// The text "Waiting To Finish" and the key WaitForFinish differ. Here the key, not the text,
    /// matches the member name.
    /// </summary>
    [QUARORIOLabel("Waiting To Finish", SearchValue = "WaitForFinish", ResourceType = typeof(Resources))]
    WaitForFinish,

    [QUARORIOLabel("Finished", SearchValue = "Finished", ResourceType = typeof(Resources))]
    Finished,

    [QUARORIOLabel("Preprocessing", SearchValue = "Preprocessing", ResourceType = typeof(Resources))]
    Preprocessing,

    [QUARORIOLabel("Waiting For User Action", SearchValue = "WaitForUserAction", ResourceType = typeof(Resources))]
    WaitForUserAction,

    [QUARORIOLabel("In Rip", SearchValue = "InRip", ResourceType = typeof(Resources))]
    InRip,

    /// <summary>
    /// Member Init uses the key "Initialising" and the label "Initializing".
    /// </summary>
    [QUARORIOLabel("Initializing", SearchValue = "Initialising", ResourceType = typeof(Resources))]
    Init,
    
    [QUARORIOLabel("Nesting", SearchValue = "Nesting", ResourceType = typeof(Resources))]
    Nesting,

    [QUARORIOLabel("Drying", SearchValue = "Drying", ResourceType = typeof(Resources))]
    Drying,
        
    [QUARORIOLabel("Measuring", SearchValue = "Measuring", ResourceType = typeof(Resources))]
    Measuring,

    /// <summary>
    /// PrepareMeasuring is 15. Its key matches the member name, but its text reads "Preparing To
    /// Measure".
    /// </summary>
    [QUARORIOLabel("Preparing To Measure", SearchValue = "PrepareMeasuring", ResourceType = typeof(Resources))]
    PrepareMeasuring,
    
    /// <summary>
    /// Shows the same "Finished" label as Finished (7). Only the member name and key tell InHistory
    /// (16) apart.
    /// </summary>
    [QUARORIOLabel("Finished", SearchValue = "InHistory", ResourceType = typeof(Resources))]
    InHistory, 
    
    [QUARORIOLabel("Nesting Canceled", SearchValue = "NestingCanceled", ResourceType = typeof(Resources))]
    NestingCanceled,

    [QUARORIOLabel("Nesting Printed", SearchValue = "NestingPrinted", ResourceType = typeof(Resources))]
    NestingPrinted,

    [QUARORIOLabel("Nesting Deleted", SearchValue = "NestingDeleted", ResourceType = typeof(Resources))]
    NestingDeleted,

    [QUARORIOLabel("Finished, Images Deleted", SearchValue = "InHistoryImagesDeleted", ResourceType = typeof(Resources))]
    InHistoryImagesDeleted,

    /// <summary>
    /// HeldWaitngForConfig is 21, the last member with a label attribute. Its key repeats the
    /// member's spelling exactly.
    /// </summary>
    [QUARORIOLabel("Waiting for Manual Configuration", SearchValue = "HeldWaitngForConfig", ResourceType = typeof(Resources))]
    HeldWaitngForConfig,
    /// <summary>
    /// From here on no member has a QUARORIOLabel, so none has a display text or SearchValue key.
    /// Numbering continues from 21, making WaitingForDigitalPrinterQueue 22.
    /// </summary>
    WaitingForDigitalPrinterQueue,
    Transfered,
    Analyzing,
    /// <summary>
    /// Undefined is 25. Other "no state" members are None (29), Unknown (104), NotDefined (170) and
    /// NotSet (252), and all of them are distinct numbers.
    /// </summary>
    Undefined,
    Available,
    Rejected,
    NotReadyByCP6,
    None,
    DataReceived,
    PrintDataOK,
    DeliveryConfirmed,
    JobPaused,
    /// <summary>
    /// Printing is 34 and PRINTING is 255. C# names are case-sensitive, so both exist, but a name
    /// match that ignores case cannot tell them apart.
    /// </summary>
    Printing,
    FinishingDrying,
    DONE,
    /// <summary>
    /// CANCELED is 37, a separate value from Canceled, which is 5.
    /// </summary>
    CANCELED,
    DELETED,
    FOLDERDELETED,
    ERROR_DELETED,
    /// <summary>
    /// Printed is 41, while PRINTED further down is 101.
    /// </summary>
    Printed,
    WaitingForMeasurement,
    Elapsed,
    Loaded,
    Processed,
    Received,
    Force,
    Emergency,
    Rip_Data_Queued,
    Sending_File_To_Printer_For_RIPing,
    Sending_File_To_Printer_DIP,
    RIPed_Data_Received,
    Print_Complete_Verification_Pending,
    Print_Complete_Verification_Successful,
    Print_Complete_Verification_Failed,
    Failed_To_Process,
    Waiting_For_Paper,
    Holding,
    ApprovedForMatch,
    Open,
    ColorCorrectProcessing,
    RenderQueued,
    RenderStart,
    RenderPost,
    ColorCorrectDone,
    PrintStart,
    PrintMove,
    PrintDone,
    RenderDone,
    Deleted,
    Enqueued,
    Rendered,
    RenderingPrint,
    RenderingRerender,
    RenderingTest,
    Cancelling,
    RenderingIndigo,
    RenderingScreen,
    RenderingVDP3,
    RenderingWideformat,
    CreatedButNotSpooled,
    ErrorButRemaining,
    Incomplete,
    Pending,
    Spooled,
    ConfigurationHold,
    PrinterNotCalibrated,
    Calibrated,
    ReadyToPrintRequeuedFromHotFolder,
    PreProcessed,
    PreProcess,
    TestPageStrip,
    Pause,
    ManualIntervention,
    Aborted,
    Completed,
    ProofControlAddOnHasFailed,
    ProofControlAddOnHasSucceeded,
    NonPressProofPrinted,
    SoftProofPrinted,
    PRINTED,
    PRINTER_CALIBRATING,
    CLOSED,
    /// <summary>
    /// Unknown is 104, counted as 22 plus its 82 places after WaitingForDigitalPrinterQueue.
    /// </summary>
    Unknown,
    NotPrinted,
    InReprint,
    Evaluated,
    PrintingOK,
    OutputOff,
    PrintStatusPrinting,
    PrintStatusProofPreprocessing,
    PrintStatusPrinted,
    PrintStatusError,
    PrintStatusCancel,
    /// <summary>
    /// Failed is 115 and FAILED is 131, so they are two different values.
    /// </summary>
    Failed,
    NoResults,
    DeletedOnProcessController,
    InProgress,
    WaitForServerUpdate,
    Analysing,
    GettingCurves,
    CreatingTonalDepthLUT,
    ColourEnhancing,
    Finishing,
    AwaitingUserPermission,
    Calibrating,
    CalibrationRequired,
    BarCodePrinted,
    ClearedFromBuffer,
    MeasuringRequired,
    FAILED,
    Paused,
    PrintingCalibrationChart,
    ExportedChartSetupFailed,
    ExportedJobSetupFailed,
    Cloning,
    Authenticated,
    ExportedForApproval,
    Exported,
    Authenticating,
    NotAuthenticated,
    OutOfBand,
    Rip,
    OutputDeleted,
    Purged,
    Proofing,
    GeneratingReport,
    ReadyToPrint,
    WaitingForNesting,
    OnHoldForCalibration,
    WaitingForPaper,
    ColorCompensating,
    Denesting,
    SheetCoverageCalculation,
    Unrecognized,
    Processing_Screen_Preview,
    ProcessingColorManagement,
    RIPProcessed,
    Queued,
    WaitingForPaperChange,
    Demo,
    SubmitToRip,
    DemoJobAlreadyDone,
    RIP,
    Print,
    Removing,
    WaitForMediaChange,
    JobPrinted,
    JobLoaded,
    NotDefined,
    Controlled,
    TicketFailed,
    TicketFailedToChange,
    TicketFailedToUse,
    Printed_P1,
    Printing_P1,
    ACCApproved,
    ROOTFILES_LOCATED,
    PS_Paused,
    WaitingForPrint,
    ReadyForStartRip,
    WaitingForConfirmation,
    PreparingForOutput,
    WaitingForExport,
    Exporting,
    FiringOnlinePrintpres,
    WaitingForCalibration,
    WaitingForConfirmationFromQUARORIOGalvaFen,
    ExecuteCustomAction,
    /// <summary>
    /// Done is 190, while DONE near the top of this block is 36.
    /// </summary>
    Done,
    ExportFinished,
    WaitingForPrintConfirmation,
    WaitingWFUp,
    WaitingForMeasureApproval,
    GentleErrorPausePrinting,
    HandoverToPrinter,
    ErrorPausePrinting,
    DelayedPrinting,
    PreparingForApproval,
    ManualCalibration,
    WaitingForFillUp,
    PrintedManualyCalibrated,
    PrintedColorVerified,
    Approved,
    PrintingFinished,
    ManualCalibrationFinished,
    ManualCalibrationFinishedFileCorrupted,
    High_ColorVerificationFinished,
    ManualCalibrationPrintingFinished,
    Opened,
    FileJobNew,
    JobStatusErrorHandling,
    Stopped,
    PutOnHold,
    FlightCheck,
    NeedUserAction,
    FinishedOk,
    FinishedWarning,
    CouldntProcess,
    Broken,
    HOLD,
    ReadyToDelete,
    Prepress,
    Flushing,
    Embossed,
    Removed,
    ApprovalFailed,
    Starting,
    Stopping,
    /// <summary>
    /// osNone is 230 and starts the os-prefixed run, which ends with osUnnamed_21 at 251.
    /// </summary>
    osNone,
    osJobStartMsg,
    osJobListMsg,
    /// <summary>
    /// The number in an osUnnamed name is not its enum value: osUnnamed_8 is 233, and the suffixes
    /// are not in order.
    /// </summary>
    osUnnamed_8,
    osQueued,
    osRuningWaitingForPaper,
    osUnnamed_17,
    osUnnamed_18,
    osUnnamed_19,
    osJobOnMediaMsg,
    osErrorMissingMedia,
    osUnnamed_10,
    osRuningErrorSM,
    osUnnamed_14,
    osUnnamed_15,
    osRuningPrinting,
    osUnnamed_16,
    osUnnamed_20,
    osCancelMsg,
    osCancelled,
    osFinishedMessage,
    osUnnamed_21,
    /// <summary>
    /// NotSet is 252. Like the other "no state" members, it is not the default 0.
    /// </summary>
    NotSet,
    PrintSuccess,
    PrintError,
    /// <summary>
    /// PRINTING is 255, one of several members that differ only in case from earlier names.
    /// </summary>
    PRINTING,
    ScreenProcessing,
    IncompleteOrInvalid,
    SoftProofing,
    RIPFinished,
    RIPError,
    RIPStarted,
    CUSTOM_JOB_WITH_MISSING_ASSIGNMENTS,
    PRINT_STORE_TO_USER,
    REQUIRE_PREVIEW,
    RENDERING_COMPLETE,
    NESTING_ERROR,
    /// <summary>
    /// WAITING_FOR_ASYNC_STEPS is 267, the highest value. A member added after it would get 268 and
    /// leave every existing number unchanged.
    /// </summary>
    WAITING_FOR_ASYNC_STEPS,
  }
}
