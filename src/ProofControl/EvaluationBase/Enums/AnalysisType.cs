namespace ProofControl.EvaluationBase.Enums
{
    /// <summary>
    /// Colour difference formula of a standard or rule. dE1CMC is CMC 2:1, dE2CMC is CMC 1:1.
    /// </summary>
    public enum AnalysisType
    {
        None,
        dE76,
        dH,
        dE94,
        dE2000,
        dE1CMC,
        dE2CMC,
        dCh,
        wDCh
    }
}
