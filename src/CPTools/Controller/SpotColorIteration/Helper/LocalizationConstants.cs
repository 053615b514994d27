/*
 * Holds the string names used as node names for spot color iteration localization and report text.
 * As constants, their values are compiled into every caller, so a change here needs those callers
 * rebuilt.
 */
namespace CPTools.Controller.SpotColorIteration.Helper
{
    /// <summary>
    /// With no access modifier, the class is internal to its assembly. It only holds constants.
    /// </summary>
    class LocalizationConstants
    {
        #region Node Names

        public const string LocalizationNodeName = "Localization";
        public const string TargetNodeName = "Target";
        public const string ActualNodeName = "Actual";
        public const string FullToneNodeName = "FullTone";
        public const string GradientNodeName = "Gradient";
        public const string NameNodeName = "Name";
        public const string InGamutNodeName = "InGamut";
        /// <summary>
        /// One name per target component, seven in all, each formed as Target plus one letter.
        /// </summary>
        public const string TargetCNodeName = "TargetC";
        public const string TargetMNodeName = "TargetM";
        public const string TargetYNodeName = "TargetY";
        public const string TargetKNodeName = "TargetK";
        public const string TargetLNodeName = "TargetL";
        public const string TargetANodeName = "TargetA";
        public const string TargetBNodeName = "TargetB";
        public const string AvgNodeName = "Avg";
        public const string MaxNodeName = "Max";
        public const string NoNodeName = "No";
        public const string BoundaryNodeName = "Boundary";

        /// <summary>
        /// Pairs with NoNodeName above but sits apart from the rest of the group.
        /// </summary>
        public const string YesNodeName = "Yes";

        ////report text
        public const string ReportNodeName = "Report";
        public const string DateNodeName = "Date";
        public const string ProofStandardNodeName = "ProofStandard";
        public const string SpotColorSetNodeName = "SpotColorSet";
        public const string IterationNoNodeName = "IterationNo";
        public const string TimeNodeName = "Time";
        public const string PrinterTypeNodeName = "PrinterType";
        public const string CalibrationSetNodeName = "CalibrationSet";
        public const string CurrentCultureNodeName = "CurrentCulture";

        #endregion

       
    }
}
