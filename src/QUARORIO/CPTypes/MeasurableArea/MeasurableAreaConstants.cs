namespace QUARORIO.CPTypes.MeasurableArea
{
    /// <summary>
    /// Class to store related measurable area constants.
    /// </summary>
    public class MeasurableAreaConstants
    {
        /// <summary>
        /// QUARORIO Solo Hardware Tolerance.
        /// </summary>
        public const double HARDWARE_TOLERANCE = 7d; // mm
    }
}
