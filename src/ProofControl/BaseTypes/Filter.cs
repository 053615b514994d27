namespace ProofControl.BaseTypes
{
    /// <summary>
    /// Measurement filter of a proof control standard or a measurement.
    /// </summary>
    public enum Filter
    {
        NotSet,
        DIN16536,
        ISO13655,
        M0,
        M1,
        M2,
        M3,
        M4,
        UvIntegrated
    }
}
