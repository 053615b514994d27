namespace ProofControl.EvaluationBase.CommonClasses
{
    /// <summary>
    /// Row and column of a patch in the wedge.
    /// </summary>
    public class Position
    {
        public int Row { get; set; }

        public int Column { get; set; }
    }
}
