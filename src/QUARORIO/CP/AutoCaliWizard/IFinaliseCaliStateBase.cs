namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// What others (e.g. the cloud service) read of the final step of an automatic calibration.
    /// </summary>
    public interface IFinaliseCaliStateBase
    {
        bool IsAutoCaliPreCheckEnabled { get; }

        bool IsAutoCaliPreCheckBelowThreshold { get; }

        int CalibrationIteration { get; }

        string Error { get; }
    }
}
