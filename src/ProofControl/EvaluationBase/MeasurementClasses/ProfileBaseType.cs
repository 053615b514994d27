namespace ProofControl.EvaluationBase.MeasurementClasses
{
    /// <summary>
    /// Kind of profile a measurement was printed with ("ProfileTypeBase" in the measurement XML).
    /// </summary>
    public enum ProfileBaseType
    {
        Unknown,
        /// <summary>The program's own printer profile (MX, MXN).</summary>
        Profile,
        ICCProfile
    }
}
