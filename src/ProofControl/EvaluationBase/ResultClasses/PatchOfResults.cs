using ProofControl.EvaluationBase.CommonClasses;
using ProofControl.EvaluationBase.Enums;

namespace ProofControl.EvaluationBase.ResultClasses
{
    /// <summary>
    /// Result of one patch: its ink, its colour difference and whether it passed.
    /// </summary>
    public class PatchOfResults
    {
        public PatchOfResults()
        {
            Ink = new Cmyk();
        }

        public Cmyk Ink { get; set; }

        public double dE { get; set; }

        public ResultEnum Result { get; set; }
    }
}
