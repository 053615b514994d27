/*
 * Holds the spot color and OpenColor proof control thresholds: the maximum and average color
 * difference and the validation result. The property editor reads and edits them through the
 * display attributes. A new instance starts at 6, 3 and InGamutColors. The two color difference
 * setters pass every value through SetValue, which clamps it and rounds it.
 * UpdateSpotColorsAndOpenColorSettings writes all values under the "ProofControl" section through
 * IDbCommon and copies them into the fields only when every write succeeds. That method needs an
 * instance built with the dbCommon constructor.
 */
using QUARORIO.Db;
using QUARORIO.Tools.Attributes;
using System;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CPTypes.ProofControlAddOn
{
    public class ProofControlSpotColorsAndOpenColorSettings : IProofControlSpotColorsAndOpenColorSettings
    {
        // The default maximum color difference value.
        public static double DEFAULT_MAX_VALUE = 6d;
        // The default average color difference value.
        public static double DEFAULT_AVG_VALUE = 3d;

        /// <summary>
        /// These are the clamp bounds SetValue applies to both color difference properties.
        /// </summary>
        private const double MAX_VALUE = 50d;
        private const double MIN_VALUE = 0.1d;
        private readonly IDbCommon _dbCommon;
        private double _maximumColorDifference;
        private double _averageColorDifference;
        private ProofControlAddOnValidationResult _validationResult;

        /// <summary>
        /// This constructor leaves _dbCommon null, so the properties still work, but
        /// UpdateSpotColorsAndOpenColorSettings throws on such an instance.
        /// </summary>
        public ProofControlSpotColorsAndOpenColorSettings()
        {
            _maximumColorDifference = DEFAULT_MAX_VALUE;
            _averageColorDifference = DEFAULT_AVG_VALUE;
            _validationResult = ProofControlAddOnValidationResult.InGamutColors;
        }

        /// <summary>
        /// Chaining to this() first sets the defaults, then stores the database access that the
        /// update method needs.
        /// </summary>
        public ProofControlSpotColorsAndOpenColorSettings(IDbCommon dbCommon)
            : this()
        {
            if (dbCommon == null) throw new ArgumentNullException("dbCommon");
            _dbCommon = dbCommon;
        }

        /// <summary>
        /// The maximum color difference value.
        /// </summary>
        [QUARORIODisplayAttribute(
            "Maximum color difference",
            "Spot Colors and OpenColor",
            "Maximum color difference",
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_MaximumColorDifference",
            CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_SpotColorsAndOpenColor",
            DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_MaximumColorDifference",
            Priority = 3)]
        [QUARORIOEnumGroup(new string[] { "Spot Colors and OpenColor" }, Priority = 6)]
        public double MaximumColorDifference
        {
            get { return _maximumColorDifference; }
            // The setter goes through SetValue, so assigning 72 stores 50 and assigning 4.27
            // stores 4.3.
            set { _maximumColorDifference = SetValue(value); }
        }

        /// <summary>
        /// The average color difference value.
        /// </summary>
        [QUARORIODisplayAttribute(
            "Average color difference",
            "Spot Colors and OpenColor",
            "Average color difference",
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_AverageColorDifference",
            CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_SpotColorsAndOpenColor",
            DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_AverageColorDifference",
            Priority = 2)]
        [QUARORIOEnumGroup(new string[] { "Spot Colors and OpenColor" }, Priority = 6)]
        public double AverageColorDifference
        {
            get { return _averageColorDifference; }
            set { _averageColorDifference = SetValue(value); }
        }

        /// <summary>
        /// The validation result.
        /// </summary>
        [QUARORIODisplayAttribute(
            "Validation result depending on:",
            "Spot Colors and OpenColor",
            "Validation result.",
            ResourceType = typeof(Resources),
            DisplayNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Property_ValidationResult",
            CategoryNameSearchValue = "ProofControlAddOnSettings_PropertyEditor_Group_SpotColorsAndOpenColor",
            DisplayDescriptionSearchValue = "ProofControlAddOnSettings_PropertyEditor_PropertyDescription_ValidationResult",
            Priority = 1)]
        [QUARORIOEnumGroup(new string[] { "Spot Colors and OpenColor" }, Priority = 6)]
        public ProofControlAddOnValidationResult ValidationResult
        {
            get { return _validationResult; }
            set { _validationResult = value; }
        }

        /// <summary>
        /// Updates the settings.
        /// </summary>
        /// <param name="maximumColorDiffrence">The maximum color diffrence.</param>
        /// <param name="averageColorDifference">The average color difference.</param>
        /// <param name="differenceMetric">The difference metric.</param>
        /// <param name="validationResult">The validation result.</param>
        /// <returns>
        /// True if the settings were successfully updated, false if the operation was not successful.
        /// </returns>
        public bool UpdateSpotColorsAndOpenColorSettings(double maximumColorDiffrence, double averageColorDifference, ColorDifferenceMetric differenceMetric, ProofControlAddOnValidationResult validationResult)
        {
            bool result1;
            bool result2;
            bool result3;
            if (_dbCommon != null)
            {
                // Each write is its own statement, so all four keys are attempted even after an
                // earlier failure. A partial failure can leave some keys written while the fields
                // keep their old values.
                result1 = _dbCommon.WriteDbInfo("ProofControl", "ProofControlMaximumColorDifference", maximumColorDiffrence.ToString());
                result2 = _dbCommon.WriteDbInfo("ProofControl", "ProofControlAverageColorDifference", averageColorDifference.ToString());
                // The metric write is folded into result2 with a non-short-circuit &=, so its
                // failure fails the whole update. The metric is only written to the database and
                // is not kept in any field of this class.
                result2 &= _dbCommon.WriteDbInfo("ProofControl", "DefaultMetric", differenceMetric.ToString());
                result3 = _dbCommon.WriteDbInfo("ProofControl", "ProofControlValidationResult", validationResult.ToString());
            }
            else
            {
                // This branch is reached when the instance was built without dbCommon.
                throw new ArgumentException("ProofControlReportSettings->DbCommon not set.");
            }
            var result = result1 && result2 && result3;

            if (result)
            {
                // The fields are assigned directly, bypassing SetValue, so values outside 0.1 to
                // 50 or with more than one decimal are kept exactly as given.
                _maximumColorDifference = maximumColorDiffrence;
                _averageColorDifference = averageColorDifference;
                _validationResult = validationResult;
            }
            return result;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        private double SetValue(double value)
        {
            // Values above 50 become 50 and values below 0.1 become 0.1; anything in between is
            // rounded to one decimal. For example, 0.05 becomes 0.1, 50.04 becomes 50, and 2.96
            // becomes 3.0.
            double propertyValue = value;

            if (propertyValue > MAX_VALUE)
                propertyValue = MAX_VALUE;
            else if (propertyValue < MIN_VALUE)
                propertyValue = MIN_VALUE;
            else
                propertyValue = Math.Round(value, 1);

            return propertyValue;

        }

    }
}
