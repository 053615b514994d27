namespace ProofControl.EvaluationBase.Enums
{
    /// <summary>
    /// Colour space of the measuring device ("MeasurementDeviceCS" in the standard XML); the
    /// value is handed to MeasurementDataWrapper as an int.
    /// </summary>
    public enum DeviceTypeForMeasurementDataWrapper
    {
        Photometric,
        Densitometric,
        Spectral
    }
}
