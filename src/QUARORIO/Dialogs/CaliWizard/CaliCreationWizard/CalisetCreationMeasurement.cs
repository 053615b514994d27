/*
 * Keeps the measuring device and filter chosen for calibration set creation, and supplies the
 * option lists shown for them. The device is stored only as an index into MeasureDevices.
 * MeasureDevice turns that index into a device and gives null when the index is out of range.
 * DeviceFilter reads and writes through that device. GetMeasureDevices and GetDeviceFilters are
 * the sources named by SourceName in the display attributes. GetDeviceFilters also changes state:
 * it writes the first offered filter back to the device when the current one is not offered.
 * MeasureDevices should be filled before the index is read, because reading it against an empty
 * collection resets it to 0.
 */
namespace QUARORIO.Dialogs.CaliWizard.CaliCreationWizard
{
    using QUARORIO.CP.CaliContainers;
    using QUARORIO.CP.Printer;
    using QUARORIO.MeasureStep.ChartRepository;
    using QUARORIO.Shared.Measurement;
    using QUARORIO.Shared.Measurement.Properties;
    using QUARORIO.Tools.Attributes;
    using QUARORIO.Tools.XML;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
	using Resources = QUARORIO.Localized.Resources.Properties.Resources;

    #region CalisetCreationMeasurement properties
    [QUARORIOXmlSerializable(NodeName = "MeasurementSettings")]
    public class CalisetCreationMeasurement
    {
        /// <summary>
        /// Text of the single entry offered when there are no devices.
        /// </summary>
        private const string NoDeviceOrFilter = "-";
        private QUARORIOPropertyItemCollection _measureDevices = new QUARORIOPropertyItemCollection();
        /// <summary>
        /// Position of the selected device in _measureDevices. It is not range-checked when set;
        /// MeasureDevice does the bounds check on every read.
        /// </summary>
        private int _measureDeviceIndex;

        [QUARORIOXmlSerializeProperty(NodeName = "MeasuringDevice")]
        [QUARORIODisplay("Measuring Device", "Measurement Settings", "Measuring Device used for Calibration Set creation", Priority = 7, DisplayNameSearchValue = "CaliCreationMeasuringDevice", CategoryNameSearchValue = "CaliCreationMeasurementSettings", DisplayDescriptionSearchValue = "CaliCreationMeasuringDeviceDescription", ResourceType =  typeof(Resources), SourceName = "GetMeasureDevices")]
        [QUARORIOEnumGroup("CalisetCreationMeasurement")]
		/// <summary>
		/// property in order to save the current measurement settings
		/// </summary>
		public int MeasureDeviceId
		{
			get
			{
                // Reading has a side effect: an index outside the collection is reset to 0. For
                // example, index 5 with three devices reads back as 0. With an empty collection
                // the index becomes 0, but MeasureDevice still returns null.
                if (MeasureDevice == null)
                {
                    _measureDeviceIndex = 0;
                }
                return _measureDeviceIndex;
			}
			set
			{
                _measureDeviceIndex = value;
			}
		}

        public MeasDeviceTagInfo MeasureDevice
        {
            get
            {
                // A negative or too-large index gives null instead of throwing, so callers must
                // handle a missing device.
                if ((_measureDeviceIndex >= 0) && (_measureDeviceIndex < _measureDevices.Count))
                {
                    // The cast assumes every item value in the collection is a MeasDeviceTagInfo.
                    return (MeasDeviceTagInfo)_measureDevices[_measureDeviceIndex].ItemValue;
                }
                return null;
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "Filter")]
        [QUARORIODisplay("Filter", "Measurement Settings", "Filter Setting used for measurement", Priority = 6, DisplayNameSearchValue = "CaliCreationFilter", CategoryNameSearchValue = "CaliCreationMeasurementSettings", DisplayDescriptionSearchValue = "CaliCreationFilterDescription", ResourceType = typeof(Resources), SourceName = "GetDeviceFilters")]
        [QUARORIOEnumGroup("CalisetCreationMeasurement")]
        public MeasurementConstants.DeviceFilter DeviceFilter
        {
            get
            {
                // With no device selected, the filter reads as Unknown.
                if (MeasureDevice == null)
                {
                    return MeasurementConstants.DeviceFilter.Unknown;
                }
                return MeasureDevice.SoftwareFilterSetting;
            }
            set
            {
                // Without a device the setter does nothing. Otherwise it writes the filter both as
                // the enum and as its name string in the measurement properties, which keeps the
                // two in step.
                MeasDeviceTagInfo dev = MeasureDevice;
                if (dev != null)
                {
                    dev.SoftwareFilterSetting = value;
                    dev.MeasurementProperties.SoftwareFilter = value.ToString();
                }
            }
        }

