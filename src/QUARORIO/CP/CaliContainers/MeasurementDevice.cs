/*
 * Holds a measurement device's settings (its type, whether the UV filter is on, and a software
 * filter string) and moves them to and from XML. Loading from a string scans for a
 * MeasurementProperties element and reads its children by hand. Loading from a node and writing
 * out go through the attribute-driven serializer, whose property attributes use the same node-name
 * constants. Display text comes from a static name table with an enum-label fallback.
 */
namespace QUARORIO.CP.CaliContainers
{
    using QUARORIO.BasicTypes.Interfaces;
    using QUARORIO.CPTypes;
    using QUARORIO.Tools.Attributes;
    using QUARORIO.Tools.XML;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml;

    /// <summary>
    /// Implements the <see cref="QUARORIO.BasicTypes.Interfaces.IValidate" />
    /// </summary>
    /// <seealso cref="QUARORIO.BasicTypes.Interfaces.IValidate" />
    [QUARORIOXmlSerializable(NodeName = "MeasurementProperties")]
    public class MeasurementDevice : IValidate
    {
        /// <summary>
        /// The device type name
        /// </summary>
        public static Dictionary<MeasurementDeviceType, string> deviceTypeNames = new Dictionary<MeasurementDeviceType, string>
                                                                                      {
                                                                                          { MeasurementDeviceType.GretagMacbethSpectroscan, "X-Rite Spectroscan" },
                                                                                          { MeasurementDeviceType.GretagMacbethEyeOne, "X-Rite i1Pro" },
                                                                                          { MeasurementDeviceType.XRiteEyeOneProV2, "X-Rite i1Pro 2" },
                                                                                          { MeasurementDeviceType.GretagMacbethEyeOne_iO, "X-Rite i1iO" },
                                                                                          { MeasurementDeviceType.GretagMacbethISis, "X-Rite i1iSis" },
                                                                                          { MeasurementDeviceType.BarbieriSpectroLFP, "Barbieri Spectro LFP" },
                                                                                          { MeasurementDeviceType.InternalMeasDevHP, "HP Internal Measurement Device" },
                                                                                          { MeasurementDeviceType.InternalMeasDevEpson, "SpectroProofer ILS20" },
                                                                                          { MeasurementDeviceType.BarbieriSpectroSwing, "Barbieri Spectro Swing" },
                                                                                          { MeasurementDeviceType.InternalMeasDevCanon, "Canon Internal Measurement Device" },
                                                                                          { MeasurementDeviceType.InternalMeasDevEpson2, "SpectroProofer ILS30" },
                                                                                          { MeasurementDeviceType.GretagMacbethISis2, "X-Rite i1iSis 2" },
                                                                                          { MeasurementDeviceType.KonicaMinoltaFD9, "Konica Minolta MYIRO-9 (FD-9)" },
                                                                                          { MeasurementDeviceType.XriteI13, "X-Rite i1Pro 3" },
                                                                                          { MeasurementDeviceType.XriteIO3, "X-Rite i1iO 3" }
                                                                                      };

        /// <summary>
        /// The name of a root Xml node.
        /// </summary>
        private const string _xmlNodeNameRoot = "MeasurementProperties";

        /// <summary>
        /// The name of a device type Xml node.
        /// </summary>
        private const string _xmlNodeNameDeviceType = "Device";

        /// <summary>
        /// The name of a wrapper Xml node.
        /// </summary>
        private const string _xmlNodeNameEnvelopUVFilter = "Settings";

        /// <summary>
        /// The name of a UV filter Xml node.
        /// </summary>
        private const string _xmlNodeNameUVFilter = "UV";

        /// <summary>
        /// The name of a software filter Xml node.
        /// </summary>
        private const string _xmlNodeNameSoftwareFilter = "SoftwareFilter";

        #region Private members

        /// <summary>
        /// The device type
        /// </summary>
        MeasurementDeviceType _deviceType;

        /// <summary>
        /// The UV filter
        /// </summary>
        bool _uvFilter;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the device type.
        /// </summary>
        /// <value>
        /// The device type.
        /// </value>
        [QUARORIOEnumGroup("MeasurementBasic")]
        [QUARORIODisplay(
            "Measurement Device",
            "Measurement",
            "The type of measurement device.",
            ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "MeasurementDevice",
            CategoryNameSearchValue = "Measurement",
            DisplayDescriptionSearchValue = "TypeOfMeasurementDevice")]
        [QUARORIOXmlSerializeProperty(NodeName = _xmlNodeNameDeviceType)]
        public MeasurementDeviceType DeviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }

