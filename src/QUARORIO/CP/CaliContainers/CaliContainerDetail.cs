/*
 * Holds one entry of a calibration container: an ID, a nested version-and-date record, the path of
 * an initial calibration file, an optional gamut file path and a measurement device. Change
 * notification flows upward. The nested properties notify this detail, and this detail notifies
 * its parent container. Both upward links are weak references, so a child does not keep its parent
 * alive. Loading from XML runs in two stages: an attribute-driven fill of the tagged properties,
 * then a factory that builds the measurement device from its own node. Details are ordered by
 * their properties' creation date, then by version.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;

using Newtonsoft.Json;

using BasicTools.Logging;
using QUARORIO.BasicTypes.Interfaces;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.CPTypes.Properties;

namespace QUARORIO.CP.CaliContainers
{
    [QUARORIOLabel("Calibration Container Details",
        ParentLabelSource = "GetLabel", ResourceType = typeof(Resources),
        SearchValue = "CalibrationContainerDetails")]
    [QUARORIOXmlSerializable(NodeName = "Detail")]
    [Log("CaliContainer")]
    public class CaliContainerDetail : IValidate
    {
        #region Fields

        protected Guid _id = Guid.Empty;

        /// <summary>
        /// Weak so that the detail does not keep its container alive; it is null until
        /// ParentCaliContainer is first assigned.
        /// </summary>
        protected WeakReference _parentCaliContainer;
        /// <summary>
        /// Created in both constructors with its back-reference set to this, so Properties is not
        /// null after construction.
        /// </summary>
        protected CaliContainerDetailProperties _properties;
        protected string _initialCalibration = string.Empty;
        /// <summary>
        /// Null after the default constructor until SetXml or UpdateMeasurement supplies a device.
        /// GetLabel, SameMeasurement and Validate all dereference it.
        /// </summary>
        protected MeasurementDevice _measurement;
        protected string _gamutFile = string.Empty;

        #endregion Fields

        #region Properties

        public CaliContainer ParentCaliContainer
        {
            get
            {
                // The WeakReference is only created by the setter, so a detail whose parent was
                // never assigned has no reference object at all.
                if(_parentCaliContainer == null)
                {
                    return null;
                }
                CaliContainer cali = null;
                // Once the container has been collected, IsAlive is false and the getter reports
                // no parent.
                if (_parentCaliContainer.IsAlive)
                {
                    cali = (CaliContainer)_parentCaliContainer.Target;
                }

                return cali;
            }
            // Assigning null wraps a null target, whose IsAlive is false, so the getter then
            // returns null as well.
            set { _parentCaliContainer = new WeakReference(value); }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "ID")]
        public Guid ID
        {
            get { return _id; }
            set
            {
                // An unchanged value returns early, so assigning the same ID does not notify the
                // parent container.
                if (_id == value)
                {
                    return;
                }

                _id = value;

                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "Properties")]
        public CaliContainerDetailProperties Properties
        {
            get { return _properties; }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "MeasurementProperties")]
        public MeasurementDevice Measurement
        {
            // There is no setter; the device is replaced only through UpdateMeasurement or SetXml.
            get { return _measurement; }          
        }

        [QUARORIOXmlSerializeProperty(NodeName = "InitialCalibration")]
        public string InitialCalibration
        {
            get { return _initialCalibration; }
            set 
            {
                // The comparison is ordinal string equality, so a path that differs only in case
                // still counts as a change and notifies the parent.
                if (_initialCalibration == value)
                {
                    return;
                }

                _initialCalibration = value;

                ParamsChanged();
            }
        }

        [QUARORIOXmlSerializeProperty(NodeName = "FullGamutFile")]
        public string GamutFile
        {
            get { return _gamutFile; }
            set 
            {
                if(_gamutFile == value)
                {
                    return;
                }

                _gamutFile = value;

                ParamsChanged();
            }
        }
                
        #endregion Properties

        #region Constructor

        public CaliContainerDetail()
        {
            _properties = new CaliContainerDetailProperties();
            _properties.ParentCaliContainerDetail = this;
        }

        /// <summary>
        /// Copy constructor. The properties are copied through their own copy constructor and
        /// re-pointed at the new detail. The measurement device is shared by reference, not cloned.
        /// The parent container is not copied, so the ParamsChanged inside UpdateMeasurement
        /// reaches no container.
        /// </summary>
        public CaliContainerDetail(CaliContainerDetail iOriginal)
        {
            _id = iOriginal.ID;
            _properties = new CaliContainerDetailProperties(iOriginal.Properties);
            _properties.ParentCaliContainerDetail = this;
            _gamutFile = iOriginal.GamutFile;
            _initialCalibration = iOriginal.InitialCalibration;
            UpdateMeasurement(iOriginal.Measurement);
        }

        #endregion Constructor

        #region methods

        /// <summary>
        /// An empty string returns false. Otherwise the text is parsed and its root element goes to
        /// the node overload. Only XmlException is caught and logged; other exceptions propagate.
        /// </summary>
        public bool SetXml(string caliContainerDetailXmlString)
        {
            if (String.IsNullOrEmpty(caliContainerDetailXmlString))
            {
                return false;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(caliContainerDetailXmlString);

                XmlNode xmlNode = doc.DocumentElement;
                
                return SetXml(xmlNode);
            }
            catch (XmlException xExc)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}",
                    this.GetType().ToString(), "SetXml",
                    "ERROR: Wrong CaliContainer detail Xml. Internal error: " + xExc.Message));
                return false;
            }
        }

        /// <summary>
        /// Returns false on a null node, a failed attribute fill, a missing MeasurementProperties
        /// child or a null device. The stages run in order, so values written by FillObject remain
        /// when a later stage returns false.
        /// </summary>
        public bool SetXml(XmlNode caliContainerDetailXmlNode)
        {
            if (caliContainerDetailXmlNode == null)
            {
                return false;
            }

            if (!QUARORIOXmlSerializableAttribute.FillObject(caliContainerDetailXmlNode, this))
            {
                return false;
            }

            try
            {
                XmlNode node = XmlTool.GetXmlNode(caliContainerDetailXmlNode, "MeasurementProperties");
                if (node == null)
                {
                    Trace.WriteLine("ERROR: Wrong CaliContainer detail Xml");
                    return false;
                }

                // The field is assigned directly, bypassing UpdateMeasurement, so loading a device
                // does not notify the parent container.
                _measurement = MeasurementDeviceFactory.CreateDevice(node);

                if (_measurement == null)
                {
                    return false;
                }
            }
            catch (XmlException xExc)
            {
                Trace.TraceError(string.Format("{0}: {1}: {2}",
                    this.GetType().ToString(), "SetXml",
                    "ERROR: Wrong CaliContainer detail Xml. Internal error: " + xExc.Message));
                return false;
            }


            return true;
        }

        public string GetXml()
        {
            return QUARORIOXmlSerializableAttribute.GetXML(this);
        }

        #endregion method

        #region operators
        /// <summary>
        /// Requires Measurement to be set; the label is the device's own text.
        /// </summary>
        public string GetLabel()
        {
           return  Measurement.ToString();
        }

        public bool SameMeasurement(CaliContainerDetail forCompare)
        {            
            // Both this detail and forCompare must have a measurement device; the comparison
            // itself is done by the device.
            return Measurement.CompareMeasurementDevices(forCompare.Measurement);
        }

        public void UpdateMeasurement(MeasurementDevice newMeasurement)
        {
            // This is a reference comparison, so passing the instance already held is a no-op and
            // raises no notification.
            if (_measurement == newMeasurement)
            {
                return;
            }
            _measurement = newMeasurement;
            ParamsChanged();        
        }

        /// <summary>
        /// Delegates to the properties' ordering, which compares creation date first and version
        /// second. Both operands must be non-null. No == operator is defined, so equality of
        /// details stays reference equality.
        /// </summary>
        public static bool operator >(CaliContainerDetail forCompare1, CaliContainerDetail forCompare2)
        {
            return forCompare1.Properties > forCompare2.Properties;
        }

        public static bool operator <(CaliContainerDetail forCompare1, CaliContainerDetail forCompare2)
        {
            return forCompare1.Properties < forCompare2.Properties;
        }

        #endregion

        /// <summary>
        /// if a child class has changed, this method has to be called by the 
        /// each child class with its parent class
        /// </summary>
        private void ParamsChanged()
        {
            // The weak target is read once into a local, which keeps the container reachable
            // between the null check and the call.
            CaliContainer container = ParentCaliContainer;
            if(container != null)
            {
                container.ParamsChanged();
            }
        }

        public override string ToString()
        {
            // Returns the initial calibration path, which is empty for a new detail.
            return this.InitialCalibration;
        }

        #region IValidate implementation

        /// <summary>
        /// Checks run in order and stop at the first failure. The initial calibration path must be
        /// set and the file must exist. A gamut file is optional, but if a path is set the file
        /// must exist. Then the properties are validated, and finally the measurement device. Only
        /// the file checks log here.
        /// </summary>
        public bool Validate()
        {
            if(string.IsNullOrEmpty(InitialCalibration))
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, "No initial calibration");
                return false;
            }

            if (!File.Exists(InitialCalibration))
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, "Initial calibtration does not exist: " + InitialCalibration);
                return false;
            }

            if(!String.IsNullOrEmpty(_gamutFile) && !File.Exists(_gamutFile))
            {
                GenericTrace.StaticTrace(this, TraceLevels.Error, "Gamut file does not exist: " + _gamutFile);
                return false;
            }

            if(!Properties.Validate())
            {
                return false;
            }

            if (!Measurement.Validate())
            {
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Version and creation date of a detail, which serve as its sort key. Changes are
        /// forwarded through the weak back-reference to the owning detail.
        /// </summary>
        [QUARORIOXmlSerializable(NodeName = "Properties")]
        public class CaliContainerDetailProperties : IValidate
        {
            #region Fields
            private WeakReference _parentCaliContainerDetail;

            private string _version = "1.0.0";
            /// <summary>
            /// The creation date defaults to the local time at construction, so two new instances
            /// can differ by a few ticks.
            /// </summary>
            private DateTime _createdDate = DateTime.Now;

            #region xml
            /// <summary>
            /// Element names used by the reader-based SetXml and LoadEntryFromXml path below.
            /// </summary>
            private const string _xmlNodeNameRoot = "Properties";
            
            private const string _xmlNodeNameVersion = "Version";
            private const string _xmlNodeNameCreatedDate = "CreatedDate";
            #endregion

            #endregion Fields

            #region Properties

            [QUARORIOXmlSerializeProperty(NodeName = "Version")]
            public string Version
            {
                get { return _version; }
                set
                {
                    // Assigns first and compares afterwards, so the only observable effect is that
                    // the owning detail is notified when the text actually changes.
                    String lastValue = _version;
                    _version = value;
                    if (lastValue != value)
                    {
                        ParamsChanged();
                    }
                }
            }

            [QUARORIOXmlSerializeProperty(NodeName = "CreatedDate")]
            public DateTime CreatedDate
            {
                get { return _createdDate; }
                set
                {
                    if (_createdDate == value)
                    {
                        return;
                    }
                    _createdDate = value;
                    ParamsChanged();
                }
            }

            public CaliContainerDetail ParentCaliContainerDetail
            {
                get {
                    if (_parentCaliContainerDetail == null)
                    {
                        return null;
                    }
                    CaliContainerDetail cali = null;
                    if (_parentCaliContainerDetail.IsAlive)
                    {
                        cali = (CaliContainerDetail)_parentCaliContainerDetail.Target;
                    }

                    return cali;
                }
                set { _parentCaliContainerDetail = new WeakReference(value); }
            }

            #endregion Properties

            #region Constructor

            public CaliContainerDetailProperties()
            {
            }

            public CaliContainerDetailProperties(CaliContainerDetailProperties iOriginal)
            {
                _version = iOriginal.Version;
                // Rebuilt from its components, so fractional seconds are dropped and the Kind
                // becomes Unspecified. For example, 10:15:30.750 is copied as 10:15:30. As a
                // result, the copy's CreatedDate can compare unequal to the original's.
                _createdDate = new DateTime(
                    iOriginal.CreatedDate.Year, 
                    iOriginal.CreatedDate.Month, 
                    iOriginal.CreatedDate.Day, 
                    iOriginal.CreatedDate.Hour, 
                    iOriginal.CreatedDate.Minute, 
                    iOriginal.CreatedDate.Second);
                // Points at the original's owner. The detail copy constructor replaces this right
                // afterwards with the new detail.
                _parentCaliContainerDetail = new WeakReference(iOriginal.ParentCaliContainerDetail);
            }

            #endregion Constructor

            #region Methods

            private void ParamsChanged()
            {
                CaliContainerDetail caliContainerDetail = ParentCaliContainerDetail;
                if(caliContainerDetail != null)
                {
                    caliContainerDetail.ParamsChanged();
                }
            }

            public override string ToString()
            {
                // Resources.Standard_Version supplies the pattern; the date is shown in the
                // current culture's short date format.
                return String.Format(Resources.Standard_Version,
                    _version,
                    _createdDate.ToString("d", DateTimeFormatInfo.CurrentInfo));
            }

            #endregion

            #region Operators

            /// <summary>
            /// Dates are compared first. Only identical dates fall back to a case-insensitive,
            /// culture-aware string comparison of the versions, which is textual and not numeric.
            /// For example, "1.0.10" sorts before "1.0.9", because '1' precedes '9' at the fifth
            /// character.
            /// </summary>
            public static bool operator > (CaliContainerDetailProperties forCompare1, CaliContainerDetailProperties forCompare2)
            {
                if (forCompare1.CreatedDate == forCompare2.CreatedDate)
                {
                    return String.Compare(forCompare1.Version, forCompare2.Version, true) > 0;
                }

                return forCompare1.CreatedDate > forCompare2.CreatedDate;
            }

            /// <summary>
            /// Mirror of the &gt; operator. When both date and version are equal, neither operator
            /// returns true.
            /// </summary>
            public static bool operator < (CaliContainerDetailProperties forCompare1, CaliContainerDetailProperties forCompare2)
            {
                if (forCompare1.CreatedDate == forCompare2.CreatedDate)
                {
                    return String.Compare(forCompare1.Version, forCompare2.Version, true) < 0;
                }

                return forCompare1.CreatedDate < forCompare2.CreatedDate;
            }

            #endregion Operators

            #region XML support

            /// <summary>
            /// Scans for the first Properties element and hands its subtree to LoadEntryFromXml.
            /// Any other element is skipped with its whole subtree. If no Properties element
            /// exists, the method returns false. Only XmlException is caught.
            /// </summary>
            public bool SetXml(string caliContainerDetailPropertiesXml)
            {
                if (string.IsNullOrEmpty(caliContainerDetailPropertiesXml))
                {
                    return false;
                }
                try
                {
                    using (StringReader sr = new StringReader(caliContainerDetailPropertiesXml))
                    {
                        using (XmlReader reader = XmlReader.Create(sr))
                        {
                            while (!reader.EOF)
                            {
                                // MoveToContent steps over whitespace, comments and the
                                // declaration. Any remaining non-element node, such as an end tag,
                                // is consumed by Read so the loop keeps advancing.
                                if (reader.MoveToContent() == XmlNodeType.Element)
                                {
                                    if (reader.Name == _xmlNodeNameRoot)
                                    {
                                        // ReadSubtree yields a reader bounded to this element;
                                        // LoadEntryFromXml disposes it.
                                        return this.LoadEntryFromXml(reader.ReadSubtree());
                                    }
                                    reader.Skip();
                                }
                                else
                                {
                                    reader.Read();
                                }
                            }
                        }
                    }
                }
                catch (XmlException xExc)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}",
                        this.GetType().ToString(), "SetXml",
                        "ERROR: Wrong CaliContainer detail properties Xml. Internal error: " + xExc.Message));
                }
                return false;
            }

            /// <summary>
            /// Collects Version and CreatedDate from the children and skips unknown elements. A
            /// repeated element overwrites the earlier value. The fields are written directly, so
            /// the owning detail is not notified. Nothing is applied unless a non-empty version and
            /// a date were both found.
            /// </summary>
            private bool LoadEntryFromXml(XmlReader reader)
            {
                string version = null;
                DateTime? createdDate = null;

                using (reader)
                {
                    // Throws XmlException if the subtree does not start with Properties; SetXml
                    // catches it.
                    reader.ReadStartElement(_xmlNodeNameRoot);

                    while (!reader.EOF)
                    {
                        if (reader.MoveToContent() == XmlNodeType.Element)
                        {
                            switch (reader.Name)
                            {
                                case _xmlNodeNameVersion:
                                    version = reader.ReadElementContentAsString();
                                    break;
                                case _xmlNodeNameCreatedDate:
                                    // Parsed with the invariant culture, so the result does not
                                    // depend on machine settings; a FormatException is not caught
                                    // by SetXml.
                                    createdDate = DateTime.Parse(reader.ReadElementContentAsString(), CultureInfo.InvariantCulture);
                                    break;
                                default:
                                    reader.Skip();
                                    break;
                            }
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }

                if (!String.IsNullOrEmpty(version) && createdDate.HasValue)
                {
                    _version = version;
                    _createdDate = createdDate.Value;
                    return true;
                }

                return false;
            }

            public string GetXml()
            {
                return QUARORIOXmlSerializableAttribute.GetXML(this);
            }
            #endregion

            #region IValidate implementation

            public bool Validate()
            {
                // Always succeeds, so the properties never cause a detail to fail validation.
                return true;
            }

            #endregion
        }
    }
}
