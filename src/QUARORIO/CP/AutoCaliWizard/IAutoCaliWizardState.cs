using System;
using QUARORIO.CP.JobImageDlg;
using QUARORIO.CPTypes.Classes;
using QUARORIO.Shared.Measurement;

// ReSharper disable once CheckNamespace
namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// IAutoCaliWizardState interface defines all AutoCaliWizard
    /// object that are exposed through all the states to each other
    /// and specially to the UI layer.
    /// </summary>
    
    
    public interface IAutoCaliWizardState
    {
        /// <summary>
        /// Progress of the running state, read by the UI together with CurrentProgressHint to pick
        /// bar style.
        /// </summary>
        int CurrentProgress
        {
            get;
        }

        ProgressHint CurrentProgressHint
        {
            get;
        }

        int Iteration
        {
            get;
        }

        /// <summary>
        /// Current state of the automatic calibration; Error and Paused are values of the same
        /// enum.
        /// </summary>
        AutoCalibrationStates Status { get; }

        /// <summary>
        /// Row of the result table the user picked; settable so the UI can change the chosen
        /// iteration.
        /// </summary>
        int UserSelectedRow
        {
            get;
            set;
        }

        #region Events

        event EventHandler<EventArgs> IterationUpdate;

        event EventHandler<EventArgs> ProgressUpdate;

        event EventHandler<EventArgs> CaliDataChanged;

        #endregion

        void DisplayCurrentResults();

        /// <summary>
        /// Returns the profile of one calibration iteration for display.
        /// </summary>
        IProfile GetIterationProfile(int iteration);

        IProfile GetPreLinProfile();
    }
}
