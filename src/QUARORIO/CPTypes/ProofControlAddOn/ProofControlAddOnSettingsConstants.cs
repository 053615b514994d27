/*
 * Constant section and key names under which the ProofControl add-on stores its settings through
 * IDbCommon.WriteDbInfo. ProofControlAddOnSettingsDBTitle is passed as the section name, and the
 * detail constants are passed as the keys below it. The label and output settings classes read
 * these values directly, so renaming a value changes where a setting is written.
 */
namespace QUARORIO.CPTypes.ProofControlAddOn
{
    public class ProofControlAddOnSettingsConstants
    {
        #region CP add-on settings DB constants

        /// <summary>
        /// Used as the first argument of every WriteDbInfo call made by the label and output
        /// settings classes.
        /// </summary>
        public const string ProofControlAddOnSettingsDBTitle = "ProofControl";

        /// <summary>
        /// Holds the same text as ProofControlSpotColorsAndOpenColorSettingsDifferenceMetric, so
        /// both constants address the key "DefaultMetric". The metric is written under it as the
        /// enum member name from ToString.
        /// </summary>
        public const string ProofControlAddOnSettingsDBDetailDefaultMetric = "DefaultMetric";
        public const string ProofControlAddOnSettingsIsoNorm2016 = "IsoNorm2016";
        public const string ProofControlAddOnSettingsDBDetailOutputFolder = "OutputFolder";

        public const string ProofControlAddOnSettingsDBDetailDirectLabelLogo = "DirectLabelLogo";
        /// <summary>
        /// The processing mode is stored as its enum member name, for example "Always", not as a
        /// number.
        /// </summary>
        public const string ProofControlAddOnSettingsDBDetailDirectLabelMode = "DirectLabelMode";

        public const string ProofControlAddOnSettingsDBDetailExternalLabelLogo = "ExternalLabelLogo";
        public const string ProofControlAddOnSettingsDBDetailExternalLabelMode = "ExternalLabelMode";
        /// <summary>
        /// Stores the printer name chosen from GetSpoolerList, or the localized "none" entry.
        /// </summary>
        public const string ProofControlAddOnSettingsDBDetailExternalLabelSpooler = "ExternalLabelSpooler";

        public const string ProofControlAddOnSettingsDBDetailReportLogo = "ReportLogo";
        public const string ProofControlAddOnSettingsDBDetailReportSpooler = "ReportSpooler";

        public const string ProofControlAddOnSettingsDBDetailOnPCAOJobEvaluationSetCaliToOutdated = "SetCaliOutdated";
        public const string ProofControlAddOnSettingsDBDetailOnPCAOJobEvaluationSetPrinterToPaused = "SetPrinterToPaused";

        public const string ProofControlSpotColorsAndOpenColorSettingsMaxColorDifference = @"ProofControlMaximumColorDifference";
        public const string ProofControlSpotColorsAndOpenColorSettingsAvgColorDifference = @"ProofControlAverageColorDifference";
        public const string ProofControlSpotColorsAndOpenColorSettingsDifferenceMetric = @"DefaultMetric";
        public const string ProofControlSpotColorsAndOpenColorSettingsValidationResult = @"ProofControlValidationResult";

        public const string ProofControlAddOnEmailTo = @"EmailNotificationTo";
        public const string ProofControlAddOnEmailCc = @"EmailNotificationCc";
        public const string ProofControlAddOnEmailBcc = @"EmailNotificationBcc";
        public const string ProofControlAddOnEmailSendNotification = @"EmailNotificationSend";

        public const string ProofControlAddOnStandardTemplate = @"PCstandardTemplate";

        #endregion
    }
}
