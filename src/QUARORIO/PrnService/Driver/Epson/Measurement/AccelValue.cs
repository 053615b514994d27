namespace QUARORIO.PrnService.Driver.Epson.Measurement
{
    /// <summary>Enumeration representing the AccelValue.</summary>
    public enum AccelValue
    {
        /// <summary>The ACCEL_VALUE_OFF.</summary>
        ACCEL_VALUE_OFF = 0,
        /// <summary>The ACCEL_VALUE_ON.</summary>
        ACCEL_VALUE_ON = 1
    }
}
