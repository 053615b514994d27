/*
 * Describes a workflow standard: an ID, GUIDs for the printer, printer type and paper type, a
 * dot-proof setting, and several text settings. It reads and writes these as a Standard XML
 * element. Setters of the GUID and int properties store only real changes and then notify
 * listeners. ID and DotProofFor1Bit raise StandardChanged, while PrinterType, PaperType and
 * Printer raise PrinterChanged, in both cases only while FireEvents is true. The string properties
 * raise no event. LoadFromXML calls Reset and then writes fields directly, so loading raises no
 * events. The Hardware, Settings, ICC and MX values are handled as whole XML fragments rather than
 * element text.
 */
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Tools.XML;
using System;
using System.Diagnostics;
using System.Xml;

namespace QUARORIO.CPTypes.Workflow {
    // --------------------------------------------------------------------
    // Paramter - Clasesz
    // --------------------------------------------------------------------
    public class WorkflowStandard : ParamsBase {
        Guid _id = Guid.Empty;
        Guid _printerType = Guid.Empty;
        Guid _paperType = Guid.Empty;
        /// <summary>
        /// Written with WriteRaw, so this and the next three strings must each be a well-formed XML
        /// fragment that includes its own element, or the saved document will not parse.
        /// </summary>
        string _hardware = string.Empty;
        string _settings = string.Empty;
        string _icc = string.Empty;
        string _mx = string.Empty;
        /// <summary>
        /// Raises StandardChanged when set; LoadFromXML reads it with 0 as the default.
        /// </summary>
        int _dotProofFor1Bit;
        Guid _printer = Guid.Empty;
        string _calibration = string.Empty;
        string _spotColorSet = string.Empty;
        /// <summary>
        /// Not touched by Reset, so a load keeps the caller's choice about events.
        /// </summary>
        bool _fireEvents = true;

        /// <summary>
        /// Raised by ID and DotProofFor1Bit; PrinterChanged below covers the three printer and
        /// paper GUIDs.
        /// </summary>
        public event ParamsChangedDelegate StandardChanged;
        public event ParamsChangedDelegate PrinterChanged;

        public WorkflowStandard() { }

        public bool FireEvents {
            get => _fireEvents;
            set => _fireEvents = value;
        }

        public Guid ID {
            get => _id;
            set {
                if (_id == value) return;
                _id = value;
                if (_fireEvents && StandardChanged != null)
                    StandardChanged(this);
            }
        }

        public Guid PrinterType {
            get => _printerType;
            set {
                if (_printerType == value) return;
                _printerType = value;
                if (_fireEvents && PrinterChanged != null)
                    PrinterChanged(this);
            }
        }

        public Guid PaperType {
            get => _paperType;
            set {
                if (_paperType == value) return;
                _paperType = value;
                if (_fireEvents && PrinterChanged != null)
                    PrinterChanged(this);
            }
        }

        /// <summary>
        /// Plain storage: changing these strings notifies no listener.
        /// </summary>
        public string Hardware { set => _hardware = value; get => _hardware; }
        public string Settings { set => _settings = value; get => _settings; }
        public string Mx { set => _mx = value; get => _mx; }
        public string Icc { set => _icc = value; get => _icc; }
        public string Calibration { set => _calibration = value; get => _calibration; }
        public string SpotColorSet { set => _spotColorSet = value; get => _spotColorSet; }

        public Guid Printer {
            get => _printer;
            set {
                if (_printer == value) return;
                _printer = value;
                if (_fireEvents && PrinterChanged != null)
                    PrinterChanged(this);
            }
        }

        public int DotProofFor1Bit {
            get => _dotProofFor1Bit;
            set {
                if (_dotProofFor1Bit == value) return;
                _dotProofFor1Bit = value;
                if (_fireEvents && StandardChanged != null)
                    StandardChanged(this);
            }
        }

        /// <summary>
        /// Clears every stored value except FireEvents and raises no event.
        /// </summary>
        void Reset() {
            _id = Guid.Empty;
            _printerType = Guid.Empty;
            _paperType = Guid.Empty;
            _hardware = string.Empty;
            _settings = string.Empty;
            _icc = string.Empty;
            _mx = string.Empty;
            _dotProofFor1Bit = 0;
            _printer = Guid.Empty;
            _calibration = string.Empty;
            _spotColorSet = string.Empty;
        }

