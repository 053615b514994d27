using System;
using QUARORIO.AddPrinterWizManager;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// Gives the UI access to the states of an automatic calibration.
    /// </summary>
    public interface IAutoCaliWizardManager : IAutoCaliWizardManagerBase
    {
        /// <summary>
        /// State the wizard currently shows.
        /// </summary>
        IWizardState CurrentState
        {
            get;
        }

        string PrinterName
        {
            get;
        }

        bool AutoCloseOnError
        {
            get;
            set;
        }

        string CaliSetName
        {
            get;
        }

        string MediaName
        {
            get;
        }

        string MeasurementDeviceName
        {
            get;
        }

        bool IsMaintenanceStep
        {
            get;
        }

        bool IsAutoCaliPreCheckStep
        {
            get;
        }

        bool IsPreCalibrationSteps
        {
            get;
        }

        Guid SessionID
        {
            get;
        }

        /// <summary>
        /// True when the user chose to leave the wizard without a calibration.
        /// </summary>
        bool IsUserDiscardNotCalibratedWizard
        {
            get;
        }

        /// <summary>
        /// True when the user must confirm before the wizard may close.
        /// </summary>
        bool NeedAcknowlegementBeforeClosing
        {
            get;
        }

        event EventHandler<StateEventArgs> StateChanged;

        /// <summary>
        /// Raised when going back becomes allowed or blocked.
        /// </summary>
        event EventHandler<NavigationEventArgs> BackwardNavigationChanged;

        /// <summary>
        /// Raised when going forward becomes allowed or blocked.
        /// </summary>
        event EventHandler<NavigationEventArgs> ForwardsNavigationChanged;

        event EventHandler<CaliResultsArgs> DisplayResultRequest;

        event EventHandler<EventArgs> CancellationFinished;

        /// <summary>
        /// Prepares the wizard before the first state is shown.
        /// </summary>
        void Setup();

        /// <summary>
        ///     Retrieves a reference to a state by its type
        /// </summary>
        /// <param name="iType">the type of wizard state required</param>
        /// <returns>Wizard state requested</returns>
        IWizardState GetState(Type iType);

        /// <summary>
        /// Moves to the next state.
        /// </summary>
        void OnNextSelect();

        /// <summary>
        /// Moves to the previous state.
        /// </summary>
        void OnPrevSelect();

        void Cancel();
    }
}
