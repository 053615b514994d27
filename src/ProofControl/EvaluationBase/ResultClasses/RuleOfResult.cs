using ProofControl.EvaluationBase.Enums;

namespace ProofControl.EvaluationBase.ResultClasses
{
    /// <summary>
    /// Result of one rule of the standard: the average or maximum difference found and whether it
    /// met the rule's criteria.
    /// </summary>
    public class RuleOfResult
    {
        public double Rule_dE { get; set; }

        public ResultEnum Result { get; set; }
    }
}
