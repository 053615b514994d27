namespace ProofControl.EvaluationBase.MeasurementClasses
{
    /// <summary>
    /// Model of an Epson (X-Rite) inline device.
    /// </summary>
    public enum InternalMeasurementDeviceDetail
    {
        Unknown,
        ILS20,
        ILS30
    }
}
