using System.Runtime.InteropServices;


using BasicTypes;
using QUARORIO.BasicTypes;
using QUARORIO.DeviceCalibration;
using QUARORIO.PrintingUnit.Productpublished;


namespace QUARORIO.Printers.IntegratedMeasurementDevices
{
    [ComVisible(false)]
    public interface ICalibrationRulesEx : ICalibrationRules
    {
        /// <summary>
        /// Adds a single read-write flag on top of the base calibration rules.
        /// </summary>
        bool AllRulesInUse { get; set; }
    }
}
