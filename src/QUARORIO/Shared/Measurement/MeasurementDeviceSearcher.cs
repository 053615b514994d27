using System.Collections.Generic;

using QUARORIO.Shared.Measurement.Devices;

namespace QUARORIO.Shared.Measurement
{
    /// <summary>
    /// Looks whether one measurement device of the allowed list is attached and, if so, adds its
    /// tag to the list of detected devices. The wizard makes one searcher per device; Cancel on
    /// the UI thread sets OuterCancellationPending on the one that runs.
    /// </summary>
    public class MeasurementDeviceSearcher
    {
        private readonly List<MeasDeviceTagInfo> _devices;
        private readonly MeasDeviceTagInfo _deviceTag;
        private readonly string _deviceName;
        private readonly bool _isWhiteLinearization;

        public MeasurementDeviceSearcher(List<MeasDeviceTagInfo> devices, MeasDeviceTagInfo deviceTag, string deviceName, bool isWhiteLinearization)
        {
            _devices = devices;
            _deviceTag = deviceTag;
            _deviceName = deviceName;
            _isWhiteLinearization = isWhiteLinearization;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// What the device reported as wrong (e.g. a dirty white tile); empty when nothing.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Set from outside to stop the search; a device found after it is set is not added.
        /// </summary>
        public bool OuterCancellationPending { get; set; }

        /// <summary>
        /// Probes the device with the UV setting of its tag; an attached device is added to the
        /// list, with its software filter capability. A device class that no connection
        /// (DeviceConnectionBase) handles cannot be probed and is added as it is.
        /// </summary>
        public void DoAddDeviceToTheList(ref bool cancellationPending)
        {
            if (cancellationPending || OuterCancellationPending || _deviceTag == null)
            {
                return;
            }

            bool found = true;
            DeviceConnectionBase connection;
            if (new MeasureDeviceAccessFactory().TryGetConnection(_deviceTag.DeviceType, _isWhiteLinearization, out connection))
            {
                bool useUvCut = _deviceTag.MeasurementProperties != null && _deviceTag.MeasurementProperties.Settings != null
                    && _deviceTag.MeasurementProperties.Settings.UV;
                bool hasSoftwareFilters;
                string errorMessage;
                found = connection.CheckDevice(useUvCut, out hasSoftwareFilters, out errorMessage);
                ErrorMessage = errorMessage;
                if (found)
                {
                    _deviceTag.HasSWFilter = hasSoftwareFilters;
                }
            }

            global::BasicTools.Logging.GenericTrace.StaticTrace("MeasurementDevice", global::BasicTools.Logging.TraceLevels.Verbose,
                _deviceName + (found ? " found" : " not found"));

            if (found && !cancellationPending && !OuterCancellationPending)
            {
                lock (_devices)
                {
                    if (!_devices.Contains(_deviceTag))
                    {
                        _devices.Add(_deviceTag);
                    }
                }
            }
        }
    }
}
