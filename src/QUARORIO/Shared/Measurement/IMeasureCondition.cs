using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Error thresholds and under coat settings that control a measuring run and prelinearization
    /// decisions.
    /// </summary>
    public interface IMeasureCondition
    {
        #region Common
        
        #region Error Thresholds

        /// <summary>
        /// Gets the error thresholds.
        /// </summary>
        List<String> ThresholdIDs { get; set; }

        /// <summary>
        /// Get-only view of the thresholds in effect; set DefaultThresholds, UserDefinedThresholds
        /// or UseDefaultThresholds to change it.
        /// </summary>
        Dictionary<string, double> CurrentThresholds { get; }

        Dictionary<String, Double> DefaultThresholds { get; set; }

        /// <summary>
        /// Keyed by threshold ID strings, like ThresholdIDs.
        /// </summary>
        Dictionary<String, Double> UserDefinedThresholds { get; set; }

        /// <summary>
        /// Force use of the default thresholds instead of using default index definitions.
        /// </summary>
        Boolean UseDefaultThresholds { get; set; }

        /// <summary>
        /// Are there any default thresholds.
        /// If false, no reaching of the default thresholds is needed for prelin control decisions.
        /// </summary>
        Boolean HasDefaultThresholds { get; }
        #endregion
        #region Under Coat

        /// <summary>
        /// Whether to use under coat mode and light intensity from the calibration set.
        /// </summary>
        Boolean UseUnderCoatModeFromCaliSet { get; set; }

        /// <summary>
        /// Under coat mode that is used when UseUnderCoatModeFromCaliSet is true, instead of
        /// UserDefinedUnderCoat.
        /// </summary>
        Boolean UnderCoatModeFromCaliSet { get; set; }

        /// <summary>
        /// Under coat intensity that is used when UseUnderCoatModeFromCaliSet is true, instead of
        /// UserDefinedUnderCoatIntensity.
        /// </summary>
        Double UnderCoatIntensityFromCaliSet { get; set; }

        /// <summary>
        /// The currently used (user defined) property which decides whether to use and enable under coat stuff.
        /// </summary>
        Boolean UserDefinedUnderCoat { get; set; }

        /// <summary>
        /// The currently used (user defined) value which decides how bright the backcoat should be in any case where white under coat is used.
        /// </summary>
        Double UserDefinedUnderCoatIntensity { get; set; }

        #endregion
        #endregion
    }
}
