/*
 * Defines the SpectroScan chart reader: it only passes the result colour space, its model string
 * and its picture to QUARORIOSpectroTableDevice, which does the measuring.
 */
using QUARORIO.Shared.Measurement.Devices.Literals;

namespace QUARORIO.Shared.Measurement.Devices.Spectro
{
    /// <summary>
    /// The GretagMacbeth SpectroScan chart reader.
    /// </summary>
    public class QUARORIOMeasureDeviceSpectroscan : QUARORIOSpectroTableDevice
    {
        public QUARORIOMeasureDeviceSpectroscan(MeasurementConstants.ColorSpace resultType)
            : base(resultType, MeasureDeviceAccessFactory.GRETAG_MACBETH_SPECTROSCAN_STR, QUARORIODeviceResource.DeviceImage_gmb_spectroscan)
        {
        }
    }
}
