using System;
using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Shared.Measurement.Events;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// A measure step defines which steps must be done to a get the result.
    /// </summary>
    [CLSCompliant(false)]
    public interface IMeasureStep
    {
        #region Public Properties

        /// <summary>
        /// One step of the calibration sequence: printing, calculation, finishing and creating the
        /// step that follows.
        /// </summary>
        Int32 Index { get; set; }

        IChart Chart { get; set; }

        IMeasureDevice MeasureDevice { get; set; }

        IProfileData Profile { get; }

        bool HasPrint { get; set; }

        #endregion
        
        #region Methods

        /// <summary>
        /// labelText is passed as a string array, and simulatePrinting is supplied on every call.
        /// </summary>
        void Print(IChartPage page, string[] labelText, bool simulatePrinting);

        void CancelPrint(IChartPage page);

        /// <summary>
        /// Calculate, CalculateError and Cancel take no arguments and return nothing.
        /// </summary>
        void Calculate();
        void CalculateError();
        void Cancel();

        /// <summary>
        /// The struct is passed by ref so that values written here reach the caller's copy.
        /// </summary>
        void Finish(string outputProfile, ref LastMeasurementResults lastMeasurementResults);
        
        /// <summary>
        /// Steps form a chain; each step creates its successor.
        /// </summary>
        IMeasureStep CreateNextStep();
        void SavePrinterSettings(object iPrinterBaseObj);

        #endregion
        #region Events

        event EventHandler<MeasureStepPrintingEventArgs> OnPrinting;
        event EventHandler<MeasureStepPrintedEventArgs> OnPrinted;
        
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


        /// <summary>
        /// Valid values are those of PreLinState, starting at NotStarted.
        /// </summary>
        PreLinState PreLinStatus { get; }

        bool IsPreLinStep { get; }

        string PreLinResultProfileName { get; }

        /// <summary>
        /// Takes the printer as object, like SavePrinterSettings above.
        /// </summary>
        bool CheckPrinterSettings(object iPrinterBaseObj);
    }
}
