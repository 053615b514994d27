/*
 * Exposes a printer's measurement device type, whether auto calibration is enabled, and an
 * internal measurement device value that may be null.
 */
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.Types;
using System.Runtime.CompilerServices;

namespace QUARORIO.CPTypes.Printer
{
    public interface IInternalMeasDevPrinter
    { 
        MeasurementDeviceType PrinterInstanceMeasDev { get; }

        bool IsAutoCalibrationEnabled();

        InternalMeasurementDevices? GetInternalMeasurementDevices();
    }
}
