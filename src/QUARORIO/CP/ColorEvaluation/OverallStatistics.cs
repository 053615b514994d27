/*
 * Serializable container for colour-difference results of an evaluation. The only data constructor
 * sets the metric, the maximum and average differences, and the validation result. The overall and
 * in-gamut ΔE figures and the two pass flags keep their defaults until a caller assigns them.
 */
using System;
using QUARORIO.CPTypes;
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.CP.ColorEvaluation
{
    [Serializable]
    public class OverallStatistics
    {
        public double MaxDeltaEOverall;
        public double MaxDeltaEInGamut;
        public double AverageDeltaEOverall;
        public double AverageDeltaEInGamut;
        public bool MaxDeltaEPassed;
        public bool AvgDeltaEPassed;
        public ProofControlAddOnValidationResult ValidationResultDependsOn;
        public double MaximumColorDifference;
        public double AverageColorDifference;
        public BasicTypes.Definitions.ColorDifferenceMetric DifferenceMetric;

        /// <summary>
        /// Leaves every field at its default value: 0, false, or the enum's zero value.
        /// </summary>
        public OverallStatistics()
        {
        }
        /// <summary>
        /// Fills only these four fields. `MaxDeltaEOverall`, `AverageDeltaEInGamut` and the pass
        /// flags remain 0 or false.
        /// </summary>
        public OverallStatistics(double maximumColorDifference, double averageColorDifference,
               BasicTypes.Definitions.ColorDifferenceMetric differenceMetric, ProofControlAddOnValidationResult validationResultDependsOn)
        {
           ValidationResultDependsOn = validationResultDependsOn;
            MaximumColorDifference = maximumColorDifference;
            AverageColorDifference = averageColorDifference;
            DifferenceMetric = differenceMetric;
        }
    }
}
