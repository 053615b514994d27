namespace ProofControl.EvaluationBase.MeasurementClasses
{
    /// <summary>
    /// The "AdditionalInfo" part of a measurement.
    /// </summary>
    public class AdditionalInfo
    {
        public string StandardName { get; set; }
    }
}
