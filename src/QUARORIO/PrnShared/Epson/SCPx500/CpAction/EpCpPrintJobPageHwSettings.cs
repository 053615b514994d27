/*
 * Per-page hardware settings for the SCPx500 model: measurement device, backing and automatic cut,
 * each kept as a plain field on top of CpPrintJobPageHwSettings. The SCPx300 class of the same
 * name starts with NoDevice, while this one starts with the internal device.
 */
namespace QUARORIO.PrnShared.Epson.SCPx500.CpAction
{
    using System.Xml.Serialization;
    using QUARORIO.PrnShared.Common.CpAction;
    using QUARORIO.CPTypes.Types;

    /// <summary>
    /// Page hardware settings adding measurement device, backing and auto cut.
    /// </summary>
    public class EpCpPrintJobPageHwSettings : CpPrintJobPageHwSettings
    {
        /// <summary>
        /// Defaults: inline measurement device, black backing, auto cut on.
        /// </summary>
        private InternalMeasurementDevices _measurementDevice = InternalMeasurementDevices.InternalDevice;
        /// <summary>
        /// The backing is kept whatever device is chosen; nothing here clears it.
        /// </summary>
        private InternalMeasurementDeviceBackings _deviceBacking = InternalMeasurementDeviceBackings.BlackBacking;
        private bool _autoCut = true;

        public InternalMeasurementDevices MeasurementDevice
        {
            get
            {
                return _measurementDevice;
            }

            set
            {
                _measurementDevice = value;
            }
        }

        public InternalMeasurementDeviceBackings MeasurementDeviceBacking
        {
            get
            {
                return _deviceBacking;
            }

            set
            {
                _deviceBacking = value;
            }
        }

        /// <summary>
        /// The setter stores the value as given; nothing here links it to the measurement device.
        /// </summary>
        public bool AutoCut
        {
            get
            {
                return _autoCut;
            }

            set
            {
                _autoCut = value;
            }
        }
    }
}
