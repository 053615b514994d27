namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// The evaluation step of an automatic calibration process (IAutoCaliProcess.EvaluationStep). The
    /// process does not provide it as a step of its own yet.
    /// </summary>
    public interface IAutoCaliEvaluationStep
    {
    }
}
