namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Common base of the parts the calibration creation wizard is made of (e.g. the finalization).
    /// </summary>
    public interface ICaliCreationWizardBase
    {
    }
}
