using System;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Printer;
using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// A factory for creating IMeasureStep objects. It generates
    /// an iMeasureStep which defines when which step should be called.
    /// </summary>
    [CLSCompliant(false)]
    public interface IMeasureStepFactory
    {
        #region Methods

        /// <summary>
        /// Create a measure step. The class provides only method for the linearization creation or the
        /// calibration of the printer.
        /// </summary>
        /// <param name="measDeviceTagInfo">Measurement device</param>
        /// <param name="fileName">The name of profile file.</param>
        /// <param name="thresholds">The error threshholds.</param>
        /// <returns>The iMeasureStep object. When the creation failed an Exepction is thrown.</returns>
        IMeasureStep CreateMeasureStep(MeasDeviceTagInfo measDeviceTagInfo, String fileName, IMeasureCondition thresholds, PreLinType preLinNeeded, IMeasureCondition prelinThresholds);

        /// <summary>
        /// Both profile names are returned as out parameters, which come before the inputs ct and
        /// measDeviceTagInfo.
        /// </summary>
        void GetProfileNames(out String inputProfile, out String outputProfile, CaliType ct, MeasDeviceTagInfo measDeviceTagInfo);

        #endregion
        #region Events

        /// <summary>
        /// Event for progress of operation.
        /// </summary>
        event EventHandler<LoadProgressEventArgs> OnCreateMeasureStepProgress;

        /// <summary>
        /// Event for finished of operation.
        /// </summary>
        event EventHandler<LoadFinishedEventArgs> OnCreateMeasureStepFinished;

        /// <summary>
        /// Event for started.
        /// </summary>
        event EventHandler<LoadStartedEventArgs> OnCreateMeasureStepStarted;

        #endregion
    }
}
