/*
 * Numbers each stage and outcome of a calibration run with a fixed integer from 0 to 37, with no
 * gaps, and the attribute keeps the type hidden from COM.
 */
namespace QUARORIO.CP.AutoCaliWizard {
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum CaliProcessStatus
    {
        /// <summary>
        /// Zero, so a default or uninitialised status reads as Unknown.
        /// </summary>
        Unknown = 0,
        PreCalibrating = 1,
        Calibrating = 2,
        Calibrated = 3,
        PreChecking = 4,
        Not_Calibrated = 5,
        InError = 6,
        Cancelled = 7,
        Maintenance = 8,
        PrintError = 9,
        PrelinError = 10,
        Paused = 11,

        // States of the automatic calibration's state machine.
        Aborted = 12,
        CalFinished = 13,
        CheckPrinter = 14,
        FailedMarkerPrinting = 15,
        FailedPrelinPrinting = 16,
        Finished = 17,
        GeneralError = 18,
        IteratePrecheck = 19,
        IterationMeasuring = 20,
        IterationPrinting = 21,
        IterationReevaluating = 22,
        IterationSearching = 23,
        IterationsReached = 24,
        /// <summary>
        /// NONE (25) is a separate member from Unknown (0), so code that compares against one does
        /// not match the other.
        /// </summary>
        NONE = 25,
        PreLin = 26,
        PreReq = 27,
        Print = 28,
        Ready = 29,
        Successful = 30,
        ToleranceReached = 31,
        sUserFinish = 32,

        // Outcomes the cloud service reports (CaliSetStatePrinterUpdateTask).
        Done = 33,
        NotDone = 34,
        TimeOut = 35,
        ErrorInMeasurement = 36,
        IterateAgain = 37
    }
}
