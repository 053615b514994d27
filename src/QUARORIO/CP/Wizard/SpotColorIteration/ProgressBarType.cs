/*
 * Progress display modes; NoProgress is explicitly 0, the default of an unset field.
 */
namespace QUARORIO.CP.Wizard.SpotColorIteration
{
    public enum ProgressBarType
    {
        NoProgress = 0,
        ProgressMarquee,
        ProgressCounter,
        _Unknown,
        Logarithm,
        Mixed,
        PrintingProgress,
        Progress,
        Waiting
    }
}
