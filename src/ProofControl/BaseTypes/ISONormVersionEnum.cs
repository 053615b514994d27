namespace ProofControl.BaseTypes
{
    /// <summary>
    /// ISO norm version a proof control standard follows ("IsoNormVersion" in the standard XML).
    /// </summary>
    public enum ISONormVersionEnum
    {
        None,
        ISO12647_7_2007,
        ISO12647_7_2013,
        ISO12647_7_2016,
        Spotcolor
    }
}
