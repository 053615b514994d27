namespace QUARORIO.CP.AutoCaliWizard {
    /// <summary>
    /// Each value is set explicitly, so reordering members keeps their numbers.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum CaliProcessStatus
    {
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
        Paused = 11
    }
}
