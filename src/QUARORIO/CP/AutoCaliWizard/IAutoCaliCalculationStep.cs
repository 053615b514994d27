namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// The calculation step of an automatic calibration process (IAutoCaliProcess.CalculationStep). The
    /// process does not provide it as a step of its own yet.
    /// </summary>
    public interface IAutoCaliCalculationStep
    {
    }
}
