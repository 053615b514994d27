using ProofControl.BaseTypes;
using ProofControl.EvaluationBase.Enums;

namespace ProofControl.EvaluationBase.StandardClasses
{
    /// <summary>
    /// The measurement conditions a standard's targets were taken under ("MeasurementDesc").
    /// </summary>
    public class MeasurementDescription
    {
        public Light Light { get; set; }

        public Angle Angle { get; set; }

        public Filter Filter { get; set; }

        public Backing Backing { get; set; }

        public DeviceTypeForMeasurementDataWrapper DeviceCS { get; set; }
    }
}