        /// <summary>
        /// Read-only and carries no serialization or display attributes. Types listed in the static
        /// table get the name from it, and any other type falls back to the enum label lookup.
        /// </summary>
        public string DeviceTypeName
        {
            get
            {
                string result;
                if (deviceTypeNames.TryGetValue(_deviceType, out result))
                {
                    return result;
                }

                return QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(MeasurementDeviceType), _deviceType.ToString());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [uv filter].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [uv filter]; otherwise, <c>false</c>.
        /// </value>
        [QUARORIOEnumGroup("MeasurementBasic")]
        [QUARORIODisplay(
            "UV Filter",
            "Measurement",
            "Use the UV filter.",
            ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "UvFilter",
            CategoryNameSearchValue = "Measurement",
            DisplayDescriptionSearchValue = "UseUvFilter")]
        [QUARORIOXmlSerializeProperty(
            NodePath = _xmlNodeNameEnvelopUVFilter,
            NodeName = _xmlNodeNameUVFilter)]
        public bool UVFilter
        {
            get { return _uvFilter; }
            set { _uvFilter = value; }
        }

        /// <summary>
        /// Unlike UVFilter, its serialization attribute gives no NodePath, so the string parser
        /// below reads SoftwareFilter as a direct child of the root, not inside Settings.
        /// </summary>
        [QUARORIOEnumGroup("MeasurementBasic")]
        [QUARORIODisplay(
            "Software Filter",
            "Measurement",
            "Used software filter.",
            ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "SoftwareFilter",
            CategoryNameSearchValue = "Measurement",
            DisplayDescriptionSearchValue = "UsedSoftwareFilter")]
        [QUARORIOXmlSerializeProperty(
           NodeName = _xmlNodeNameSoftwareFilter)]
        public string SoftwareFilter
        {
            get { return _softwareFilter; }
            set { _softwareFilter = value; }
        }
        /// <summary>
        /// Starts as an empty string, so a device built only from a type and UV flag carries an
        /// empty filter, and CompareMeasurementDevices treats it as different from one whose filter
        /// is null.
        /// </summary>
        private string _softwareFilter = string.Empty;

        #endregion

        /// <summary>
        /// Loads the settings from XML text and returns false for null or empty text, for XML with
        /// no top-level MeasurementProperties element, or for a malformed document. A failed load
        /// leaves the fields as they were. An unknown Device name makes Enum.Parse throw
        /// ArgumentException, which the XmlException handler does not catch, so it reaches the
        /// caller.
        /// </summary>
        public bool SetXml(string caliContainerDetailMeasurementXml)
        {
            if (string.IsNullOrEmpty(caliContainerDetailMeasurementXml))
            {
                return false;
            }

            try
            {
                using (var strReader = new System.IO.StringReader(caliContainerDetailMeasurementXml))
                using (XmlReader reader = XmlReader.Create(strReader))
                {
                    // MoveToContent skips whitespace, comments and the declaration. Nodes that are
                    // not elements are stepped over one Read at a time.
                    while (!reader.EOF)
                    {
                        if (reader.MoveToContent() == XmlNodeType.Element)
                        {
                            if (reader.Name == _xmlNodeNameRoot)
                            {
                                // The first matching element decides the result, and any later
                                // MeasurementProperties elements are never read.
                                return LoadEntryFromXml(reader.ReadSubtree());
                            }

                            // Skip passes over the whole element with its children, so a
                            // MeasurementProperties nested inside another element is not found.
                            reader.Skip();
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
            }
            catch (XmlException e)
            {
                // The parse error is only traced. The method then falls through to return false.
                System.Diagnostics.Trace.TraceError(
                    string.Format(
                    "{0}: {1}: {2}",
                    GetType().ToString(),
                    "SetXml",
                    "ERROR: Wrong CaliContainer detail properties Xml. Internal error: " + e.Message));
            }

            return false;
        }

        /// <summary>
        /// Parses one MeasurementProperties subtree into nullable locals and writes the fields only
        /// after the loop, so a false return leaves the object untouched. The reader is a subtree
        /// reader and is disposed here.
        /// </summary>
        private bool LoadEntryFromXml(XmlReader reader)
        {
            MeasurementDeviceType? deviceType = null;
            bool? isUVFilterUsed = null;
            string softwareFilter = null;

            using (reader)
            {
                // Set while the reader is between the start and end tags of Settings, where only
                // UV is read.
                bool inUVFilter = false;

                // The caller has already checked that the current element is the root. This
                // consumes its start tag so the loop sees its children.
                reader.ReadStartElement(_xmlNodeNameRoot);
                while (!reader.EOF)
                {
                    if (reader.MoveToContent() == XmlNodeType.Element)
                    {
                        if (inUVFilter)
                        {
                            if (reader.Name == _xmlNodeNameUVFilter)
                            {
                                // Accepts the XML Schema boolean forms, for example "true",
                                // "false", "1" or "0". An empty Settings element yields no UV
                                // value, so the whole load then fails.
                                isUVFilterUsed = reader.ReadElementContentAsBoolean();
                            }
                            else
                            {
                                reader.Skip();
                            }
                        }
                        else
                        {
                            switch (reader.Name)
                            {
                                case _xmlNodeNameDeviceType:
                                    // Enum.Parse matches names case-sensitively. It also accepts a
                                    // numeric string, which passes even if no member has that
                                    // value.
                                    deviceType = (MeasurementDeviceType)MeasurementDeviceType.Parse(typeof(MeasurementDeviceType), reader.ReadElementContentAsString());
                                    break;

                                case _xmlNodeNameEnvelopUVFilter:
                                    inUVFilter = true;
                                    // Consumes only the Settings start tag, so its children are
                                    // handled by the following iterations with the flag set.
                                    reader.ReadStartElement(_xmlNodeNameEnvelopUVFilter);
                                    break;

                                case _xmlNodeNameSoftwareFilter:
                                    softwareFilter = reader.ReadElementContentAsString();
                                    break;
                                default:
                                    reader.Skip();
                                    break;
                            }
                        }

                        // Each element branch has already moved the reader past what it handled.
                        // Without this continue, the Read at the loop end would skip the next
                        // sibling.
                        continue;
                    }
                    else if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        // Closing Settings returns the parser to root-level names. The Read below
                        // then moves past this end tag.
                        if (reader.Name == _xmlNodeNameEnvelopUVFilter)
                        {
                            inUVFilter = false;
                        }
                    }

                    reader.Read();
                }
            }

            // Device and UV are required, while SoftwareFilter is optional. For example, Device
            // plus Settings/UV true with no SoftwareFilter returns true and keeps the current
            // software filter, which is empty on a fresh instance.
            if (deviceType != null &&
                isUVFilterUsed != null)
            {
                _deviceType = (MeasurementDeviceType)deviceType;
                _uvFilter = (bool)isUVFilterUsed;
                if (!string.IsNullOrEmpty(softwareFilter))
                {
                    _softwareFilter = softwareFilter;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the XML.
        /// </summary>
        /// <param name="measurementDeviceXmlNode">The Xml node with parameters of the measurement device</param>
        /// <returns>true if all parameters are loaded correctly, otherwise false</returns>
        public bool SetXml(XmlNode measurementDeviceXmlNode)
        {
            if (measurementDeviceXmlNode == null)
            {
                return false;
            }

            if (!QUARORIOXmlSerializableAttribute.FillObject(measurementDeviceXmlNode, this))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <returns>Xml with device parameters</returns>
        public string GetXml()
        {
            // The node names come from the class and property attributes, which use the same
            // constants that the string parser above looks for.
            return QUARORIOXmlSerializableAttribute.GetXML(this);
        }

        /// <summary>
        /// Returns true only for the four internal device types listed below.
        /// </summary>
        public bool IsInternalMeasurementDevice()
        {
            if (DeviceType != MeasurementDeviceType.InternalMeasDevHP &&
                DeviceType != MeasurementDeviceType.InternalMeasDevEpson &&
                DeviceType != MeasurementDeviceType.InternalMeasDevEpson2 &&
                DeviceType != MeasurementDeviceType.InternalMeasDevCanon)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// When overridden in a derived class, implements <see cref="T:System.Object" />.ToString to return device type.
        /// </summary>
        /// <returns>
        /// The device type of the MeasurementDevice.
        /// </returns>
        public override string ToString()
        {
            // Always uses the enum label, so for types in the static name table this can differ
            // from DeviceTypeName.
            return QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(MeasurementDeviceType), _deviceType.ToString());
        }

        /// <summary>
        /// Equality on type, UV flag and software filter. The filter check uses string ==, which is
        /// ordinal and case-sensitive, so "a" vs "A" or "" vs null counts as different.
        /// </summary>
        public bool CompareMeasurementDevices(MeasurementDevice measurementDevice)
        {
            if (measurementDevice == null)
            {
                return false;
            }

            if (DeviceType != measurementDevice.DeviceType)
            {
                return false;
            }
            
            if (UVFilter != measurementDevice.UVFilter)
            {
                return false;
            }

            if(SoftwareFilter != measurementDevice.SoftwareFilter)
            {
                return false;
            }

            return true;
        }

        #region IValidate Members

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>True if all parameters are correct, otherwise, false.</returns>
        public bool Validate()
        {
            // Every combination of values is accepted.
            return true;
        }

        #endregion
    }
}
