/*
 * Describes a printer maintenance step of the automatic calibration: it exposes its maintenance
 * functions, starts with the wizard data plus a job and a printer synchronizer, and reports cancel
 * or finish through events.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CP.AutoCaliWizard.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.Printers;
using QuarorioResult = QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Runs a printer maintenance as part of an automatic calibration.
    /// </summary>
    [ComVisible(false)]
    public interface IAutoCaliMaintenanceStep
    {
        MaintenanceFunctions MaintenanceFct
        {
            get;
        }

        QuarorioResult.IQuarorioResult StartMaintenance(AutoCaliWizardData stateData, QUARORIO.Synchronizer.Synchronizer jobSync, QUARORIO.Synchronizer.Synchronizer printerSync);

        event EventHandler<EventArgs> OnCanceled;

        /// <summary>
        /// The arguments carry canceled and succeeded flags and an optional message.
        /// </summary>
        event EventHandler<MaintenanceFinishedEventArgs> MaintenanceFinished;

        void Cancel();
    }
}
