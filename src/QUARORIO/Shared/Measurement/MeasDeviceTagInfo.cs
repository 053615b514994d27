/*
 * Holds one measurement device's details for a calibration container detail: its Guid, a
 * MeasurementProperties object, the device Type, a display name, a software-filter flag and
 * per-spot chart, profile and filter settings. One constructor builds the MeasurementProperties
 * from a MeasurementDevice. The other takes a ready-made one and stores it as given. Both
 * constructors create an empty allowed-filter list, which has no setter, so callers fill the list
 * they get back from the property.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.CaliContainers;
using QUARORIO.XmlClasses.MeasurementProperties;

namespace QUARORIO.Shared.Measurement
{
    [Serializable()]
    [System.CLSCompliant(false)]
    public class MeasDeviceTagInfo
    {
        private Guid m_CaliContainerDetailID;
        /// <summary>
        /// Starts as empty text, but both constructors overwrite it with whatever displayName they
        /// receive, null included.
        /// </summary>
        private string _displayName = string.Empty;
        /// <summary>
        /// Chart name and both profile names start as empty text rather than null, and stay that
        /// way until a setter runs.
        /// </summary>
        private string _chartName = string.Empty;
        private string _inputProfile = string.Empty;
        private string _outputProfile = string.Empty;

        private Type _deviceType;
        private bool _hasSWFilter;
        /// <summary>
        /// Initialised to Unknown on purpose: the enum's zero value is NonUV, so an uninitialised
        /// field would read as NonUV.
        /// </summary>
        private MeasurementConstants.DeviceFilter _softwareFilter = MeasurementConstants.DeviceFilter.Unknown;
        /// <summary>
        /// Neither constructor copies any entries into this list, so it is always empty until a
        /// caller adds filters through AllowedSoftwareFilters.
        /// </summary>
        private List<MeasurementConstants.DeviceFilter> _allowedSoftwareFilters;
        private MeasurementProperties m_MeasurementProperties;

        /// <summary>
        /// Builds a new MeasurementProperties and sets only Device (the text of
        /// measurement.DeviceType), Settings.UV and SoftwareFilter. A null measurement throws
        /// NullReferenceException before any field is assigned.
        /// </summary>
        public MeasDeviceTagInfo(Guid caliContainerDetailID, MeasurementDevice measurement, Type deviceType, string displayName, bool hasSWFilter)
        {
            MeasurementProperties oMeasurementProperties = new MeasurementProperties();
            oMeasurementProperties.Device = measurement.DeviceType.ToString();
            oMeasurementProperties.Settings = new MeasurementPropertiesSettings();
            oMeasurementProperties.Settings.UV = measurement.UVFilter;
            oMeasurementProperties.SoftwareFilter = measurement.SoftwareFilter;

            m_CaliContainerDetailID = caliContainerDetailID;
            m_MeasurementProperties = oMeasurementProperties;
            _deviceType = deviceType;
            _displayName = displayName;
            _hasSWFilter = hasSWFilter;
            _allowedSoftwareFilters = new List<MeasurementConstants.DeviceFilter>();
        }

        /// <summary>
        /// Keeps the caller's MeasurementProperties reference as is, including null, so later
        /// changes the caller makes to that object show through the MeasurementProperties property.
        /// </summary>
        public MeasDeviceTagInfo(Guid caliContainerDetailID, MeasurementProperties measurementProperties, Type deviceType, string displayName, bool hasSWFilter)
        {
            m_CaliContainerDetailID = caliContainerDetailID;
            m_MeasurementProperties = measurementProperties;
            _deviceType = deviceType;
            _displayName = displayName;
            _hasSWFilter = hasSWFilter;
            _allowedSoftwareFilters = new List<MeasurementConstants.DeviceFilter>();
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public Type DeviceType
        {
            get { return _deviceType; }
        }

        public bool HasSWFilter
        {
            get { return _hasSWFilter; }
            set { _hasSWFilter = value; }
        }

        /// <summary>
        /// Returns the live list, so Add or Clear on the result changes this instance's state.
        /// </summary>
        public List<MeasurementConstants.DeviceFilter> AllowedSoftwareFilters
        {
            get { return _allowedSoftwareFilters; }
        }

        public Guid CaliContainerDetailID
        {
            get { return m_CaliContainerDetailID; }
        }

        public MeasurementProperties MeasurementProperties
        {
            get { return m_MeasurementProperties; }
        }

        #region Measurement Spot Sumary
        /// <summary>
        /// Gets or sets the chart name of a Measure Spot 
        /// </summary>
        public string ChartName
        {
            get { return _chartName; }
            set { _chartName = value; }
        }

        /// <summary>
        /// Gets or sets the input profile a Measure Spot 
        /// </summary>
        public string InputProfile
        {
            get { return _inputProfile ; }
            set { _inputProfile = value; }
        }

        /// <summary>
        /// Gets or sets the output profile of a Measure Spot 
        /// </summary>
        public string OutputProfile
        {
            get { return _outputProfile; }
            set { _outputProfile = value; }
        }

        /// <summary>
        /// Gets or sets the software filter setting of a Measure Spot 
        /// </summary>
        public MeasurementConstants.DeviceFilter SoftwareFilterSetting
        {
            // This field is separate from MeasurementProperties.SoftwareFilter: the first
            // constructor copies the device's filter only into the properties object, so this
            // stays Unknown until set.
            get { return _softwareFilter; }
            set { _softwareFilter = value; }
        }
        #endregion
    }
}
