using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.PrnShared.Epson.SCP5300.CpAction
{
    /// <summary>
    /// The Print Job Page Settings specialized for Epson SCP5300 driver.
    /// </summary>
    public class EpCpPrintJobPageHwSettings : CpPrintJobPageHwSettings
    {
        /// <summary>
        /// Internal measurement and backing are off unless set.
        /// </summary>
        private InternalMeasurementDevices _measurementDevice = InternalMeasurementDevices.NoDevice;
        private InternalMeasurementDeviceBackings _deviceBacking = InternalMeasurementDeviceBackings.BlackBacking;
        /// <summary>
        /// AutoCut defaults to true, so media is cut after printing unless disabled.
        /// </summary>
        private bool _autoCut = true;

        /// <summary>
        /// Defines the device used for internal colour measurement
        /// </summary>
        public InternalMeasurementDevices MeasurementDevice
        {
            get { return _measurementDevice; }
            set { _measurementDevice = value; }
        }

        /// <summary>
        /// Defines the backing type for colour measurement
        /// </summary>
        public InternalMeasurementDeviceBackings MeasurementDeviceBacking
        {
            get { return _deviceBacking; }
            set { _deviceBacking = value; }
        }

        /// <summary>
        /// If enabled (default true), a cutting event will be initiated after the media has been printed.
        /// </summary>
        public bool AutoCut
        {
            get { return _autoCut; }
            set { _autoCut = value; }
        }
        
    }
}
