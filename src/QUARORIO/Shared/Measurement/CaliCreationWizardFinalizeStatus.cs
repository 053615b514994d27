/*
 * Names the values ICaliCreationWizardFinalize.Status reports; the values are implicit, so Error
 * is 0 and is the default of any unset field.
 */
namespace QUARORIO.Shared.Measurement
{
    public enum CaliCreationWizardFinalizeStatus
    {
        Error,
        Canceled,
        Connecting,
        CreateOutputCondition,
        CalculateOutputCondition,
        PublishOutputCondition,
        DownloadOutputCondition,
        InstallCalibrationSet,
        CreatePrinterCalibration,
        Finished
    }
}
