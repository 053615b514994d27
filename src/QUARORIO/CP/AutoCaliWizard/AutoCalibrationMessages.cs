namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Messages that move the automatic calibration from one state (AutoCalibrationStates) to the
    /// next.
    /// </summary>
    public enum AutoCalibrationMessages
    {
        Initialized,
        MaintenanceFinished,
        PreCheckFinished,
        PreCheckResultsBelowThresholds,
        PreLinearizationFinished,
        NewIteration,
        NewIterationWithSmartMaintenance,
        NewPage,
        Printed,
        Dried,
        PreparedForMeasurement,
        Measured,
        Calculated,
        ResultsBelowThresholds,
        MaxIterationCountExceeded,
        RetryPrinting,
        RetryPrelin,
        PrintingFailed,
        PrintingPrelinFailed,
        ActionFailed,
        ProcessCanceledByUser,
        Pause
    }
}
