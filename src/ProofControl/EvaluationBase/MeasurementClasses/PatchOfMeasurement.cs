using ProofControl.EvaluationBase.CommonClasses;

namespace ProofControl.EvaluationBase.MeasurementClasses
{
    /// <summary>
    /// One measured patch: its place in the wedge and its Lab value.
    /// </summary>
    public class PatchOfMeasurement
    {
        public PatchOfMeasurement()
        {
            Position = new Position();
            Lab = new Lab();
        }

        public Position Position { get; set; }

        public Lab Lab { get; set; }
    }
}
