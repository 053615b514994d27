using System.Collections.Generic;
using ProofControl.EvaluationBase.CommonClasses;
using ProofControl.EvaluationBase.Enums;

namespace ProofControl.EvaluationBase.StandardClasses
{
    /// <summary>
    /// An extra rule of a standard: the average or maximum difference of the listed fields (inks)
    /// must stay within Criteria.
    /// </summary>
    public class RuleOfStandard
    {
        public RuleOfStandard()
        {
            Fields = new List<Cmyk>();
            Names = new List<KeyValuePair<string, string>>();
        }

        /// <summary>Rule names as (culture, text).</summary>
        public List<KeyValuePair<string, string>> Names { get; private set; }

        public RuleType RuleType { get; set; }

        public AnalysisType Analysis { get; set; }

        public double Criteria { get; set; }

        public List<Cmyk> Fields { get; private set; }
    }
}
