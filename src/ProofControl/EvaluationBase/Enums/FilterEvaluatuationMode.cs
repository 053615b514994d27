namespace ProofControl.EvaluationBase.Enums
{
    /// <summary>
    /// How strictly the filter of a standard and of a measurement must match. The MSet_ values are
    /// read by the standard evaluation, the others by the spot colour evaluation.
    /// </summary>
    public enum FilterEvaluatuationMode
    {
        Strict,
        DesitometerIndependent,
        UVIndependent,
        UVAndDensitometerIndependent,
        DoNotCheckFilters,
        MSet_Standard,
        MSet_M2,
        MSet_DIN16536,
        MSet_Complete,
        MSet_Ignore
    }
}
