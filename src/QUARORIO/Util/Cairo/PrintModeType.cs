namespace QUARORIO.Util.Cairo
{
    /// <summary>
    /// Kind of proof a print mode produces: a contone colour proof or a screened dot proof.
    /// </summary>
    public enum PrintModeType
    {
        ColorProof,
        DotProof
    }
}
