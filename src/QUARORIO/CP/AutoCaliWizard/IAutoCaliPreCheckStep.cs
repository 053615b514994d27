/*
 * Defines the check run before an automatic calibration; StartPreCheck gets the wizard data with
 * job and printer synchronizers and returns a result, and PreCheckFinished and OnCanceled are the
 * step's events.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes;
using QuarorioResult = QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Runs the check before an automatic calibration.
    /// </summary>
    [ComVisible(false)]
    public interface IAutoCaliPreCheckStep
    {
        QuarorioResult.IQuarorioResult StartPreCheck(AutoCaliWizardData stateData, QUARORIO.Synchronizer.Synchronizer jobSync, QUARORIO.Synchronizer.Synchronizer printerSync);

        event EventHandler<EventArgs> OnCanceled;

        event EventHandler<PreCheckFinishedEventArgs> PreCheckFinished;

        void Cancel();
    }
}
