/*
 * Names the kinds of calibration event, from calibration to import.
 */
namespace QUARORIO.CP.Output
{
    public enum CalibrationEventType
    {
        Calibrate,
        AutoCaliWizard,
        CheckCali,
        WhiteLin,
        CaliImport
    }
}
