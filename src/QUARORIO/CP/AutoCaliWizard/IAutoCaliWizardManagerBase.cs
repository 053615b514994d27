using System;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// What others (e.g. the cloud service) read of a running automatic calibration: printer,
    /// calibration set, iteration and state.
    /// </summary>
    public interface IAutoCaliWizardManagerBase
    {
        Guid PrinterId { get; }

        Guid CaliSetId { get; }

        int CalibrationIteration { get; }

        CaliProcessStatus CalibrationProcesState { get; }
    }
}
