/*
 * Declares printer-side settings types. They cover how auto calibration chooses thresholds and
 * rules, the use cases for diagnostic output and advanced paper data. They also hold a preference
 * for calibration rules, an autocut flag, a flag for starting the wizard when calibration is
 * outdated, and a check for missing calibration data.
 */
using System;
using System.Collections.Generic;
namespace QUARORIO.CPTypes.Printer
{
    public enum AutoCalibrationConstraints
    {
        PreferThresholdsFromCaliSet,
        PreferThresholdsFromPrinter,
        UsePrinterLevelThresholds,
        UseLevelThresholdOfCalibrationSet,
        PrimaryGiven,
        RationallyGiven,
        CalibrationSetIsPreffered,
        PrinterIsPreffered,
        PreferThresholdsFromPrinterInstance,
        PreferRulesFromPrinter,
        PreferRulesFromCaliSet
    }

    public enum DiagnosticUseCase
    {
        AutoCaliWizard,
        SaveProfiles,
        ICPStatistics,
    }

    /// <summary>
    /// Adds diagnostic output, equality and cloning to the legacy paper type ID.
    /// </summary>
    public interface IAdvancedPaper :       IAdvancedPaperLegacy, ICloneable
    {
        /// <summary>
        /// Writes diagnostic parameters as string name/value pairs into the caller's dictionary,
        /// for the use case given.
        /// </summary>
        void WriteDiagnosticParameters(DiagnosticUseCase useCase, Dictionary<String, String> sink);
        bool IsEqualTo(IAdvancedPaper objToCompare);
	}

    public interface IAdvancedPaperLegacy
    {
        Guid PaperType { get; set; }
    }

    public interface IAutoCalibrationSettings
    {
        bool AreCalibrationRulesPreffered();
        bool CalibrationRulesPreffered { get; set; }
        DeviceCalibration.ICalibrationRules CalibrationRules { get; set; }
    }

    public interface IAutocutSetting 
    {
        bool Autocut { get; set; }
    }

    public interface ICaliStatusChangedActions
    {
        bool StartAutoCaliWizardForCalibrationOutdated { get; }
    }

    public interface IESCPx0000CalibrationData
    {
        bool IsCalibrationDataMissing(string appDataDir, string nameNoExtension);
    }
}
