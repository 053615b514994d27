namespace ProofControl.EvaluationBase.Enums
{
    /// <summary>
    /// Outcome of a patch, a rule or a whole evaluation.
    /// </summary>
    public enum ResultEnum
    {
        NotEvaluated,
        Passed,
        Rejected
    }
}
