/*
 * Declares the controller shared by the calibration wizards. It holds the wizard's choices
 * (printer, paper, calibration set, measuring device, measure condition), the current measure step
 * and a history of measure actions, and it prints and measures chart pages. Most methods return
 * void. Events are offered for load start, progress and finish, for printing and printed, for
 * measuring and measured, and for the end of the calibration. Printer settings can be saved
 * explicitly, with an event raised after saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

using QUARORIO.Shared.Measurement.Devices;
using QUARORIO.Shared.Measurement.Controls;
using QUARORIO.Shared.Measurement.Events;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Shared.Measurement
{
    public interface ICaliWizardBaseController
    {
        #region Properties

        /// <summary>
        /// Gets the application icon.
        /// </summary>
        Icon ProductIcon { get; }

        Boolean SimulatorEnabled { get; }

        /// <summary>
        /// Settable, unlike SimulatorEnabled; its Boolean matches the simulatePrinting parameter of
        /// IMeasureStep.Print and IVisualValidationStep.Print.
        /// </summary>
        Boolean SimulatePrinting { get; set; }

        /// <summary>
        /// CreateMeasureStep on this factory returns an IMeasureStep, the same type that
        /// MeasureStep holds.
        /// </summary>
        IMeasureStepFactory Factory { get; set; }

        IUserInterface UserInterface { get; set; }

        QUARORIOPropertyPage PrinterSettingsPropertyObject { get; set; }

        QUARORIOPropertyPage PrinterMaintenancePropertyObject { get; set; }

        Boolean ShouldUpdatePrinterSettings { get; set; }

        void SavePrinterSettings();

        IMeasureCondition Condition { get; set; }

        IMeasureStep MeasureStep { get; set; }

        /// <summary>
        /// Get-only, so callers can add and remove actions but cannot replace the collection
        /// itself.
        /// </summary>
        Collection<IMeasureAction> ActionHistoryStack { get; }

        MeasDeviceTagInfo MeasureDevice { get; set; }

        Guid PrinterId { get; set; }

        String PrinterName { get; set; }

        String PaperName { get; set; }

        String CalibrationSetName { get; set; }

        MeasDeviceTagInfo LastCalibrationDevice { get; set; }

        /// <summary>
        /// Same IMeasureAction type that NextIteration and Save take, which bundles a step, its
        /// state, an index and a start date.
        /// </summary>
        IMeasureAction LastCalibrationResults { get; set; }

        IMeasureCondition LastMeasureCondition { get; set; }

        QuarorioCaliWizardAdvancedSettings AdvancedSettings { get; }

        QuarorioCaliWizardTestchartDryingCounter InkDryingCounter { get; }

        #endregion

        #region Events

        /// <summary>
        /// Event printerSettingsSaved
        /// </summary>
        event EventHandler<EventArgs> OnPrinterSettingsSaved;

        /// <summary>
        /// Event load progress.
        /// </summary>
        event EventHandler<LoadProgressEventArgs> OnLoadProgress;

        /// <summary>
        /// Event loaded finished.
        /// </summary>
        event EventHandler<LoadFinishedEventArgs> OnLoadFinished;

        /// <summary>
        /// Event loaded started.
        /// </summary>
        event EventHandler<LoadStartedEventArgs> OnLoadStarted;

        /// <summary>
        /// Event chart measured.
        /// </summary>
        event EventHandler<CaliWizardMeasuredEventArgs> OnMeasured;

        /// <summary>
        /// Event chart measuring.
        /// </summary>
        event EventHandler<CaliWizardMeasuringEventArgs> OnMeasuring;

        /// <summary>
        /// Event chart printed.
        /// </summary>
        event EventHandler<CaliWizardPrintedEventArgs> OnPrinted;

        /// <summary>
        /// Event chart printing.
        /// </summary>
        event EventHandler<CaliWizardPrintingEventArgs> OnPrinting;

        /// <summary>
        /// Event chart caliFinished.
        /// </summary>
        event EventHandler<CaliWizardFinishedEventArgs> OnFinished;

        #endregion

        #region Methods

        Boolean Init();

        void Close();

        void NextIteration(IMeasureAction measureAction);

        void Print(IChartPage chartPage);

        void CancelPrint(IChartPage chartPage);

        void Measure(IChartPage chartPage);

        /// <summary>
        /// Takes a patch list despite the parameter name, matching the patch-list overload of
        /// IMeasureDevice.Measure.
        /// </summary>
        void Measure(List<IChartPatch> chartPage);

        void CancelMeasurement();

        void Save(IMeasureAction iMeasureAction);

        Int32 SelectedCaliIterationIndex { get; set; }
        
        Boolean GenerateFakeMeasurement(List<QUARORIOChartPatch> readColor, IChartPage chartPage);
        
        /// <summary>
        /// Resolutions are in dots per meter, as the ITestChartMaker.MakeImage parameters state;
        /// for example 300 dpi is 300 / 0.0254, about 11811 dpm.
        /// </summary>
        Bitmap MakeTestChartImage(ITestChartMaker testChartMaker, IChartPage page, Int32 horizontalResolutionDpm, Int32 verticalResolutionDpm);
        
        #endregion
    }
}
