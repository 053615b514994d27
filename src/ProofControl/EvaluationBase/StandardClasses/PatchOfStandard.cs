using ProofControl.EvaluationBase.CommonClasses;

namespace ProofControl.EvaluationBase.StandardClasses
{
    /// <summary>
    /// One patch of a proof control standard: the ink and its target Lab value.
    /// </summary>
    public class PatchOfStandard
    {
        public PatchOfStandard()
        {
            Ink = new Cmyk();
            Target = new Lab();
        }

        public Cmyk Ink { get; set; }

        public Lab Target { get; set; }
    }
}
