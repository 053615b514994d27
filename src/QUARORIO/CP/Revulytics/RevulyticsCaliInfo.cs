namespace QUARORIO.CP.Revulytics
{
    /// <summary>
    /// Usage data of a calibration that changed the printer calibration, handed to
    /// IRevulytics.TrackEvent when an automatic calibration wizard finishes.
    /// </summary>
    public class RevulyticsCaliInfo
    {
        public string CalibrationSet;
        public string Printer;
        public string MeasurementDeviceNames;
        public string Media;
        public int NumOfIterations;
        public double AvgdE;
    }
}
