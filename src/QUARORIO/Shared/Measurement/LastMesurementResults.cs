/*
 * Holds serializable value types for the outcome of a calibration. CalibrationResult names the
 * printer, media, calibration set and device. LastMeasurementResults holds peak and average delta
 * E, L and LW values, each as a measured and a target value.
 */
using System;

namespace QUARORIO.Shared.Measurement
{
    [Serializable]
    public struct CalibrationResult
    {
        public String Printer;
        public String PrinterType;
        public String Media;
        public String CaliSet;
        public String DeviceName;
        public Boolean IsRemoteCali;
        public Boolean ProoferHasInternalDevice;
    }

    [Serializable]
    public struct LastMeasurementResults
    {
        public Int32 Index;
        public Double DeltaEPeakMeasured;
        public Double DeltaEPeakTarget;
        public Double DeltaLPeakMeasured;
        public Double DeltaLPeakTarget;
        public Double DeltaLWPeakMeasured;
        public Double DeltaLWPeakTarget;
        public Double DeltaEAverageMeasured;
        public Double DeltaEAverageTarget;
        public Double DeltaLAverageMeasured;
        public Double DeltaLAverageTarget;
        public Double DeltaLWAverageMeasured;
        public Double DeltaLWAverageTarget;
        public Boolean HasCaliInfo;
        /// <summary>
        /// A struct field, so CaliInfo is never null; when unset its strings are null and its
        /// Booleans false.
        /// </summary>
        public CalibrationResult CaliInfo;
    }
}
