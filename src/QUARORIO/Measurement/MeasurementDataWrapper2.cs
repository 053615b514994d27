namespace QUARORIO.Measurement
{
    /// <summary>
    /// Measurement data whose patches carry all their input channels (C, M, Y, K and up to four
    /// more, -1 where a channel is absent), as printers with an internal measurement device report them.
    /// </summary>
    public class MeasurementDataWrapper2 : MeasurementDataWrapper
    {
        public MeasurementDataWrapper2(string illumination, string observer, ushort filter, int deviceType, bool measured)
            : base(illumination, observer, filter, deviceType, measured)
        {
        }

        public MeasurementDataWrapper2(string xml)
            : base(xml)
        {
        }

        public void SetIndexResults(int index, double c, double m, double y, double k, double ch5, double ch6, double ch7, double ch8)
        {
            SetIndex(index, new double[] { c, m, y, k, ch5, ch6, ch7, ch8 });
        }

        /// <summary>
        /// The eight input channel values of the patch.
        /// </summary>
        public double[] GetIndex(int index)
        {
            return GetIndexValues(index);
        }
    }
}
