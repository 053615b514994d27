namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// The drying step of an automatic calibration process (IAutoCaliProcess.DryingStep). The
    /// process does not provide it as a step of its own yet.
    /// </summary>
    public interface IAutoCaliDryingStep
    {
    }
}
