/*
 * Declares the settings groups of the proof control add-on: label printing, output, report,
 * actions after a job evaluation, and spot and open color tolerances. It also declares the
 * evaluation of a proof controlled job. Each settings interface pairs read/write properties with
 * one Update method that takes the new values together and returns a bool. The evaluation returns
 * an IQuarorioResult and hands back a calibration set ID, an overall state and a per-Guid state
 * map through out parameters.
 */
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.ProofControlAddOn
{
    public interface IProofControlLabelSettings
    {
        string DirectLabelPrintingLogoImage { get; set; }

        ProofControlAddOnProcessingMode DirectLabelPrintingMode { get; set; }

        string ExternalLabelPrintingLogoImage { get; set; }

        ProofControlAddOnProcessingMode ExternalLabelPrintingMode { get; set; }

        string ExternalLabelPrintingSpooler { get; set; }

        /// <summary>
        /// Takes all five label values in one call, one for each of the five properties above.
        /// </summary>
        bool UpdateProofControlLabelSettings(string directLabelPrintingLogoImage, ProofControlAddOnProcessingMode directLabelPrintingMode,
            string externalLabelPrintingLogoImage, ProofControlAddOnProcessingMode externalLabelPrintingMode, string externalLabelPrintingSpooler);
    }

    public interface IProofControlOutputSettings
    {
        string ProofControlOutputPath { get; set; }

        ColorDifferenceMetric ProofControlDefaultMetric { get; set; }

        bool ISONormVersion2016 { get; set; }

        /// <summary>
        /// Takes only the path and the metric; ISONormVersion2016 is not among its parameters, so
        /// it has to be set through its property.
        /// </summary>
        bool UpdateProofControlOutputSettings(string proofControlOutputPath, ColorDifferenceMetric colorDifferenceMetric);
    }

    public interface IProofControlReportSettings
    {
        string ReportPrintingLogoImage { get; set; }

        string ReportPrintingSpooler { get; set; }

        bool UpdateProofControlReportSettings(string reportPrintingLogoImage, string reportPrintingSpooler);
    }

    public interface IProofControlledJobEvaluationActionSettings
    {
        bool SetCalibrationForProofControlledJobToOutdated { get; set; }

        bool SetPrinterToPaused { get; set; }

        bool UpdateProofControlledJobEvaluationActionSettings(bool setCalibrationForProofControlledJobToOutdated, bool setPrinterToPaused);
    }

    public interface IProofControlSpotColorsAndOpenColorSettings
    {
        double MaximumColorDifference { get; set; }

        double AverageColorDifference { get; set; }

        ProofControlAddOnValidationResult ValidationResult { get; set; }

        /// <summary>
        /// Takes a ColorDifferenceMetric, although this interface exposes no property for a metric.
        /// </summary>
        bool UpdateSpotColorsAndOpenColorSettings(double maximumColorDiffrence, double averageColorDifference,
            ColorDifferenceMetric differenceMetric, ProofControlAddOnValidationResult validationResult);
    }

    /// <summary>
    /// There are four outcomes. The evaluation hands the overall state back as a nullable value, so
    /// a caller must also handle null.
    /// </summary>
    public enum ProofControledJobEvaluationState
    {
        Successful,
        Failed,
        WrongConstraints,
        TechnicalError
    }

    public interface IProofControlledJobEvaluation
    {
        /// <summary>
        /// The overall state is nullable, while each entry of detailedReport holds a non-null state
        /// keyed by Guid. A caller needs both the returned result and the out values to see the
        /// full outcome.
        /// </summary>
        IQuarorioResult GetProofControlledJobProofControlState(Guid jobID, bool doSetJobProtocolState,
            out Guid caliSetID, out ProofControledJobEvaluationState? jobProofControlState, out IDictionary<Guid, ProofControledJobEvaluationState> detailedReport);
    }
}
