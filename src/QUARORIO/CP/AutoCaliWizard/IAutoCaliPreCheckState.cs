/*
 * Adds pre-check values to a wizard state: enabled flag, below-threshold flag and the average
 * delta, all writable.
 */
namespace QUARORIO.CP.AutoCaliWizard
{
    public interface IAutoCaliPreCheckState : IAutoCaliWizardState
    {
        bool IsAutoCaliPreCheckEnabled
        {
            get;
            set;
        }

        bool IsAutoCaliPreCheckBelowThreshold
        {
            get;
            set;
        }

        double AutoCaliPreCheckAvrgDelta
        {
            get;
            set;
        }
    }
}
