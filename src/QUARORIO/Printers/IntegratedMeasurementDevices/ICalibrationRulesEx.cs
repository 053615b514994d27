/*
 * Extends ICalibrationRules with a read/write AllRulesInUse flag; ComVisible(false) keeps the
 * interface hidden from COM.
 */
using System.Runtime.InteropServices;


using QUARORIO.BasicTypes;
using QUARORIO.DeviceCalibration;


namespace QUARORIO.Printers.IntegratedMeasurementDevices
{
    [ComVisible(false)]
    public interface ICalibrationRulesEx : ICalibrationRules
    {
        bool AllRulesInUse { get; set; }
    }
}
