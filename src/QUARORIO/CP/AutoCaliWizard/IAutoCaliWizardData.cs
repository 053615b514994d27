using System;
using System.Runtime.InteropServices;

using QUARORIO.CP.ConsistencyCheck;
using QUARORIO.CP.Dialogs;
using QUARORIO.CPTypes.System;
using QUARORIO.CP.JobImageDlg;
using QUARORIO.CP.Printer;
using QUARORIO.Printers;
using QUARORIO.Shared.Measurement;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.AutoCaliWizard
{
    /// <summary>
    /// IAutoCaliWizardData interface defines all AutoCaliWizard
    /// object that are exposed through all the states to each other.
    /// </summary>
    [ComVisible(false)]
    public interface IAutoCaliWizardData
    {
        /// <summary>
        /// Progress of the current step; settable because each step writes its own progress here.
        /// </summary>
        int CurrentProgress
        {
            get;
            set;
        }

        IMeasureableChart Chart
        {
            get;
        }

        ProgressHint CurrentProgressHint
        {
            get;
            set;
        }

        /// <summary>
        /// Raised when CurrentProgress or CurrentProgressHint changes so the UI can redraw.
        /// </summary>
        event EventHandler<EventArgs> ProgressUpdate;
        /// <summary>
        /// Profile used to show the results of one iteration.
        /// </summary>
        IProfile GetIterationDisplayData(int iIteration);

        #region IAutoCaliWizardDisplayParams Members

        IAutoCaliWizardDisplayParams DisplaySettings
        {
            get;
        }

        /// <summary>
        /// Identifies one calibration session; settable so the session can be assigned from
        /// outside.
        /// </summary>
        Guid SessionID
        {
            get;
            set;
        }

        /// <summary>
        /// When true the wizard closes by itself after a successful run.
        /// </summary>
        bool AutoCloseOnSuccess
        {
            get;
            set;
        }

        /// <summary>
        /// When true the wizard closes by itself after a run ends in error.
        /// </summary>
        bool AutoCloseOnError
        {
            get;
            set;
        }

        string CaliProcessError
        {
            get;
        }

        /// <summary>
        /// Overall status of the calibration process; CaliProcessError holds the text when it
        /// failed.
        /// </summary>
        CaliProcessStatus CalibrationProcessStatus
        {
            get;
        }

        event EventHandler<EventArgs> CalibrationProcessUpdate;

        /// <summary>
        /// Signals that a cancellation has completed so listeners of CalibrationCanceled can react.
        /// </summary>
        void SendCancellationFinished();

        event EventHandler<EventArgs> CalibrationCanceled;

        /// <summary>
        /// Gets maintenance functions that can be used to initiate a maintenance in the printer.
        /// </summary>
        MaintenanceFunctions MaintenanceFct { get; }
        #endregion

        #region IAutoCaliProcess Members

        /// <summary>
        /// The three pre-check values are settable so the pre-check step can record its outcome
        /// here.
        /// </summary>
        bool IsAutoCaliPreCheckEnabled
        {
            get;
            set;
        }

        bool IsAutoCaliPreCheckBelowThreshold
        {
            get;
            set;
        }

        /// <summary>
        /// Average delta found by the pre-check, compared against a threshold.
        /// </summary>
        double AutoCaliPreCheckAvrgDelta
        {
            get;
            set;
        }

        int PreLinearisationIteration
        {
            get;
        }

        AutoCalibrationStates PreCaliIterationStatus
        {
            get;
            set;
        }

        IProfile PreLinearisationProfile
        {
            get;
            set;
        }

        /// <summary>
        /// Checks one measured value, named by key, against the pre-linearization thresholds.
        /// </summary>
        bool IsPreLinearisationValueWithinThreshold(string valueKey);

        event EventHandler<EventArgs> PreCaliIterationUpdate;

        event EventHandler<EventArgs> PreCaliIterationComplete;

        /// <summary>
        /// Number of the current calibration iteration.
        /// </summary>
        int CalibrationIteration
        {
            get;
        }

        AutoCalibrationStates CalibrationIterationStatus
        {
            get;
        }

        IProfile CalibrationProfile
        {
            get;
        }

        IProfile GetIterationProfile(int iteration);

        /// <summary>
        /// Checks one measured value, named by key, against the calibration thresholds.
        /// </summary>
        bool IsValueWithinThreshold(string valueKey);

        event EventHandler<EventArgs> CaliIterationUpdate;

        event EventHandler<EventArgs> CaliIterationComplete;

        #endregion
        #region Internal Methods

        /// <summary>
        /// A calibration request to pause the calibration process.
        /// </summary>
        void RequestPause();

        /// <summary>
        /// The user input to resume the calibration.
        /// </summary>
        void ResumeCalibration();

        /// <summary>
        /// The user input to cancel the calibration.
        /// </summary>
        void CancelCurrentState();

        /// <summary>
        /// The user input to retry the calibration.
        /// </summary>
        void RetryCurrentState();

        /// <summary>
        /// After a calibration process has finished, this methods allows
        /// the caller to select one the calibration iteration.
        /// </summary>
        /// <param name="iIteration">Iteration number as shown in UI.</param>
        void SelectCalibrationIteration(int iIteration);

        /// <summary>
        /// Finishes the calibration process ands fires the apropriate event.s
        /// </summary>
        void Finish();

        #endregion
    }
}
