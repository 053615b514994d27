using ProofControl.BaseTypes;
using ProofControl.EvaluationBase.Enums;

namespace ProofControl.EvaluationBase.MeasurementClasses
{
    /// <summary>
    /// Conditions a measurement was taken under ("MeasurementParams" in the measurement XML).
    /// </summary>
    public class MeasurementParameters
    {
        public Filter Filter { get; set; }

        public Backing Backing { get; set; }

        public string Device { get; set; }
    }
}
