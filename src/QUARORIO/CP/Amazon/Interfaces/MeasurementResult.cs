using System.Collections.Generic;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// One stored measurement of a job detail as sent to the cloud; field names are the GraphQL names.
    /// </summary>
    public class MeasurementResult
    {
        public string Timestamp;
        public string Application;
        public string MeasurementDevice;
        public string DeviceType;
        public string Angle;
        public string Filter;
        public string Light;
        public List<MeasurementColor> Colors = new List<MeasurementColor>();
    }

    /// <summary>
    /// A measured patch: CMYK and Lab as the measurement file writes them, and its spectrum.
    /// </summary>
    public class MeasurementColor
    {
        public string c;
        public string m;
        public string y;
        public string k;
        public string L;
        public string a;
        public string b;
        public SpectrumResult Spectrum;
    }

    public class SpectrumResult
    {
        public int IncrementNm;
        public int StartNm;
        public float[] Values;
    }
}
