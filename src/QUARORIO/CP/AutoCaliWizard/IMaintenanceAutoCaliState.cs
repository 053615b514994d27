/*
 * Adds the printer's maintenance functions to an automatic calibration wizard state.
 */
using QUARORIO.Printers;

namespace QUARORIO.CP.AutoCaliWizard
{
    public interface IMaintenanceAutoCaliState : IAutoCaliWizardState
    {
        MaintenanceFunctions MaintenanceFct
        {
            get;
        }
    }
}
