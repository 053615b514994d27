/*
 * Defines the linearization run before an automatic calibration: it starts with the wizard data
 * and two synchronizers, raises PreLinearizationFinished or OnCanceled, can be cancelled, and
 * exposes a PreLinearizationProfile.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes;
using QUARORIO.Shared.Measurement;
using QuarorioResult = QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Runs the linearization before an automatic calibration.
    /// </summary>
    [ComVisible(false)]
    public interface IAutoCaliPreLinearizationStep
    {
        QuarorioResult.IQuarorioResult StartLinearization(AutoCaliWizardData stateData, QUARORIO.Synchronizer.Synchronizer jobSync, QUARORIO.Synchronizer.Synchronizer printerSync);

        event EventHandler<EventArgs> OnCanceled;

        IProfile PreLinearizationProfile
        {
            get;
        }

        event EventHandler<PreLinearizationFinishedEventArgs> PreLinearizationFinished;

        void Cancel();
    }
}
