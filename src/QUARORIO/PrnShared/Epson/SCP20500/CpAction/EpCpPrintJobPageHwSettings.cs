/*
 * Page hardware settings for this model that add an internal measurement device, its backing and
 * an auto-cut flag to the base settings.
 */
using QUARORIO.CPTypes.Types;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Epson.SCP20500.Capabilities;
using ExternalFiles = QUARORIO.PrnShared.Properties.ExternalFiles;

namespace QUARORIO.PrnShared.Epson.SCP20500.CpAction
{
    public class EpCpPrintJobPageHwSettings : CpPrintJobPageHwSettings
    {
        /// <summary>
        /// Defaults are no measurement device, white backing and auto-cut on; they hold until a
        /// caller sets the properties.
        /// </summary>
        private InternalMeasurementDevices _measurementDevice = InternalMeasurementDevices.NoDevice;
        private InternalMeasurementDeviceBackings _deviceBacking = InternalMeasurementDeviceBackings.WhiteBacking;
        private bool _autoCut = true;

        public InternalMeasurementDevices MeasurementDevice
        {
            get { return _measurementDevice; }
            set { _measurementDevice = value; }
        }

        public InternalMeasurementDeviceBackings MeasurementDeviceBacking
        {
            get { return _deviceBacking; }
            set { _deviceBacking = value; }
        }

        public bool AutoCut
        {
            get { return _autoCut; }
            set { _autoCut = value; }
        }
    }
}
