/*
 * Lists the phases an automatic calibration can report, from waiting through printing, drying,
 * measuring and calculating, plus pre-steps, maintenance, error and pause.
 */
namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// States an automatic calibration can be in.
    /// </summary>
    public enum AutoCalibrationStates
    {
        Unknown,
        Waiting,
        Initial,
        SendingData,
        LivePrinting,
        Drying,
        PreparingForMeasurement,
        Measuring,
        Evaluating,
        Calculating,
        Finished,
        PreLinearization,
        Maintenance,
        PreCheck,
        SmartMaintenance,
        Error,
        Paused
    }
}
