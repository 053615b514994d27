namespace LROutputManager.Target
{
    /// <summary>
    /// Kind of output an evaluation produces; it decides the layout of label and report.
    /// </summary>
    public enum TargetType
    {
        Unknown,
        Report,
        LABEL,
        CalibrationVerification,
        DynamicStripMeasurement,
        EvaluationOverview,
        SingleColor,
        kLROutputManagerTargetTypeGradient,
        kLROutputManagerTargetTypeStrips,
        kLROutputManagerTargetTypeReportLabel
    }
}
