/*
 * Describes a remote calibration session for one printer and calibration set: its ids and start
 * parameters, profile names for a measuring device, creation of measuring steps, and calls to
 * report statistics, release resources and cancel.
 */
using System;
using QUARORIO.BasicTypes.States;
using QUARORIO.Shared.Measurement;

namespace CPRemoteTypes
{
    /// <summary>
    /// A remote calibration session of one printer and calibration set: its start parameters and
    /// the measuring steps.
    /// </summary>
    public interface ICaliWizardRemoteFactory
    {
        Guid PrinterID { get; }

        Guid CaliSetID { get; }

        RemoteCaliWizardStartParams WizardParams { get; }

        Guid SessionID { get; }

        void GetProfileNames(out string inputProfile, out string outputProfile, RemoteMeasDeviceTagInfo deviceTagInfo);

        IMeasureStepRemote CreateMeasureStep(RemoteMeasDeviceTagInfo measDeviceTagInfo, string fileName, IMeasureCondition thresholds,
            PreLinType preLinNeeded, IMeasureCondition prelinThresholds);

        void UnlockResources();

        /// <summary>
        /// Takes the four limits first, then the four measured values in the same order, and
        /// finally whether the calibration passed.
        /// </summary>
        void ProcessCalibrationStatistics(double dEavgTreshold, double dEmaxTreshold, double dLavgTreshold, double dLmaxTreshold,
            double dEavg, double dEmax, double dLavg, double dLmax, bool success);

        void OnCanceled();
    }
}
