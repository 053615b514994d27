/*
 * Defines the SpectroPad chart reader: it only passes the result colour space, the SpectroPad
 * model name and its picture to QUARORIOSpectroTableDevice, which does all the work.
 */
using QUARORIO.Shared.Measurement.Devices.Literals;

namespace QUARORIO.Shared.Measurement.Devices.Barbieri
{
    /// <summary>
    /// The Barbieri SpectroPad chart reader.
    /// </summary>
    public class QUARORIOMeasureDeviceSpectroPad : QUARORIOSpectroTableDevice
    {
        public QUARORIOMeasureDeviceSpectroPad(MeasurementConstants.ColorSpace resultType)
            : base(resultType, MeasureDeviceAccessFactory.BARBIERI_SPECTROPAD, QUARORIODeviceResource.DeviceImage_Barbieri_SpectroPad_2)
        {
        }
    }
}
