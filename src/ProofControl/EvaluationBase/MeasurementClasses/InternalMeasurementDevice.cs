namespace ProofControl.EvaluationBase.MeasurementClasses
{
    /// <summary>
    /// Measuring device, recognised from the "Device" text of the measurement parameters.
    /// </summary>
    public enum InternalMeasurementDevice
    {
        Unknown,
        Epson,
        HP,
        Canon,
        iMac,
        MacBookDisplay,
        IMD_MYIRO,
        IMD_SPECTROEYE
    }
}