        /// <summary>
        /// Accepts either a root element named Standard or a root that holds a Standard child. It
        /// returns false when the text is not well-formed XML, when the root is null, or when ID is
        /// empty.
        /// </summary>
        public override bool LoadFromXML(string strXML) {
            Reset();
            var xmlDocDOM = new XmlDocument();

            try {
                xmlDocDOM.LoadXml(strXML);
                var xmlNode = xmlDocDOM.DocumentElement;
                if (xmlNode == null) return false;

                // GetXmlNode's result is cast with as, so a node that is not an XmlElement becomes
                // null.
                if (xmlNode.Name != "Standard")
                    xmlNode = XmlTool.GetXmlNode(xmlNode, "Standard") as XmlElement;

                // When no Standard element is found, the method still returns true and every field
                // keeps its Reset value.
                if (xmlNode != null) {
                    var s = XmlTool.ReadXmlNode(xmlNode, "ID");
                    // ID is the only required value; an empty ID ends the load with false and
                    // leaves the other fields at their defaults.
                    if (String.IsNullOrEmpty(s)) return false;
                    _id = XmlConvert.ToGuid(s);

                    s = XmlTool.ReadXmlNode(xmlNode, "PrinterType");
                    // An empty PrinterType keeps Guid.Empty; PaperType and Printer below follow
                    // the same rule.
                    if (!String.IsNullOrEmpty(s))
                        _printerType = XmlConvert.ToGuid(s);

                    s = XmlTool.ReadXmlNode(xmlNode, "PaperType");
                    if (!String.IsNullOrEmpty(s))
                        _paperType = XmlConvert.ToGuid(s);

                    // These are read with GetXmlNodeString, unlike Calibration and SpotcolorSet,
                    // which SaveToXML writes as escaped element text.
                    _hardware = XmlTool.GetXmlNodeString(xmlNode, "Hardware");
                    _settings = XmlTool.GetXmlNodeString(xmlNode, "Settings");
                    _icc = XmlTool.GetXmlNodeString(xmlNode, "ICC");
                    _mx = XmlTool.GetXmlNodeString(xmlNode, "MX");

                    _dotProofFor1Bit = XmlTool.ReadXmlNodeInt(xmlNode, "DotProofFor1Bit", 0);

                    s = XmlTool.ReadXmlNode(xmlNode, "Printer");
                    if (!String.IsNullOrEmpty(s))
                        _printer = XmlConvert.ToGuid(s);

                    _calibration = XmlTool.ReadXmlNode(xmlNode, "Calibration");
                    // The element name uses a lowercase c and matches the one SaveToXML writes.
                    _spotColorSet = XmlTool.ReadXmlNode(xmlNode, "SpotcolorSet");
                }
            } catch (XmlException e) {
                Trace.TraceError($@"{GetType()}: {@"LoadFromXML"}: {e.Message}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes all three GUIDs even when they are Guid.Empty, in the default format that
        /// XmlConvert.ToGuid reads back. The four fragment strings are skipped when empty.
        /// </summary>
        public override bool SaveToXML(ref string strXML) {
            try {
                using (var xmlTextDoc = new XmlTextWriterString()) {
                    xmlTextDoc.WriteStartElement("Standard");

                    xmlTextDoc.WriteElementString("ID", _id.ToString());
                    xmlTextDoc.WriteElementString("PrinterType", _printerType.ToString());
                    xmlTextDoc.WriteElementString("PaperType", _paperType.ToString());

                    // Written unescaped and in this fixed order, so each fragment appears as a
                    // child element of Standard.
                    if (!String.IsNullOrEmpty(_hardware))
                        xmlTextDoc.WriteRaw(_hardware);

                    if (!String.IsNullOrEmpty(_settings))
                        xmlTextDoc.WriteRaw(_settings);

                    if (!String.IsNullOrEmpty(_icc))
                        xmlTextDoc.WriteRaw(_icc);

                    if (!String.IsNullOrEmpty(_mx))
                        xmlTextDoc.WriteRaw(_mx);

                    xmlTextDoc.WriteElementString("DotProofFor1Bit", _dotProofFor1Bit.ToString());
                    xmlTextDoc.WriteElementString("Printer", _printer.ToString());

                    // Written even when empty, so an empty Calibration becomes an empty element
                    // that reloads as an empty string.
                    xmlTextDoc.WriteElementString("Calibration", _calibration);
                    xmlTextDoc.WriteElementString("SpotcolorSet", _spotColorSet);
                    xmlTextDoc.WriteEndElement();
                    xmlTextDoc.Close();
                    strXML = xmlTextDoc.GetXml();
                }
            } catch (XmlException e) {
                Trace.TraceError($@"{GetType()}: {@"SaveToXML"}: {e.Message}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts any combination of values.
        /// </summary>
        public override bool Validate() {
            return true;
        }
    }
}
