using QUARORIO.Shared.Measurement.Devices.Literals;

namespace QUARORIO.Shared.Measurement.Devices.Barbieri
{
    /// <summary>
    /// The Barbieri Spectro LFP (and Spectro Swing) chart reader.
    /// </summary>
    public class QUARORIOMeasureDeviceLFP : QUARORIOSpectroTableDevice
    {
        public QUARORIOMeasureDeviceLFP(MeasurementConstants.ColorSpace resultType)
            : base(resultType, MeasureDeviceAccessFactory.BARBIERI_SPECTRO_LFP, QUARORIODeviceResource.DeviceImage_barbieri_lfp)
        {
        }
    }
}
