/*
 * Declares matching Epson and HPLFP base job setting contracts, each with a settable auto-detect
 * flag and a read-only measurement device. The two share no base type.
 */
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CPTypes.Printer
{
    public interface IInternalEpsonBaseJobSettings
    {
        bool AutoDetectMeasureDevice { get; set; }

        InternalMeasurementDevices MeasurementDevice { get; }
    }

    public interface IInternalHPLFPBaseJobSettings
    {
        bool AutoDetectMeasureDevice { get; set; }

        InternalMeasurementDevices MeasurementDevice { get; }
    }
}
