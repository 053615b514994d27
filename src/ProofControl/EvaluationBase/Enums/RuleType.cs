namespace ProofControl.EvaluationBase.Enums
{
    /// <summary>
    /// A rule checks either the average or the maximum difference of its fields.
    /// </summary>
    public enum RuleType
    {
        avg,
        max
    }
}
