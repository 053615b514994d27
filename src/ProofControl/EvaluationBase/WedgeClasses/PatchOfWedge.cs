using ProofControl.EvaluationBase.CommonClasses;

namespace ProofControl.EvaluationBase.WedgeClasses
{
    /// <summary>
    /// One patch of a proof control wedge: the ink it prints.
    /// </summary>
    public class PatchOfWedge
    {
        public PatchOfWedge()
        {
            Ink = new Cmyk();
        }

        public Cmyk Ink { get; set; }
    }
}