        /// <summary>
        /// Pairs each device's DisplayName with its position, so the chosen value is the index that
        /// MeasureDeviceId stores. For example, three devices give the values 0, 1 and 2. Both
        /// parameters are unused.
        /// </summary>
        public QUARORIOPropertyItemCollection GetMeasureDevices(object target, PropertyInfo property)
        {
            var measDevices = new QUARORIOPropertyItemCollection();
            int i = 0;
            foreach (QUARORIOPropertyItem item in _measureDevices)
            {
                MeasDeviceTagInfo dev = (MeasDeviceTagInfo)item.ItemValue;
                measDevices.Add(dev.DisplayName, i);
                i++;
            }

            // With no devices the list holds only the placeholder, with value 0, and the stored
            // index is set to match it.
            if (measDevices.Count == 0)
            {
                // add "no device" entry
                _measureDeviceIndex = 0;
                measDevices.Add(NoDeviceOrFilter, _measureDeviceIndex);
            }
            return measDevices;
        }

        public QUARORIOPropertyItemCollection MeasureDevices
        {
            get { return _measureDevices; }
            // Replacing the collection leaves the index unchanged, so it may then point at a
            // different device or fall out of range.
            set { _measureDevices = value; }
        }
        
        /// <summary>
        /// The filter choices are picked in this order. An EyeOneProFSX with a software filter gets
        /// only M0. Another software-filter device gets its allowed filters except Unknown, or M0,
        /// M1 and M2 when its allowed list is empty. A device without a software filter gets UVCut
        /// or NonUV, depending on its UV setting.
        /// </summary>
        public QUARORIOPropertyItemCollection GetDeviceFilters(object target, PropertyInfo property)
        {
            List<MeasurementConstants.DeviceFilter> measFilters = null;

            if (MeasureDevice != null)
            {
                if (MeasureDevice.HasSWFilter)
                {
                    if (MeasureDevice.MeasurementProperties.Device == MeasurementDeviceType.EyeOneProFSX.ToString())
                    {
                        // FSX can only be done with M0, special case
                        measFilters = new List<MeasurementConstants.DeviceFilter>() { MeasurementConstants.DeviceFilter.M0 };
                    }
                    else if (MeasureDevice.AllowedSoftwareFilters.Count > 0)
                    {
                        // All filters that are supported, besides "Unknown"
                        measFilters = MeasureDevice.AllowedSoftwareFilters.FindAll(f => !f.Equals(MeasurementConstants.DeviceFilter.Unknown));
                    }
                    else
                    {
                        // default: M0, M1 and M2
                        // obsolete but needed for backward compatibillity
                        measFilters = new List<MeasurementConstants.DeviceFilter>() {
                        MeasurementConstants.DeviceFilter.M0,
                        MeasurementConstants.DeviceFilter.M1,
                        MeasurementConstants.DeviceFilter.M2};
                    }
                }
                else if (!MeasureDevice.HasSWFilter)
                {
                    // Devices without a software filter always offer exactly one option.
                    measFilters = new List<MeasurementConstants.DeviceFilter>();
                    if (MeasureDevice.MeasurementProperties.Settings.UV)
                    {
                        measFilters.Add(MeasurementConstants.DeviceFilter.UVCut);
                    }
                    else
                    {
                        measFilters.Add(MeasurementConstants.DeviceFilter.NonUV);
                    }
                }
            }
            // Unknown is the fallback when there is no device, or when FindAll removed every
            // allowed filter. For example, AllowedSoftwareFilters = {Unknown} gives the list
            // {Unknown}.
            if ((measFilters == null) ||
                (measFilters.Count == 0))
            {
                measFilters = new List<MeasurementConstants.DeviceFilter>() { MeasurementConstants.DeviceFilter.Unknown };
            }
            // Forces the device's filter to one of the offered values. With no device,
            // DeviceFilter is Unknown and the list is {Unknown}, so nothing is written.
            if (!measFilters.Contains(DeviceFilter))
            {
                DeviceFilter = measFilters[0];
            }
            QUARORIOPropertyItemCollection deviceFilters = new QUARORIOPropertyItemCollection();
            // Each entry's display text is the enum name and its value is the enum itself.
            measFilters.ForEach(f => deviceFilters.Add(f.ToString(), f));
            return deviceFilters;
        }
    }
    #endregion
}
